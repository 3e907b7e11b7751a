using UnityEngine;

public class AndroidBackButtonToPlayerSelect : MonoBehaviour {

	// To access to go back to Main menu
	private MainMenu MainMenuScript;
	
	// On Android Devices we want to go back to the menu with the help of the back button
	
	void Start () {
		// Looked up once at Start. If no MainMenu exists then, the back key does nothing.
		MainMenuScript = FindObjectOfType(typeof(MainMenu)) as MainMenu;
	}
	
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Go to PlayerSelect (PlayersMenu) but only if they reference is set in the MainMenu object
			if(MainMenuScript)
			{
				MainMenuScript.PlayersMenuOpen();
			}
		}
	}
}
