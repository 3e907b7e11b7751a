using UnityEngine;

// Pulses the scale while enabled, on real time so that it goes on while the game is paused.
public class PingPongScaleWithRealTime : MonoBehaviour {

	public float PulseAmount = 0.1f;
	public float PulseSpeed = 4f;

	private Vector3 OriginalScale;

	void OnEnable () {
		OriginalScale = transform.localScale;
	}

	void OnDisable () {
		transform.localScale = OriginalScale;
	}

	void Update () {
		transform.localScale = OriginalScale * (1f + PulseAmount * Mathf.Sin(Time.realtimeSinceStartup * PulseSpeed));
	}
}
