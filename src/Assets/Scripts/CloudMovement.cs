/*
 * Gives each cloud random motion values once in SetCloud and then, each frame, pulses its vertical
 * scale up and down. Start caches the transform before calling SetCloud because ScalingAnimation
 * reads both T and the random ScalingSpeed.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour {
	
	Transform T;
	
	private GameObject MainCameraObject;
	private bool HeadingRight = true;
	private float MovementSpeed = 0.015f;
	
	private float ScaleMax = 1.05f;
	private float ScalingSpeed = 0.008f;
	
	private float PosXMax;
	private float PosXMin;
	
	private float MaxDistanceFromCamera;
	
	private bool LowPerformanceSettingsOn;
	
	// Use this for initialization
	void Start () {
		T = transform;
		SetCloud();
	}
	
	// Update is called once per frame
	void Update () {
		if (!LowPerformanceSettingsOn) { //make the clouds stationary
			ScalingAnimation();
		}
	}
	
	void MoveCloud () {
		if (HeadingRight) {
			T.localPosition = new Vector3(T.localPosition.x+MovementSpeed, T.localPosition.y, T.localPosition.z);
		} else {
			T.localPosition = new Vector3(T.localPosition.x-MovementSpeed/2, T.localPosition.y, T.localPosition.z);
		}
		
		if (T.position.x > MainCameraObject.transform.position.x+MaxDistanceFromCamera) {
			ChangeDirection(false);
		} else if (T.position.x < MainCameraObject.transform.position.x-MaxDistanceFromCamera) {
			ChangeDirection(true);
		}
	}
	
	void ScalingAnimation () {
		// The sign flips before the step is added, so scale.y swings between just under 0.9 and
		// about 1.05 and can pass either bound by one step.
		if (T.localScale.y >= ScaleMax || T.localScale.y < 0.9f) {
			ScalingSpeed *= -1;
		}
		T.localScale = new Vector3(T.localScale.x, T.localScale.y+ScalingSpeed, T.localScale.z);
	}
	
	void SetCloud () {
		// Random.Range with int arguments returns 0 to 999, so both rolls here are whole numbers
		// and heading right has a 500 in 1000 chance.
		float RandomVal = Random.Range(0, 1000);
		if (RandomVal < 500)
			HeadingRight = true;
		else
			HeadingRight = false;
		MovementSpeed = 0.000006f*RandomVal;
		
		RandomVal = Random.Range(0, 1000);
		// This replaces the 0.008 start value with 0 to about 0.0008 per frame. A roll of 500
		// gives 0.0004, so one sweep from 0.9 to 1.05 takes about 375 frames. A roll of 0 leaves
		// the cloud unscaled.
		ScalingSpeed = 0.0000008f*RandomVal;
		
		Vector3 tempWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		MaxDistanceFromCamera = tempWorldPoint.x/1.6f;
		
		
		
	}
	
	void ChangeDirection (bool TurningRight) {
		if (TurningRight) {
			HeadingRight = true;
		} else if (!TurningRight) {
			HeadingRight = false;
		}
	}
}
