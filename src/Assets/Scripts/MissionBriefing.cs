/*
 * Sets the text of a briefing text mesh from the game mode and mission type. Versus mode shows the
 * duel text. Other modes show "LEVEL" and the number followed by the mission text, and boss
 * missions (type 4) also append the boss name from BossParentScript. When GameMaster exists, the
 * level comes from a zero-based saved index; otherwise it comes from saved level and mission
 * preferences. SetNewMissionBriefing rewrites the text later from explicit values.
 */
using UnityEngine;

public class MissionBriefing : MonoBehaviour {
	
	private tk2dTextMesh MissionBriefTextMesh;
	private int Level;
	private int Mission;
	
	public BossParent BossParentScript; // asign this per boss mission in the prefab
	
	/// <summary>
	/// Each mission text begins with a colon and a line break because it is appended after "LEVEL"
	/// and the number.
	/// </summary>
	private string TextMissionType1 = ":\nDEFEAT ALL OF THE INVADING UNDEAD FORCES.";
	private string TextMissionType2 = ":\nPROTECT THE PINK KNIGHT & DEFEAT ALL OF THE INVADING UNDEAD FORCES.";
	private string TextMissionType3 = ":\nCRUSH THE FLAMING SKULLS WITH YOUR WEAPON TO OBLITERATE THEIR DARK POWERS.";
	private string TextMissionType4 = ":\nSLAY THE ";
	private string TextVersusDuel = "TWO KNIGHT DUEL:\nDEFEAT YOUR OPPONENT IN DUEL TO GAIN STARS. FIRST TO GET THREE, WINS.";

	// Use this for initialization
	void Start () {
		MissionBriefTextMesh = GetComponent<tk2dTextMesh>();
		
		if (GameMaster.GM) {
			if (GameMaster.GM.GetGameMode() == "vs") {
				MissionBriefTextMesh.text = TextVersusDuel;
			} else {
				// The saved index is zero-based, so index 2 is shown as LEVEL 3.
				Level = PlayerPrefs.GetInt("CurrentLevelIndex") + 1;
				if (GameMaster.GM.GetMissionType() == 1) {
					MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType1;
				} else if (GameMaster.GM.GetMissionType() == 2) {
					MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType2;
				} else if (GameMaster.GM.GetMissionType() == 3) {
					MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType3;
				} else if (GameMaster.GM.GetMissionType() == 4) {
					MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType4 + BossParentScript.GetBossName();
				}
			}
		} else if (PlayerPrefs.HasKey("CurrentLevel")) {
			// Without GameMaster, and only if CurrentLevel is saved, the level number is shown
			// exactly as stored, with no +1. Mission types outside 1 to 4 leave the text
			// unchanged.
			Level = PlayerPrefs.GetInt("CurrentLevel");
			Mission = PlayerPrefs.GetInt("CurrentMission");
			int missionType = PlayerPrefs.GetInt("MissionType");
			
			if (missionType == 1) {
				MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType1;
			} else if (missionType == 2) {
				MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType2;
			} else if (missionType == 3) {
				MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType3;
			} else if (missionType == 4) {
				MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType4 + BossParentScript.GetBossName();
			}
		}
	}
	
	/// <summary>
	/// Start must run first, because this writes to the text mesh cached there. The level number is
	/// used as given.
	/// </summary>
	public void SetNewMissionBriefing (int currentLevel, int currentMission, int currentMissionType) {
		Level = currentLevel;
		Mission = currentMission;
		if (currentMissionType == 1) {
			MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType1;
		} else if (currentMissionType == 2) {
			MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType2;
		} else if (currentMissionType == 3) {
			MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType3;
		} else if (currentMissionType == 4) {
			MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType4 + BossParentScript.GetBossName();
		}
	}
}
