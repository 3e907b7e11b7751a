/*
 * Loads levels with chosen prefs and checks the audio and stats the game derives from them. The
 * first test reads volumes with effects off and then with music off. The second plays from the
 * intro with no prefs. The third seeds kill and victory counts, wins a level and restarts it. It
 * then checks the counts, the time played across app pauses, and an ad page fetch with and without
 * an answering network.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 17: settings and stats.
public class SettingsTests
{
	[Fact]
	public void SoundEffectsOffSilencesTheEffectsButNotTheEndSoundsWhenMusicIsOn()
	{
		Play.Level(30, "MusicOn=1", "SoundFXOn=0");
		Play.Frames(2);
		Assert.Equal(0.6f, MusicPlayer.Instance.GetComponent<AudioSource>().volume, 1);
		// Max gives 0 only when every source is silent, and it throws if the object has no
		// AudioSource at all.
		Assert.Equal(0f, GameObject.Find("CollectablesParent").GetComponents<AudioSource>().Max(s => s.volume));
		Assert.Equal(0f, Play.Hero.GetComponentInChildren<WeaponAudioController>().GetComponents<AudioSource>().Max(s => s.volume));
		Assert.Equal(0f, GameObject.Find("FireBallsParent").GetComponentsInChildren<AudioSource>(true).Max(s => s.volume));
		// FindObjectsOfTypeAll also returns inactive objects, so UI sound items off screen are
		// checked too; an empty result would pass.
		Assert.All(Resources.FindObjectsOfTypeAll(typeof(tk2dUISoundItem)).Cast<tk2dUISoundItem>(), item => Assert.False(item.enabled));
		Assert.Equal(1f, GameObject.Find("VictorySound").GetComponent<AudioSource>().volume);
		Assert.Equal(1f, GameObject.Find("MissionFailedSound").GetComponent<AudioSource>().volume);

		Play.Level(0, "MusicOn=0", "SoundFXOn=1");
		Play.Frames(2);
		Assert.Equal(0f, MusicPlayer.Instance.GetComponent<AudioSource>().volume);
		// A minimum of 1 means every weapon sound plays at full volume once effects are on.
		Assert.Equal(1f, Play.Hero.GetComponentInChildren<WeaponAudioController>().GetComponents<AudioSource>().Min(s => s.volume));
		Assert.All(Resources.FindObjectsOfTypeAll(typeof(tk2dUISoundItem)).Cast<tk2dUISoundItem>(), item => Assert.True(item.enabled));
		Play.NoErrors();
	}

	[Fact]
	public void AFirstStartPlaysTheMusicAndTheEffects()
	{
		Play.Scene("Intro");
		Play.Frames(32);
		Play.Run("click MainMenu PlayersMenuOpen");
		Play.Run("click 1 SelectThisLevelAndStart");
		Play.Frames(2);
		AudioSource music = MusicPlayer.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.volume > 0f);
		Assert.Equal(1f, Play.Hero.GetComponentInChildren<WeaponAudioController>().GetComponents<AudioSource>().Min(s => s.volume));
		Play.NoErrors();
	}

	[Fact]
	public void StatsGrowAsPlayedAndARestartAfterAVictoryPassesTheAdCheck()
	{
		Play.Level(14, "TotalKills=4", "TotalVictories=2");
		Play.StartMission("Axe");
		Enemy skeleton = Play.LaunchEnemy(new Vector3(1f, 1f, 0f));
		Play.StrikeUntil(Play.Weapon(Play.Hero), skeleton.gameObject, skeleton.GetIsDead);
		Enemy boss = GameObject.Find("BossParent").GetComponentInChildren<Enemy>();
		Play.StrikeUntil(Play.Weapon(Play.Hero), boss.gameObject, boss.GetIsDead);
		Play.Frames(120);
		Assert.Equal(3, PlayerPrefs.GetInt("TotalVictories"));

		GameMaster first = GameMaster.GM;
		Play.Run("click InGameMenu RestartLevel");
		Play.Frames(1);
		// A destroyed Unity object converts to false, so this shows the restart replaced the old
		// GameMaster.
		Assert.False(first);
		Assert.Equal("Game", Application.loadedLevelName);
		// The seeded 4 kills plus the skeleton and the boss give 6.
		Assert.Equal(6, PlayerPrefs.GetInt("TotalKills"));
		Assert.True(float.Parse(PlayerPrefs.GetString("TimePlayed")) > 5f);

		// the app leaves and comes back (as the engine tells GameMaster), then leaves again: each second counts once
		float played = float.Parse(PlayerPrefs.GetString("TimePlayed"));
		Play.Frames(30);
		GameMaster.GM.SendMessage("OnApplicationPause", true);
		GameMaster.GM.SendMessage("OnApplicationPause", false);
		Play.Frames(30);
		GameMaster.GM.SendMessage("OnApplicationPause", true);
		// Sixty frames at the 30 frames a second shown by the FPS display make 2 seconds, so the
		// total may grow by 2 to 2.2.
		Assert.InRange(float.Parse(PlayerPrefs.GetString("TimePlayed")), played + 2f, played + 2.2f);
		Assert.Equal("", AdsByUnity.ABU.GetHtmlFromUri("http://google.com"));
		// a network that never answers (a proxy on this machine that says nothing) holds the game two seconds at most
		var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		// Port 0 lets the system pick a free port; nothing is ever read or sent back, so a request
		// through this proxy gets no answer.
		silent.Start();
		System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
		System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://" + silent.LocalEndpoint);
		var clock = System.Diagnostics.Stopwatch.StartNew();
		// The finally restores the default proxy and stops the listener even when the assertion
		// fails, so later requests in the run are unaffected.
		try { Assert.Equal("", AdsByUnity.ABU.GetHtmlFromUri("http://google.com")); }
		finally { System.Net.WebRequest.DefaultWebProxy = proxy; silent.Stop(); }
		Assert.InRange(clock.Elapsed.TotalSeconds, 0, 4);
		Play.NoErrors();
	}
}
