/*
 * Names the AudioSources on its object by their order and plays them on request. The electricity
 * sound loops and is started only when it is not already playing. SetSoundFXVolume gives every
 * source the same volume.
 */
using UnityEngine;

// Sits below each weapon wielder; its AudioSources come in this order:
// start swinging, change direction, happy yell, shock, weapon on ground, on hero, on skeleton,
// on weapon, on wood, looping electricity.
public class WeaponAudioController : MonoBehaviour {

	AudioSource[] AudioSources;
	AudioSource StartSwingingSound;
	AudioSource ChangeDirectionSound;
	AudioSource HappyYellSound;
	AudioSource ShockSound;
	AudioSource WeaponOnGroundSound;
	AudioSource WeaponOnHeroSound;
	AudioSource WeaponOnSkeletonSound;
	AudioSource WeaponOnWeaponSound;
	AudioSource WeaponOnWoodSound;
	AudioSource LoopingElectricitySound;

	void Awake () {
		// The names follow the component order; with fewer than ten sources, Awake throws at the
		// first missing index.
		AudioSources				= GetComponents<AudioSource>();
		StartSwingingSound			= AudioSources[0];
		ChangeDirectionSound		= AudioSources[1];
		HappyYellSound				= AudioSources[2];
		ShockSound					= AudioSources[3];
		WeaponOnGroundSound			= AudioSources[4];
		WeaponOnHeroSound			= AudioSources[5];
		WeaponOnSkeletonSound		= AudioSources[6];
		WeaponOnWeaponSound			= AudioSources[7];
		WeaponOnWoodSound			= AudioSources[8];
		LoopingElectricitySound		= AudioSources[9];
		// Set here so the electricity keeps sounding until StopLoopingElectricitySound, whatever
		// the scene setting is.
		LoopingElectricitySound.loop = true;
	}

	public void PlayStartSwinging () { StartSwingingSound.Play(); }
	public void PlayChangeDirection () { ChangeDirectionSound.Play(); }
	public void PlayHappyYellSound () { HappyYellSound.Play(); }
	public void PlayShockSound () { ShockSound.Play(); }
	public void PlayWeaponOnGroundSound () { WeaponOnGroundSound.Play(); }
	public void PlayWeaponOnHeroSound () { WeaponOnHeroSound.Play(); }
	public void PlayWeaponOnWeaponSound () { WeaponOnWeaponSound.Play(); }
	public void PlayWeaponOnWoodSound () { WeaponOnWoodSound.Play(); }

	// bigger skeletons sound lower
	public void PlayWeaponOnSkeletonSound (float skeletonScale) {
		// The pitch is the inverse of the scale: scale 2 gives pitch 0.5, and scale 0.5 gives 2.
		WeaponOnSkeletonSound.pitch = 1f / skeletonScale;
		WeaponOnSkeletonSound.Play();
	}

	public void StartLoopingElectricitySound () {
		// The check keeps a running loop from restarting when this is called again.
		if (!LoopingElectricitySound.isPlaying) {
			LoopingElectricitySound.Play();
		}
	}

	public void StopLoopingElectricitySound () { LoopingElectricitySound.Stop(); }

	public void SetSoundFXVolume (float volume) {
		// Covers every source found in Awake, the loop included.
		foreach (AudioSource source in AudioSources) {
			source.volume = volume;
		}
	}
}
