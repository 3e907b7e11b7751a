/*
 * Pauses the game and hides the pause button while tutorial text shows.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour {
	
	public GameObject PauseButton;

	void Start () {
		
		if(!GameMaster.GM.GetGameSupposedToBePaused()){
			GameMaster.GM.PauseGame();
			
		}
		
		PauseButton.SetActive(false);
		
		
	}
	
	public void DestroyObject () {
		// PauseGame is called only while paused, mirroring the check in Start.
		if(GameMaster.GM.GetGameSupposedToBePaused()){
			GameMaster.GM.PauseGame();
		}
		
		PauseButton.SetActive(true);
		
		Destroy(transform.parent.gameObject);
		
	}
	
}
