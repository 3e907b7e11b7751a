using UnityEngine;

public class ElectricityAnim : MonoBehaviour {
	
	tk2dSpriteAnimator Anim;
	int LatestFrame;

	// Use this for initialization
	void Start () {
		Anim = GetComponent<tk2dSpriteAnimator>();
	}
	
	// Update is called once per frame
	void Update () {
		// The rotation is re-rolled only when the animator moves to a new frame, not on every
		// Update.
		if (Anim.CurrentFrame != LatestFrame) {
			transform.rotation = Quaternion.Euler(new Vector3(0,0,Random.Range(-180f,180f)));
			LatestFrame = Anim.CurrentFrame;
		}
	}
}
