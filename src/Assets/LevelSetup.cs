/*
 * Supplies per-mission enemy and skull counts for a level. On Start it hands itself to the
 * ActivateTheRightLevel component as the enemy counter for mission types 1 and 2, or as the skull
 * counter for type 3. Outside "vs" mode it also sets the EnemiesParent launcher to automatic.
 */
using UnityEngine;

// One on each level folder: how many enemies and skulls each mission of the level needs.
public class LevelSetup : MonoBehaviour {

	public int[] EnemiesInMissions = new int[] { 6, 8, 10, 12, 14, 16, 18 };
	public int[] SkullsInMissions = new int[] { 5, 6, 7, 8, 9, 10, 11 };

	void Start () {
		ActivateTheRightLevel ActivateTheRightLevelScript = GameObject.Find("LevelSpecificObjects").GetComponent<ActivateTheRightLevel>();

		if (GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2) {
			ActivateTheRightLevelScript.SetDeathMatchCounter(this);
		} else if (GameMaster.GM.GetMissionType() == 3) {
			ActivateTheRightLevelScript.SetSkullsAmountCounter(this);
		}

		if (GameMaster.GM.GetGameMode() != "vs") {
			GameObject.Find("EnemiesParent").GetComponent<LevelObjectLauncher>().SetIsAutomatic(true);
		}
	}

	/// <summary>
	/// Missions count from 1, so mission 1 reads element 0, which is 6 enemies; a mission outside 1
	/// to 7 throws.
	/// </summary>
	public int GetAmountOfEnemiesInMission () {
		return EnemiesInMissions[GameMaster.GM.GetCurrentMission() - 1];
	}

	public int GetAmountOfSkullsInMission (int mission) {
		return SkullsInMissions[mission - 1];
	}
}
