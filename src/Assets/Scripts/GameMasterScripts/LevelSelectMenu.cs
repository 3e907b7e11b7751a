/*
 * Shows each level button that is level 1 or within the LastLevelUnlocked preference, and draws
 * its mission type. It keeps the chosen level until StoreMissionAndStartGame stores that level's
 * data from LevelArraysInfo.LAI in PlayerPrefs and loads the Game scene.
 */
using UnityEngine;

// The level select screen: the unlocked levels can be chosen and started.
public class LevelSelectMenu : MonoBehaviour {

	public GameObject SelectionMarker;

	private int SelectedLevelNumber = 1;

	void Start () {
		int lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");

		foreach (LevelButton button in GetComponentsInChildren<LevelButton>(true)) {
			// GetInt gives 0 for a missing key, so with no saved progress only level 1 is shown.
			bool isActive = button.GetLevelNumber() == 1 || button.GetLevelNumber() <= lastLevelUnlocked;
			button.SetActive(isActive);
			if (isActive) {
				button.SetMissionTypeGraphics(LevelArraysInfo.LAI.GetMissionTypeByIndex(button.GetLevelNumber() - 1));
			}
		}
	}

	public void SelectLevel (int levelNumber, Vector3 position) {
		SelectedLevelNumber = levelNumber;
		if (SelectionMarker) {
			SelectionMarker.transform.position = position;
		}
	}

	public void StoreMissionAndStartGame () {
		// Level numbers start at 1 and the LevelArraysInfo arrays at 0, so level 3 reads index 2.
		int levelIndex = SelectedLevelNumber - 1;

		PlayerPrefs.SetInt("CurrentLevelIndex", levelIndex);
		PlayerPrefs.SetInt("CurrentLevel", LevelArraysInfo.LAI.GetLevelByIndex(levelIndex));
		PlayerPrefs.SetInt("CurrentMission", LevelArraysInfo.LAI.GetMissionByIndex(levelIndex));
		PlayerPrefs.SetInt("MissionType", LevelArraysInfo.LAI.GetMissionTypeByIndex(levelIndex));

		Application.LoadLevel("Game");
	}
}
