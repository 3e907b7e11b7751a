/*
 * Represents one level on the world map, numbered by its object name, which must parse as an
 * integer. Its stars show which missions are accomplished. Choosing it passes its number,
 * position, mission types and results to WorldMap, but only after SetActive(true). On Awake it
 * selects itself if its number matches the ChosenLevel preference.
 */
using UnityEngine;

public class MenuLevelButton : MonoBehaviour {
	
	private int LevelNumber;
	private bool IsActive;
	
	public WorldMap WorldMapScript;
	public GameObject[] MissionStars;
	
	public int[] MissionTypes = new int[5];
	
	/// <summary>
	/// All five missions start as accomplished, so every star is shown until this array changes.
	/// </summary>
	private bool[] MissionsAccomplished = new bool[] {true, true, true, true, true};
		
	void Awake () {
		LevelNumber = int.Parse(transform.name);
		SetMissionStarVisibility();
		if (LevelNumber == PlayerPrefs.GetInt("ChosenLevel")) {
			ChooseThisLevel();
		}
	}
	
	public int[] GetMissionTypes () {
		return MissionTypes;
	}
	
	public bool[] GetMissionsAccomplished () {
		return MissionsAccomplished;
	}
	
	public void ChooseThisLevel () {
		if (IsActive) {
			WorldMapScript.ChooseLevel(LevelNumber, transform.localPosition);
			WorldMapScript.SetMissionStars(MissionTypes, MissionsAccomplished);
		}
	}
	
	public void SetActive (bool activated) {
		IsActive = activated;
	}
	
	public void SetMissionStarVisibility () {
		// MissionStars is indexed into the five-entry MissionsAccomplished array, so it must hold
		// at most five stars.
		for (int counter = 0; counter < MissionStars.Length; counter++) {
			if (MissionsAccomplished[counter]) {
				MissionStars[counter].SetActive(true);
			} else {
				MissionStars[counter].SetActive(false);
			}
		}
	}
}
