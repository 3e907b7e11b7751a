/*
 * Cycles gem and heart pickup sounds through three AudioSources each, so quick pickups in a row
 * don't repeat one clip.
 */
using UnityEngine;

public class CollectablesSound : MonoBehaviour {
	
	AudioSource[] AudioSources;
	AudioSource GemSound1		= new AudioSource();
	AudioSource GemSound2		= new AudioSource();
	AudioSource GemSound3		= new AudioSource();
	AudioSource HeartSound1		= new AudioSource();
	AudioSource HeartSound2		= new AudioSource();
	AudioSource HeartSound3		= new AudioSource();

	/// <summary>
	/// Starting at 1 makes the first pickup play sound 2, then 3, then 1, and so on.
	/// </summary>
	int LastGemSoundNumber		= 1;
	int LastHeartSoundNumber	= 1;
	
	// Use this for initialization
	void Start () {
		// Needs at least six AudioSource components on this object. Their order decides the roles:
		// 0 to 2 are gems and 3 to 5 are hearts.
		AudioSources	= GetComponents<AudioSource>();
		GemSound1		= AudioSources[0];
		GemSound2		= AudioSources[1];
		GemSound3		= AudioSources[2];
		HeartSound1		= AudioSources[3];
		HeartSound2		= AudioSources[4];
		HeartSound3		= AudioSources[5];
	}
	
	public void PlayGemSound () {
		if (LastGemSoundNumber == 1) {
			GemSound2.Play();
			LastGemSoundNumber = 2;
		} else if (LastGemSoundNumber == 2) {
			GemSound3.Play();
			LastGemSoundNumber = 3;
		} else if (LastGemSoundNumber == 3) {
			GemSound1.Play();
			LastGemSoundNumber = 1;
		}	
	}
	
	public void PlayHeartSound () {
		if (LastHeartSoundNumber == 1) {
			HeartSound2.Play();
			LastHeartSoundNumber = 2;
		} else if (LastHeartSoundNumber == 2) {
			HeartSound3.Play();
			LastHeartSoundNumber = 3;
		} else if (LastHeartSoundNumber == 3) {
			HeartSound1.Play();
			LastHeartSoundNumber = 1;
		}	
	}
}
