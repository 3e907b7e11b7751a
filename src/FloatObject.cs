/*
 * Applies buoyancy to this object's 2D rigidbody every physics step, pushing up at Stability+1
 * points spread along x around BuoyancyCentreOffset. The water level starts at the object's
 * starting height, and SetFloatingLevel moves it.
 */
using UnityEngine;

public class FloatObject : MonoBehaviour 
{
	Transform T;
	float WaterLevel;
	
	public float FloatHeight = 1;
	
	public float BounceDamp;
	
	public bool FloatsInTheAir;
	
	public Vector3 BuoyancyCentreOffset;
	
	Vector3 CurrentBuoyancyPointPosition;
	
	float DividePosChangeBy=1.8f;
	
	public byte Stability;

	// Use this for initialization
	void Start ()
	{
		T=transform;
		CurrentBuoyancyPointPosition=BuoyancyCentreOffset;
		WaterLevel=T.position.y;
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		FloatTheBoat();	
	}
	
	public void SetFloatingLevel(float PosY)
	{
		WaterLevel=PosY;
	}
	
	private void FloatTheBoat()
	{
		// Even indices step right and odd ones step left by index/1.8, so Stability 2 gives x
		// offsets 0, -0.56 and +1.11.
		for (int BuoyancyPointIndex=0; BuoyancyPointIndex<=Stability; BuoyancyPointIndex++)
		{
			if (BuoyancyPointIndex%2==0)
			{
				CurrentBuoyancyPointPosition=new Vector3(BuoyancyCentreOffset.x+(BuoyancyPointIndex/DividePosChangeBy), BuoyancyCentreOffset.y, BuoyancyCentreOffset.z);
			}
			else
			{
				CurrentBuoyancyPointPosition=new Vector3(BuoyancyCentreOffset.x-(BuoyancyPointIndex/DividePosChangeBy), BuoyancyCentreOffset.y, BuoyancyCentreOffset.z);
				
			}
			
			Vector3 BuoyancyPointActualPosition=T.position+T.TransformDirection(CurrentBuoyancyPointPosition);
			// Positive while the point is less than FloatHeight above the water; lift is then half
			// the weight shared across all points, scaled by this factor minus upward speed times
			// BounceDamp.
			float DifferenceFactor=1f-((BuoyancyPointActualPosition.y - WaterLevel)/FloatHeight);
			
			if (DifferenceFactor > 0)
			{
				Vector3 LiftForce=-Physics.gravity*(DifferenceFactor-(rigidbody2D.velocity.y*BounceDamp))*(rigidbody2D.mass/2/(Stability+1));
				rigidbody2D.AddForceAtPosition(LiftForce, BuoyancyPointActualPosition);
			}
		}
	}
}
