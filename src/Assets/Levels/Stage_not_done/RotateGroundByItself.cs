/*
 * Pushes a Rigidbody2D with torque every physics step, spinning the way TorqueIsPositive sets.
 * StartIncreasedRotation switches to a larger torque, and Update ends that boost after a fixed
 * time.
 */
using UnityEngine;

public class RotateGroundByItself : MonoBehaviour {
	private Rigidbody2D rb;
	public bool TorqueIsPositive;
	private float IncreasedRotationTime;
	private bool IncreasedRotationActive;
	private float RotationForce = 100;
	private float IncreasedRotationForce = 1500;
	private float IncreasedRotationTimeMax = 7f;
	// Use this for initialization
	void Start () {
		rb = rigidbody2D;
	}
	void FixedUpdate () {
		float ThisTorque = RotationForce;
		if(IncreasedRotationActive == true){
			Debug.Log ("No nyt?");
			ThisTorque = IncreasedRotationForce;
		}
		if(TorqueIsPositive == true){
			rb.AddTorque (ThisTorque);
		}
		else{
			rb.AddTorque (-ThisTorque);
		}
	}
	// Update is called once per frame
	void Update () {
		// The boost lasts about seven seconds: deltaTime builds up each frame, and the first frame
		// at or past 7 resets the timer and ends the boost.
		if(IncreasedRotationActive == true && IncreasedRotationTime < IncreasedRotationTimeMax){
			IncreasedRotationTime += Time.deltaTime;
		}
		else if(IncreasedRotationActive == true && IncreasedRotationTime >= IncreasedRotationTimeMax){
			IncreasedRotationTime = 0;
			IncreasedRotationActive = false;
		}
	}
	public void StartIncreasedRotation(){
		// A call during an active boost does not restart its timer.
		if(IncreasedRotationActive == false){
			IncreasedRotationActive = true;
		}
	}
}
