using UnityEngine;

public class IntroScene : MonoBehaviour {
	
	float SecondsToSpendOnIntro = 1f;
	// Use this for initialization
	void Start () {
		
		PlayerPrefs.SetString("MenuStartScreen", "Main");
		
		
		// Time.timeSinceLevelLoad is scaled time, so it would never pass the limit at time scale
		// zero.
		Time.timeScale = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeSinceLevelLoad > SecondsToSpendOnIntro) {
			Application.LoadLevel("MainMenu");
		}
	}
}
