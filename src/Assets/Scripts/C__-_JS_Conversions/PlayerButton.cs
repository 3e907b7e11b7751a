/*
 * Spins the button about its z axis at RotationSpeed degrees a second between StartRotating and
 * StopRotating, in the direction SwitchRotationDirection last chose, and shows or hides PressedFX
 * on request.
 */
using UnityEngine;

// A knight's control button: it turns while pressed and glows.
public class PlayerButton : MonoBehaviour {

	public GameObject PressedFX;

	public float RotationSpeed = 360f;

	bool Rotating = false;
	int RotationDirection = 1;

	void Update () {
		if (Rotating) {
			transform.Rotate(new Vector3(0, 0, RotationSpeed * RotationDirection * Time.deltaTime));
		}
	}

	public void StartRotating () {
		Rotating = true;
	}

	public void StopRotating () {
		Rotating = false;
	}

	public void SwitchRotationDirection () {
		RotationDirection = -RotationDirection;
	}

	public void PressedFXOn () {
		PressedFX.SetActive(true);
	}

	public void PressedFXOff () {
		PressedFX.SetActive(false);
	}
}
