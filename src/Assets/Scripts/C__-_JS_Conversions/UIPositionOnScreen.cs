using UnityEngine;

public class UIPositionOnScreen : MonoBehaviour {
	
	public bool UseBottom = false;
	
	public float PosFromTopOrBottom = 0;
	
	// We may need this if we use tk2d orthographic cam
	public Camera CameraToUse;
	
	/// <summary>
	/// Puts the object PosFromTopOrBottom world units in from the bottom or top edge of
	/// CameraToUse's view, keeping x and z. Example: top edge at world y 5 with offset 1 gives y 4.
	/// </summary>
	void Awake () {
		
		if(!CameraToUse){
			// Falls back to the object named "UICamera" when no camera is assigned.
			CameraToUse = GameObject.Find("UICamera").GetComponent<Camera>();
		}
		

		if(UseBottom){
			// Z 10 is the distance in front of the camera. For an orthographic camera the edge's y
			// does not depend on it.
			Vector3 bottomCenterPos = CameraToUse.ScreenToWorldPoint(new Vector3(0,0,10));
			
			// We mod the y value which is all we need to do
			transform.position = new Vector3(transform.position.x, bottomCenterPos.y + PosFromTopOrBottom, transform.position.z);
		
		}else {
			Vector3 topCenterPos = CameraToUse.ScreenToWorldPoint(new Vector3(0, Screen.height ,10));
			
			// We mod the y value which is all we need to do
			transform.position = new Vector3(transform.position.x, topCenterPos.y - PosFromTopOrBottom, transform.position.z);
		}
		
	
	}
	
	/// <summary>
	/// Stores the new offset and re-applies the same placement as Awake.
	/// </summary>
	public void SetNewValue (float newPos){
		
		PosFromTopOrBottom = newPos;
		
		if(UseBottom){
			Vector3 bottomCenterPos = CameraToUse.ScreenToWorldPoint(new Vector3(0,0,10));
			
			// We mod the y value which is all we need to do
			transform.position = new Vector3(transform.position.x, bottomCenterPos.y + PosFromTopOrBottom, transform.position.z);
		
		}else {
			Vector3 topCenterPos = CameraToUse.ScreenToWorldPoint(new Vector3(0, Screen.height ,10));
			
			// We mod the y value which is all we need to do
			transform.position = new Vector3(transform.position.x, topCenterPos.y - PosFromTopOrBottom, transform.position.z);
		}
		
		
	}
	
}
