/*
 * Fills the briefing header and shows one content panel for the current mode: vs gets its duel
 * panel, and other modes get a numbered level title and the panel for mission types 1 to 4.
 */
using UnityEngine;

public class InGameTutorial : MonoBehaviour {
	
	tk2dTextMesh TutorialTextMesh;

	private int Level;

	public GameObject DMContent, DefContent, SkullContent, VSContent, BossContent;

	public ChooseWeaponButton ChooseWeaponP1, ChooseWeaponP2;

	void Start () {

		// Taken from the same GameObject this script is on.
		TutorialTextMesh = GetComponent<tk2dTextMesh>();

		if(GameMaster.GM.GetGameMode() == "vs") {

			TutorialTextMesh.text = "TWO KNIGHTS DUEL:";

			VSContent.SetActive(true);
			DMContent.SetActive(false);
			DefContent.SetActive(false);
			SkullContent.SetActive(false);
			BossContent.SetActive(false);

			// if any of both rounds in vs mode are already played once, this tutorial will auto-inactivate itself.
			if(PlayerPrefs.GetInt("VSScoreP1") > 0 || PlayerPrefs.GetInt("VSScoreP2") > 0) {
				// Once either player has a vs score above zero, the briefing is skipped at once.
				InactivateTutorial();
			}

		} else {

			// The stored index is zero-based, so index 0 reads "LEVEL 1:".
			Level = PlayerPrefs.GetInt("CurrentLevelIndex") + 1;
			
			TutorialTextMesh.text = "LEVEL " + Level + ":";
			
			
			
			
			
			// A mission type outside 1–4 leaves the panels as they are set in the scene.
			if(GameMaster.GM.GetMissionType() == 1) {
				DMContent.SetActive(true);
				DefContent.SetActive(false);
				SkullContent.SetActive(false);
				VSContent.SetActive(false);
				BossContent.SetActive(false);
			} else if (GameMaster.GM.GetMissionType() == 2) {
				DMContent.SetActive(false);
				DefContent.SetActive(true);
				SkullContent.SetActive(false);
				VSContent.SetActive(false);
				BossContent.SetActive(false);
			} else if (GameMaster.GM.GetMissionType() == 3) {
				DMContent.SetActive(false);
				DefContent.SetActive(false);
				SkullContent.SetActive(true);
				VSContent.SetActive(false);
				BossContent.SetActive(false);
			} else if (GameMaster.GM.GetMissionType() == 4) {
				DMContent.SetActive(false);
				DefContent.SetActive(false);
				SkullContent.SetActive(false);
				VSContent.SetActive(false);
				BossContent.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Only P1's weapon chooser is told to close the briefing.
	/// </summary>
	public void InactivateTutorial() {
		ChooseWeaponP1.InactivateStartOfMissionBriefing();
	}
}
