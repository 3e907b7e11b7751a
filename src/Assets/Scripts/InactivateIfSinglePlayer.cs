/*
 * Deactivates its own GameObject at start when the mode is 1p.
 */
using UnityEngine;

public class InactivateIfSinglePlayer : MonoBehaviour {

	void Start () 
	{
		
		if(GameMaster.GM.GetGameMode() == "1p") {
			gameObject.SetActive(false);
		}
		
	}
}
