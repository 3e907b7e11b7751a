using UnityEngine;

// place on an object that has sound affect AudioSource(s) that shold not be played if the setting is off
public class MuteIfSoundFXOff : MonoBehaviour {
	
	void Start () {
		// Sources stay audible if the setting has never been saved. Only AudioSources on this
		// object are affected.
		if (PlayerPrefs.HasKey("SoundFXOn") && !PlayerPrefsX.GetBool("SoundFXOn")) {
			AudioSource[] sources = transform.GetComponents<AudioSource>();
			foreach (AudioSource source in sources) {
				source.volume = 0;
			}
		}
	}
}
