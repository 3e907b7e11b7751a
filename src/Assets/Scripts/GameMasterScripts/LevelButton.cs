/*
 * Drives one level-select button. The object's name is parsed as its level number and shown as its
 * label. Start turns on as many star objects as the saved score earns. Clicks are passed to
 * LevelSelectMenu only after SetActive(true) has enabled the button, and mission-type icons are
 * hidden on disable and chosen by SetMissionTypeGraphics.
 */
using UnityEngine;

//This class handles all level select button interactions and appearance settings.
public class LevelButton : MonoBehaviour {
	public LevelSelectMenu LevelSelectMenuScript;
	int LevelNumberContained;
	bool IsActive;

	public GameObject MissionTypeDefeatEnemies;
	public GameObject MissionTypeDefendPinkKnight;
	public GameObject MissionTypeCrushSkulls;
	public GameObject MissionTypeBossLevel;

	public tk2dTextMesh MissionNumberText;

	public GameObject[] Stars;
	int StarsRevealed;
	// Use this for initialization
	void Awake () {
		// The object name must be a whole number, or int.Parse throws.
		LevelNumberContained = int.Parse (this.name);
		MissionNumberText.text = this.name;
	}

	void Start(){
		// Level numbers start at 1 while LevelArraysInfo indexes from 0, hence the minus one.
		// Example: 2 stars turns on Stars[0] and Stars[1] only.
		StarsRevealed= LevelArraysInfo.LAI.GetStarsRevealedByLevelIndex (LevelNumberContained - 1);
		for (int i=0; i<Stars.Length; i++) {
			if(StarsRevealed>i){
				Stars[i].SetActive(true);
			}else{
				Stars[i].SetActive(false);
			}
		}
	}

	public void SelectThisLevel(){
		if (IsActive) {
			LevelSelectMenuScript.SelectLevel (LevelNumberContained, this.transform.position);
		}
		
	}

	public void SelectThisLevelAndStart(){
		if (IsActive) {
			LevelSelectMenuScript.SelectLevel (LevelNumberContained, this.transform.position);
			LevelSelectMenuScript.StoreMissionAndStartGame ();
		}
		
	}

	public void SetActive(bool isActive)
	{
		// Enabling does not show any icon; SetMissionTypeGraphics must be called to show one.
		IsActive = isActive;
		if(!IsActive){
			MissionTypeDefeatEnemies.SetActive(false);
			MissionTypeDefendPinkKnight.SetActive(false);
			MissionTypeCrushSkulls.SetActive(false);
			MissionTypeBossLevel.SetActive(false);
		}
	}

	public int GetLevelNumber(){
		return LevelNumberContained;
	}

	/// <summary>
	/// Values 1 to 4 show exactly one icon and hide the other three; any other value leaves the
	/// icons unchanged.
	/// </summary>
	public void SetMissionTypeGraphics(int missionType){
		if (missionType == 1) {
			MissionTypeDefeatEnemies.SetActive (true);
			MissionTypeDefendPinkKnight.SetActive (false);
		MissionTypeCrushSkulls.SetActive (false);
		MissionTypeBossLevel.SetActive (false);
		}else if (missionType == 2) {
			MissionTypeDefendPinkKnight.SetActive (true);
			MissionTypeDefeatEnemies.SetActive (false);
		MissionTypeCrushSkulls.SetActive (false);
		MissionTypeBossLevel.SetActive (false);
		} else if (missionType == 3) {
			MissionTypeCrushSkulls.SetActive (true);
			MissionTypeDefeatEnemies.SetActive (false);
		MissionTypeDefendPinkKnight.SetActive (false);
		MissionTypeBossLevel.SetActive (false);
		} else if (missionType == 4) {
			MissionTypeCrushSkulls.SetActive (false);
			MissionTypeDefeatEnemies.SetActive (false);
		MissionTypeDefendPinkKnight.SetActive (false);
		MissionTypeBossLevel.SetActive (true);
		}
	}




}	
