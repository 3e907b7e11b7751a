/*
 * Lets a slider tune a weapon's rotation force live: each frame while the menu flag is set, the
 * slider value, scaled by WeaponRotMax, is sent to the weapon and printed.
 */
using UnityEngine;

public class TweakMenu : MonoBehaviour {
	
	public WieldedWeapon WeaponScript;
	
	public tk2dUIScrollbar WeaponRotationSpeedSlider;
	public tk2dTextMesh WeaponRotOutput;
	
	public float WeaponRotMax = 1000;
	
	private bool InGameMenuActive = true;
	
	
	void Start () {
		
		
		if(WeaponRotationSpeedSlider){
			if(!InGameMenuActive){
				// We disable the weapon slider first thing
				WeaponRotationSpeedSlider.enabled = false;
				WeaponRotationSpeedSlider.gameObject.renderer.enabled = false;
			}
			
		}
		
	}
	
	void Update () {
		if(InGameMenuActive) {
			
			// Slider Value times WeaponRotMax, so 0.25 with the default 1000 gives a force of 250.
			float WeaponRotVal = WeaponRotationSpeedSlider.Value * WeaponRotMax;
			
			WeaponScript.SetRotationForce(WeaponRotVal);
			
			WeaponRotOutput.text = "" + WeaponRotVal;
			WeaponRotOutput.Commit();
			
		}
		
	}
	
	public void OpenInGameMenu () {
		InGameMenuActive = true;
		GameMaster.GM.PauseGame();
		WeaponRotationSpeedSlider.enabled = true;
	}
	
}
