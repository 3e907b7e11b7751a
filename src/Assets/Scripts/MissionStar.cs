/*
 * Star for one mission on the world map, numbered by its object name. SetMissionType shows the
 * icon for type 1, 2 or 3 and hides all three for type 4. Any other value logs a warning but is
 * still stored. ChooseMission passes the number, position and stored type to WorldMap.
 */
using UnityEngine;

public class MissionStar : MonoBehaviour {
	
	private int MissionType;
	private int MissionNumber;
	
	public GameObject MissionType1; // Defeat all enemies
	public GameObject MissionType2; // Don't let pink knight die
	public GameObject MissionType3; // Crush skulls

	public WorldMap WorldMapScript;
	
	public tk2dTextMesh MissionTitleText;

	void Awake () {
		MissionNumber = int.Parse(transform.name);
	}
	
	public void SetMissionType (int missionType) {
		
		if (missionType == 1) {
			MissionType1.SetActive(true);
			MissionType2.SetActive(false);
			MissionType3.SetActive(false);
		} else if (missionType == 2) {
			MissionType1.SetActive(false);
			MissionType2.SetActive(true);
			MissionType3.SetActive(false);
		} else if (missionType == 3) {
			MissionType1.SetActive(false);
			MissionType2.SetActive(false);
			MissionType3.SetActive(true);
		} else if (missionType == 4) {
			MissionType1.SetActive(false);
			MissionType2.SetActive(false);
			MissionType3.SetActive(false);
		} else {
			Debug.LogWarning("Incorrect MissionType: " + missionType);
		}
		MissionType = missionType;
	}
	
	public int GetMissionType() {
		return MissionType;	
	}
	
	public void ChooseMission() {
		WorldMapScript.ChooseMission(MissionNumber, transform.localPosition, MissionType);
	}
	
	public void SetMissionTitle (int currentLevel, int mission) {
		// For example, level 3 and mission 2 show "3-2".
		MissionTitleText.text = currentLevel + "-" + mission;
	}
}
