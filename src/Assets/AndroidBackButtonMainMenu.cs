/*
 * Quits the app when Escape, the Android back button, is pressed.
 */
using UnityEngine;

public class AndroidBackButtonMainMenu : MonoBehaviour {

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
