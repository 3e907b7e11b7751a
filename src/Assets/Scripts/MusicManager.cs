/*
 * Switches the persistent music player to this scene's clip and restarts it. If the player already
 * holds the same clip it keeps playing, so music carries on across scenes that share a track.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	
	public AudioClip LevelMusic;
	
	void Start() {
		if (MusicPlayer.Instance.audio.clip != LevelMusic)
		{
			MusicPlayer.Instance.audio.clip = LevelMusic;
			MusicPlayer.Instance.audio.Play();
		}
	}
}
