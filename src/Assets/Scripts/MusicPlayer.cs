/*
 * Keeps one music AudioSource alive across scene loads: the first instance stores itself and
 * survives loads, and later copies destroy themselves in Awake. Start hands the source to
 * GameMaster, then mutes it or plays it at full volume according to the MusicOn preference. It
 * then asks GameMaster to lower the music for the menu. SetUpOnRestart repeats the registration
 * and volume choice without starting playback.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
	private static MusicPlayer instance = null;
    public static MusicPlayer Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
	
	void Start () {
		GameMaster.GM.SetMainMusic(GetComponent<AudioSource>());
		
		if (!PlayerPrefsX.GetBool("MusicOn")) {
			GetComponent<AudioSource>().volume = 0;
		} else {
			if (!GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Play();
			}
			GetComponent<AudioSource>().volume = 1;
		}
		
		GameMaster.GM.LowerMusicVolumeForMenu(true);
	}
	
	public void SetUpOnRestart () {
		GameMaster.GM.SetMainMusic(GetComponent<AudioSource>());
		
		if (!PlayerPrefsX.GetBool("MusicOn")) {
			GetComponent<AudioSource>().volume = 0;
		} else {
			GetComponent<AudioSource>().volume = 1;
		}
	}
	
	public void DestroyMusicPlayer () {
		Destroy(this.gameObject);
	}
	
	// used when the music volume is raised when returning to menu from level
	public void SetMusicVolume (float musicVolume) {
		GetComponent<AudioSource>().volume = musicVolume;
	}
	
	public float GetMusicVolume () {
		return GetComponent<AudioSource>().volume;
	}
}
