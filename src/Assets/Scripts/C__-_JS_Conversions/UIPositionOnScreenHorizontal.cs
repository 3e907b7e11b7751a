using UnityEngine;

public class UIPositionOnScreenHorizontal : MonoBehaviour {
	
	public bool UseLeft = false;

	public float PosFromSide = 0;
	
	public Camera CameraToUse;
	
	/// <summary>
	/// Puts the object PosFromSide world units in from the left or right edge, keeping y and z.
	/// CameraToUse has no fallback and must be assigned. Example: right edge at x 8 with offset 2
	/// gives x 6.
	/// </summary>
	void Awake () {
		

		if(UseLeft){
			Vector3 leftPos = CameraToUse.ScreenToWorldPoint(new Vector3(0,0,10));
			
			// We mod the x value which is all we need to do
			transform.position = new Vector3(leftPos.x + PosFromSide, transform.position.y, transform.position.z);
		
		}else {
			Vector3 rightPos = CameraToUse.ScreenToWorldPoint(new Vector3(Screen.width ,0,10));
			
			// We mod the x value which is all we need to do
			transform.position = new Vector3(rightPos.x - PosFromSide, transform.position.y, transform.position.z);
		}
		
	
	}
	
	/// <summary>
	/// Stores the new offset and re-applies the same placement as Awake.
	/// </summary>
	public void SetNewValue (float newPos){
		
		PosFromSide = newPos;
		
		if(UseLeft){
			Vector3 leftPos = CameraToUse.ScreenToWorldPoint(new Vector3(0,0,10));
			
			// We mod the x value which is all we need to do
			transform.position = new Vector3(leftPos.x + PosFromSide, transform.position.y, transform.position.z);
		
		}else {
			Vector3 rightPos = CameraToUse.ScreenToWorldPoint(new Vector3(Screen.width ,0,10));
			
			// We mod the x value which is all we need to do
			transform.position = new Vector3(rightPos.x - PosFromSide, transform.position.y, transform.position.z);
		}
		
		
	}
	
}
