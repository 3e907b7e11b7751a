/*
 * Plays a grow-in effect each time the object is enabled. The scale is cut to 97% at once, then
 * multiplied by 1.02 every frame until x reaches the stored scale, where it snaps back exactly.
 */
using UnityEngine;

public class ScaleFXOnEnable : MonoBehaviour 
{
	private Vector3 OriginalScale;
	private Vector3 OriginalPosition;
	
	private bool ScaleEffectActive;
	public float ScaleChangeAmount = 0.97f;
	public float ScaleChangeSpeed = 1.02f;
	
	void OnEnable() 
	{
		if (!ScaleEffectActive) { // an effect cut short by a disable keeps the original it had
			OriginalScale = transform.localScale;
		}
		
		StartScaleEffect();
	}
	
	void Update()
	{
		if (ScaleEffectActive) {
			ScaleEffect();
		}
	}
	
	public void StartScaleEffect()
	{
		ScaleEffectActive = true;
		transform.localScale *= ScaleChangeAmount;
	}
	
	private void ScaleEffect()
	{
		if (transform.localScale.x < OriginalScale.x) {
			
			// The growth is per frame, not per second: from 1.0 the scale goes 0.97 → 0.989 →
			// 1.009, so the third frame snaps it back.
			transform.localScale *= ScaleChangeSpeed;
		}
		else {
			transform.localScale = OriginalScale;
			ScaleEffectActive = false;
		}
	}
}
