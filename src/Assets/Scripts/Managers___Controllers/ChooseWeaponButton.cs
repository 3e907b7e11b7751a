using UnityEngine;

public class ChooseWeaponButton : MonoBehaviour {
	
	public InGameMenu InGameMenuScript;
	
	public GameObject TwoPlayerTutorial;
	
	public GameObject InGameTutorial;
	
	public GameObject PauseButton;
	public GameObject PlayerControlButton;
	public GameObject PlayerControlTwoButtonsLeft;
	public GameObject PlayerControlTwoButtonsRight;
	
	public GameObject PlayerOneControlTwoButtonsRoundLeft;
	public GameObject PlayerOneControlTwoButtonRoundRight;
	
	
	public GameObject AnotherPlayerControlButton;
	public GameObject AnotherPlayerControlTwoButtonsLeft;
	public GameObject AnotherPlayerControlTwoButtonsRight;
	public GameObject ReadyButton;

	public Hero HeroScriptInUse;
	
	/// <summary>
	/// This order must match WeaponButtonsInUnlockOrder and the randomized vs index, because index
	/// i is used for both the weapon name and its button.
	/// </summary>
	string[] WeaponNames = new string[]{"Scimitar","BroadSword","Axe","TwinBlade"};
	private int CurrentIndex = 0;

	public GameObject NextWeaponButton;
	public GameObject PreviousWeaponButton;
	public GameObject ChooseWeaponText;
	
	private PinkKnight PinkKnightScript;
	
	
	/// <summary>
	/// Both arrays are indexed by the same i, up to this array's length, so the locked array must
	/// be at least as long.
	/// </summary>
	public GameObject[] WeaponButtonsInUnlockOrder = new GameObject[4];
	public GameObject[] WeaponButtonsInUnlockOrderLocked = new GameObject[4];
	
	public GameObject NewWeaponLabel;
	public GameObject UpgradedWeaponLabel;

	public GameObject ChooseWeaponFolderP2;

	public GameObject DarkenedBG;

	public GameObject[] InactiveInVSMode;

	void Start () {
		//set the instructions to: "Choose your weapon!" in 1p mode
		if (HeroScriptInUse.tag == "Player") {
			// The title text is changed only for player one, and only in modes with a single human
			// player.
			if (GameMaster.GM.GetGameMode() == "1p" ||
			    (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
				ChooseWeaponText.GetComponent<tk2dTextMesh>().text = "CHOOSE YOUR\nWEAPON!";
			}
		}
		
		
		GameMaster.GM.SetInGameMenuDisabled(true); //so the player can't pause the game too early
		// PauseGame is a toggle: StartActualGame calls it again to resume. So it is called here
		// only when the game is not already paused.
		if (!GameMaster.GM.GetGameSupposedToBePaused()) {
			GameMaster.GM.PauseGame();
		}
		
		PauseButton.SetActive(false);
		PlayerControlButton.SetActive(false);
		PlayerControlTwoButtonsLeft.SetActive(false);
		PlayerControlTwoButtonsRight.SetActive(false);
		PlayerOneControlTwoButtonRoundRight.SetActive(false);
		PlayerOneControlTwoButtonsRoundLeft.SetActive(false);
		
		//what weapon did the player choose previously?
		if (PlayerPrefs.HasKey("LastWeaponUsedByP1") && HeroScriptInUse.tag == "Player") {
			HeroScriptInUse.ChooseWeapon(PlayerPrefs.GetString("LastWeaponUsedByP1"));
			// If the saved name is not in WeaponNames, the hero still gets it, but CurrentIndex
			// stays 0. Next and Previous then step from Scimitar's slot.
			for (int i=0; i<WeaponNames.Length; i++) {
				if (WeaponNames[i] == PlayerPrefs.GetString("LastWeaponUsedByP1")) {
					CurrentIndex = i;
					break;
				}
			}
		} else if (HeroScriptInUse.tag == "Player") {
			HeroScriptInUse.ChooseWeapon("Scimitar");
		}
		
		if (PlayerPrefs.HasKey("LastWeaponUsedByP2") && HeroScriptInUse.tag == "Player2" && GameMaster.GM.GetGameMode() != "1p") { //2p and VS modes
			HeroScriptInUse.ChooseWeapon(PlayerPrefs.GetString("LastWeaponUsedByP2"));
			for (int i=0; i<WeaponNames.Length; i++) {
				if (WeaponNames[i] == PlayerPrefs.GetString("LastWeaponUsedByP2")) {
					CurrentIndex = i;
					break;
				}
			}
		} else if (HeroScriptInUse.tag == "Player2" && GameMaster.GM.GetGameMode() != "1p") {
			HeroScriptInUse.ChooseWeapon("Scimitar");
		}
		
		//VS mode has a random weapon, and you can't choose the weapon
		if (GameMaster.GM.GetGameMode() == "vs") {
			// In vs mode the saved weapon is replaced here. The randomized index must fall between
			// 0 and 3.
			HeroScriptInUse.ChooseWeapon(WeaponNames[GameMaster.GM.GetRandomizedWeaponIndex()]);
			NextWeaponButton.SetActive(false);
			PreviousWeaponButton.SetActive(false);
			ChooseWeaponText.SetActive(false);
			
			// Player two readies at once, so player one alone can reach the both-ready state.
			if (PlayerPrefsX.GetBool("Vs1p") && HeroScriptInUse.tag == "Player2") { //player 2 doesn't exist in vs 1p mode
				PlayerTwoReady();
			}
		}
		
		
		if (GameMaster.GM.GetMissionType() == 2) {
			PinkKnightScript = FindObjectOfType<PinkKnight>();
		}
		
		foreach (GameObject VSActiveObj in InactiveInVSMode) {
			VSActiveObj.SetActive(false);
		}
		
		//which weapon buttons to show?
		for (int i=0; i<WeaponButtonsInUnlockOrder.Length; i++) {
			// Everything starts hidden. ShowChooseWeaponScreenParts reveals the right parts once
			// the briefing is closed.
			WeaponButtonsInUnlockOrder[i].SetActive(false);
			WeaponButtonsInUnlockOrderLocked[i].SetActive(false);
		}
		DarkenedBG.SetActive(false);
		ChooseWeaponText.SetActive(false);
		
		
		UpgradedWeaponLabel.SetActive(false);
		NewWeaponLabel.SetActive(false);
		
		//don't show the mission briefing when going back to a map after playing vs mode
		if (PlayerPrefs.GetInt("VSScoreP1") > 0 || PlayerPrefs.GetInt("VSScoreP2") > 0) {
			// A vs score above zero in either slot is taken to mean a vs match was just played.
			InGameTutorial.GetComponent<InGameTutorial>().InactivateTutorial();
		}
	}

	
	public void ChooseBroadSwordP1 () {
		HeroScriptInUse.ChooseWeapon("BroadSword");
		PlayerOneReady();
	}
	
	public void ChooseScimitarP1 () {
		HeroScriptInUse.ChooseWeapon("Scimitar");
		PlayerOneReady();
	}
	
	public void ChooseAxeP1 () {
		HeroScriptInUse.ChooseWeapon("Axe");
		PlayerOneReady();
	}
	
	public void ChooseTwinBladeP1 () {
		HeroScriptInUse.ChooseWeapon("TwinBlade");
		PlayerOneReady();
	}
	
	public void ChooseBroadSwordP2 () {
		HeroScriptInUse.ChooseWeapon("BroadSword");
		PlayerTwoReady();
	}
	
	public void ChooseScimitarP2 () {
		HeroScriptInUse.ChooseWeapon("Scimitar");
		PlayerTwoReady();
	}
	
	public void ChooseAxeP2 () {
		HeroScriptInUse.ChooseWeapon("Axe");
		PlayerTwoReady();
	}
	
	public void ChooseTwinBladeP2 () {
		HeroScriptInUse.ChooseWeapon("TwinBlade");
		PlayerTwoReady();
	}
			

	
	/// <summary>
	/// The index wraps around: from 3 it goes back to 0, and Previous goes from 0 to 3.
	/// </summary>
	public void NextWeapon () {
		if (CurrentIndex < WeaponNames.Length-1) {
			CurrentIndex++;
		} else {
			CurrentIndex = 0;
		}
		HeroScriptInUse.ChooseWeapon(WeaponNames[CurrentIndex]);
	}
	
	public void PreviousWeapon () {
		if (CurrentIndex > 0) {
			CurrentIndex--;
		} else {
			CurrentIndex = WeaponNames.Length-1;
		}
		HeroScriptInUse.ChooseWeapon(WeaponNames[CurrentIndex]);
	}
	
	
	//Called when the "Weapon Chosen. Character Ready!" button is clicked
	public void PlayerOneReady () {
		// The flag must be set before CheckForInactivation, so the both-ready test can see it.
		GameMaster.GM.SetP1Ready(true);

		CheckForInactivation();
		ReadyButton.SetActive(false);
		//start the physics for the hero and the ground
		HeroScriptInUse.StartHeroPhysics();
		// Only player one's ready call starts the ground physics. Player two's call starts only
		// their hero.
		FindObjectOfType<ActivateTheRightLevel>().StartGroundPhysics();
		
		//activate player 2 buttons
		if (GameMaster.GM.GetGameMode() == "2p") {
			ChooseWeaponFolderP2.SetActive(true);
			//The MonoBehaviour ChooseWeaponButton doesn't seem to be active, so I can't call CheckForInactivation();
			//on it. I need a direct reference for it then. If I don't call CheckForInactivation(), the game
			//won't reach its Ready state, if player 2 possibly remains unready for a while. In 1 and VS modes I don't
			//need to do that.
			ChooseWeaponFolderP2.GetComponentInChildren<ChooseWeaponButton>().ShowChooseWeaponScreenParts();
		}
		
		//PlayerPrefsX will be overwritten when it's P2's turn, don't save this info, so
		if (GameMaster.GM.GetGameMode() == "1p") {
			PlayerPrefsX.SetBool("NewWeaponMessageVisible", false);
		} //in 2p-mode PlayerPrefsX will be overwritten by player 2's choices, so no need to reset
		
		// Destroying the folder stays the last step, after player two's screen has been shown.
		Destroy(transform.parent.gameObject); //destroy the whole folder here to reset the coroutine, otherwise the buttons become unresponsive!
	}
	
	/// <summary>
	/// In vs 1p mode this is called from Start, before any button is pressed.
	/// </summary>
	public void PlayerTwoReady () {
		GameMaster.GM.SetP2Ready(true);
		
		CheckForInactivation();
		ReadyButton.SetActive(false);
		//start the physics for the hero
		HeroScriptInUse.StartHeroPhysics();
		
		//PlayerPrefsX will not be overwritten , so
		if (GameMaster.GM.GetGameMode() == "2p") {
			PlayerPrefsX.SetBool("NewWeaponMessageVisible", false);
		}
		
		Destroy(transform.parent.gameObject);
	}
	
	
	
	
	
	
	/// <summary>
	/// In vs mode no weapon buttons are shown, only Ready. Player one's screen also opens player
	/// two's screen when two people play.
	/// </summary>
	public void ShowChooseWeaponScreenParts () {
		//show the available weapons
		for (int i=0; i<WeaponButtonsInUnlockOrder.Length; i++) {
			if (GameMaster.GM.GetGameMode() == "vs") {
				WeaponButtonsInUnlockOrder[i].SetActive(false);
				WeaponButtonsInUnlockOrderLocked[i].SetActive(false);
			} else {
				// Unlocking is looked up by index, but the upgrade level by WeaponNames[i], so
				// both orders must agree.
				if (LevelArraysInfo.LAI.GetWeaponsUnlockedByWeaponIndex(i) == true) {
					WeaponButtonsInUnlockOrder[i].SetActive(true);
					//bg + upgrade level
					WeaponButtonsInUnlockOrder[i].gameObject.GetComponent<ChooseWeaponIndividualButton>().SetWeaponLevel(
						LevelArraysInfo.LAI.GetWeaponUpgradeLevelByName(WeaponNames[i]));
					//lock unvisible
					WeaponButtonsInUnlockOrderLocked[i].SetActive(false);
				} else {
					WeaponButtonsInUnlockOrder[i].SetActive(false);
					WeaponButtonsInUnlockOrderLocked[i].SetActive(true);
				}
			}
		}

		if (GameMaster.GM.GetGameMode() != "vs") {
			foreach (GameObject VSActiveObj in InactiveInVSMode) {
				VSActiveObj.SetActive(true);
			}
			DarkenedBG.SetActive(true);
			ChooseWeaponText.SetActive(true);
		} else {
			ReadyButton.SetActive(true);
			
			if (!PlayerPrefsX.GetBool("Vs1p") && HeroScriptInUse.tag == "Player") {
				ChooseWeaponFolderP2.SetActive(true);
				ChooseWeaponFolderP2.GetComponentInChildren<ChooseWeaponButton>().ShowChooseWeaponScreenParts();
			}
		}
		
		if (PlayerPrefsX.GetBool("NewWeaponMessageVisible") == true && GameMaster.GM.GetGameMode() != "vs") { //vs doesn't have newweapons
			//show "new" or "upgraded" message
			NewWeaponLabel.SetActive(true);
			
			//move this message under the most recently upgraded weapon
			string tempWeaponName = LevelArraysInfo.LAI.GetNameOfWeaponWithLatestUpgrade();
			// If the name matches none of the four weapons, the label keeps its previous position.
			if (tempWeaponName == WeaponNames[0]) {
				NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[0].transform.localPosition;
			} else if (tempWeaponName == WeaponNames[1]) {
				NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[1].transform.localPosition;
			} else if (tempWeaponName == WeaponNames[2]) {
				NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[2].transform.localPosition;
			} else if (tempWeaponName == WeaponNames[3]) {
				NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[3].transform.localPosition;
			}
		}
	}
	
	
	//activated from GameMaster, because it may decide not to teach a new weapon if the mission is too hard
	void ActivateStartOfMissionBriefing () {
		InGameTutorial.SetActive(true);
	}
	
	public void InactivateStartOfMissionBriefing () {
		InGameTutorial.SetActive(false);
		ShowChooseWeaponScreenParts();
	}
	
	
	/// <summary>
	/// This runs from CheckForInactivation once both ready flags are set.
	/// </summary>
	void StartActualGame () {
		//hide the two player tutorial if shown
		if (TwoPlayerTutorial) {
			TwoPlayerTutorial.SetActive(false);
		}
		
		//resume the game
		//unpausing via GameMaster because otherwise the menu stays open after unpausing, because
		//the GameMaster still sees GameMaster.GM.GetGameSupposedToBePaused() == true
		if (GameMaster.GM.GetGameSupposedToBePaused()) {
			GameMaster.GM.PauseGame();
		}
		
		if (PinkKnightScript) {
			PinkKnightScript.StartPhysics();
		}
		
		
		InGameTutorial.SetActive(false);
		
		
		PauseButton.SetActive(true);
		
		GameMaster.GM.StartStartCounter();
		GameMaster.GM.SetInGameMenuDisabled(false); //can press pause button
		InGameMenuScript.SetVisibilitiesAfterPlayersReady();
		GameMaster.GM.LowerMusicVolumeForMenu(false);
		
		if (GameMaster.GM.GetGameMode() == "vs" && !PlayerPrefsX.GetBool("Vs1p")) {
			if (!GameMaster.GM.GetUsingTwoButtonControls()) {
				PlayerControlButton.SetActive(true);
				AnotherPlayerControlButton.SetActive(true);
			} else {
				PlayerControlTwoButtonsLeft.SetActive(true);
				PlayerControlTwoButtonsRight.SetActive(true);
				AnotherPlayerControlTwoButtonsLeft.SetActive(true);
				AnotherPlayerControlTwoButtonsRight.SetActive(true);
			}
		}
		// Single-player layouts show only player one's controls. With two-button controls and
		// one-hand mode off, the round buttons are used instead.
		if (GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
			if (!GameMaster.GM.GetUsingTwoButtonControls()) {
				PlayerControlButton.SetActive(true);
			} else {
				if (PlayerPrefsX.GetBool("OneHandControlsOn")) {
					PlayerControlTwoButtonsLeft.SetActive(true);
					PlayerControlTwoButtonsRight.SetActive(true);
				} else {
					PlayerOneControlTwoButtonRoundRight.SetActive(true);
					PlayerOneControlTwoButtonsRoundLeft.SetActive(true);
				}
			}
		} else {
			if (!GameMaster.GM.GetUsingTwoButtonControls()) {
				PlayerControlButton.SetActive(true);
				AnotherPlayerControlButton.SetActive(true);
			} else {
				PlayerControlTwoButtonsLeft.SetActive(true);
				PlayerControlTwoButtonsRight.SetActive(true);
				AnotherPlayerControlTwoButtonsLeft.SetActive(true);
				AnotherPlayerControlTwoButtonsRight.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Each ready handler calls this after setting its own flag, so whichever player readies second
	/// starts the game.
	/// </summary>
	void CheckForInactivation () {
		if (GameMaster.GM.GetP1Ready() && GameMaster.GM.GetP2Ready()) {
			StartActualGame();
		}
	}
}
