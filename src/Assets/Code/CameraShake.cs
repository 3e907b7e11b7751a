/*
 * Shakes the camera around the position it held when the latest shake started, jittering x, y and
 * rotation about the z axis while keeping z fixed. Shake and CustomShake set the intensity and
 * decay and add to the tk2d zoom factor. Update reduces the intensity each frame and restores the
 * position and rotation once it reaches zero.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private Vector3 originPosition;
	private Quaternion originRotation;
	
	private Vector3 originRotationVector = new Vector3(0, 0, 0);
	
	private float shake_decay;
	private float shake_intensity = 0f;
	
	private tk2dCamera CamScript;
	
	private Transform T;
	private Vector3 OriginalPos;
	
	void Start () {
		CamScript = Camera.main.GetComponent<tk2dCamera>();
		
		T = transform;
		
		GameMaster.GM.SetCamShakeScript(this);
		
		OriginalPos = T.position;
	}
	
	void Update () 
	{
		if(shake_intensity > 0)
		{
			Vector3 NewOriginPos = originPosition + Random.insideUnitSphere * shake_intensity;
			
			Quaternion NewOriginRot = Quaternion.AngleAxis(originRotationVector.z + Random.Range(-shake_intensity, shake_intensity)*0.2f, Vector3.forward);
			
			T.rotation = NewOriginRot;
			T.position = new Vector3(NewOriginPos.x,
							NewOriginPos.y,
							OriginalPos.z);
			
			// The decay is applied per frame, not per second. Shake(1) starts at 0.05 with a decay
			// of 0.01, so it lasts about five frames.
			shake_intensity -= shake_decay;
			
			if(shake_intensity <= 0)
			{
				T.rotation = originRotation;
				T.position = new Vector3(originPosition.x, originPosition.y, OriginalPos.z);
			}
		}
	}
	
	public void Shake(float shakeMultiplier = 1f) 
	{
		originPosition = T.position;
		originRotation = Quaternion.AngleAxis(0, Vector3.forward);
		
		shake_intensity = .05f * shakeMultiplier;
		shake_decay = 0.01f;
		
		CamScript.ZoomFactor += 0.035f * shakeMultiplier;
	}
	
	public void CustomShake(float shakeIntensity, float shakeDecay, float zoomAmount)
	{
		originPosition = T.position;
		originRotation = Quaternion.AngleAxis(0, Vector3.forward);
		
		shake_intensity = shakeIntensity;
		shake_decay = shakeDecay;
		
		CamScript.ZoomFactor += zoomAmount;
	}
}
