using UnityEngine;

// The main menu's two screens: the title screen and the player select screen.
public class MainMenu : MonoBehaviour {

	public GameObject MainScreen;
	public GameObject PlayersScreen;

	void Start () {
		// sound is on until the player turns it off
		if (!PlayerPrefs.HasKey("MusicOn")) {
			PlayerPrefsX.SetBool("MusicOn", true);
		}
		if (!PlayerPrefs.HasKey("SoundFXOn")) {
			PlayerPrefsX.SetBool("SoundFXOn", true);
		}

		if (PlayerPrefs.GetString("MenuStartScreen") == "Players") {
			PlayersMenuOpen();
		} else {
			MainOpen();
		}
	}

	public void MainOpen () {
		MainScreen.SetActive(true);
		PlayersScreen.SetActive(false);
		PlayerPrefs.SetString("MenuStartScreen", "Main");
	}

	public void PlayersMenuOpen () {
		PlayersScreen.SetActive(true);
		MainScreen.SetActive(false);
		PlayerPrefs.SetString("MenuStartScreen", "Players");
	}

	public bool GetPlayerTwoActivated () {
		return PlayerPrefs.GetString("GameMode") == "2p";
	}

	public void PlayerTwoSwitch (bool playerTwoActivated) {
		if (playerTwoActivated) {
			PlayerPrefs.SetString("GameMode", "2p");
		} else {
			PlayerPrefs.SetString("GameMode", "1p");
		}
	}
}
