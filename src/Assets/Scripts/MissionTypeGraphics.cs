/*
 * SetMissionTypeGraphics shows the one mission-type icon that matches the number passed in: 1 for
 * defeat enemies, 2 for defend the pink knight, 3 for crush skulls. Type 4 hides all three, and
 * any other value leaves them as they were.
 */
using UnityEngine;

public class MissionTypeGraphics : MonoBehaviour {
	
	public GameObject MissionTypeDefeatEnemies;
	public GameObject MissionTypeDefendPinkKnight;
	public GameObject MissionTypeCrushSkulls;
	
	void Start () {
		
	
	}

	public void SetMissionTypeGraphics (int missionType) {
		
		if (missionType == 1) {
			MissionTypeDefeatEnemies.SetActive(true);
			MissionTypeDefendPinkKnight.SetActive(false);
			MissionTypeCrushSkulls.SetActive(false);
		} else if (missionType == 2) {
			MissionTypeDefendPinkKnight.SetActive(true);
			MissionTypeDefeatEnemies.SetActive(false);
			MissionTypeCrushSkulls.SetActive(false);
		} else if (missionType == 3) {
			MissionTypeCrushSkulls.SetActive(true);
			MissionTypeDefeatEnemies.SetActive(false);
			MissionTypeDefendPinkKnight.SetActive(false);
		} else if (missionType == 4) {
			MissionTypeCrushSkulls.SetActive(false);
			MissionTypeDefeatEnemies.SetActive(false);
			MissionTypeDefendPinkKnight.SetActive(false);
		}
	}
}
