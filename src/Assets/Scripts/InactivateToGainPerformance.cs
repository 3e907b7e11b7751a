/*
 * Deactivates its own GameObject at start when low performance settings are on.
 */
using UnityEngine;

public class InactivateToGainPerformance : MonoBehaviour {

	void Start () {
		
		if(GameMaster.GM.GetLowPerformanceSettingsOn()) {
			gameObject.SetActive(false);
		}
		
	}
	

}
