/*
 * Gives an object a pop. StartScaleEffect enlarges it by ScaleChangeAmount, on all axes or on y
 * only. Update then multiplies the scale by ScaleChangeSpeed each frame until y falls back to the
 * scale recorded in Start, where it snaps and may enable a PingPongScaleWithRealTime component.
 */
using UnityEngine;

public class ScaleUpEffect : MonoBehaviour
{
	private Vector3 OriginalScale;

	private bool ScaleEffectActive;
	private bool ScaleDirectionChanged;
	public bool UseOnlyYAxis;

	private bool PingPongAfterThisEffect;

	public float ScaleChangeAmount = 1.1f;
	public float ScaleChangeSpeed = 0.99f;
	
	void Start()
	{
		OriginalScale = transform.localScale;
	}
	
	void Update()
	{
		if (ScaleEffectActive) {
			ScaleEffect();
		}
	}
	
	public void StartScaleEffect()
	{
		// Calling this again mid-effect multiplies the current, already enlarged scale.
		ScaleEffectActive = true;

		if (UseOnlyYAxis) {
			transform.localScale = new Vector3(transform.localScale.x, 
			                                   transform.localScale.y * ScaleChangeAmount,
			                                   transform.localScale.z);
		}
		else {
			transform.localScale *= ScaleChangeAmount;
		}
	}
	
	public void ActivateRelatedPingPongRealTimeAfterScaleEffect()
	{
		PingPongAfterThisEffect = true;
	}
	
	private void ScaleEffect()
	{
		// Only y is tested, which covers both modes because y changes either way. With 1.1 and
		// 0.99 the shrink takes ten frames, since 1.1 × 0.99^10 ≈ 0.995.
		if (transform.localScale.y > OriginalScale.y) {
			
			if (UseOnlyYAxis) {
				transform.localScale = new Vector3(transform.localScale.x, 
				                                   transform.localScale.y * ScaleChangeSpeed,
				                                   transform.localScale.z);
			}
			else {
				transform.localScale *= ScaleChangeSpeed;
			}
		}
		else {
			transform.localScale = OriginalScale;
			ScaleEffectActive = false;
			
			if (PingPongAfterThisEffect && GetComponent<PingPongScaleWithRealTime>()) {
				GetComponent<PingPongScaleWithRealTime>().enabled = true;
			}
		}
	}
}
