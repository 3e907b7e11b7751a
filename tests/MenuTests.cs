/*
 * Walks through the in-game pause menu and how-to-play panel, leaving and restarting a level, and
 * both next-mission buttons. It also covers the main menu screens, level select, and the outro
 * after the last campaign level. Scene changes are checked through Application.loadedLevelName and
 * the values the game writes to PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 12, 15 and 16: the in-game menu, the main menu and level select, the campaign's ending.
public class MenuTests
{
	/// <summary>
	/// GameObject.Find finds only active objects, so this tells whether the object is shown.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// Kills every Enemy under BossParent with the Axe, then waits 120 frames for the end screen.
	/// </summary>
	static void WinTheMission()
	{
		Play.StartMission("Axe");
		foreach (Enemy boss in GameObject.Find("BossParent").GetComponentsInChildren<Enemy>())
			Play.StrikeUntil(Play.Weapon(Play.Hero), boss.gameObject, boss.GetIsDead);
		Play.Frames(120);
	}

	[Fact]
	public void PPausesIntoTheMenuAndAgainResumesWhileTheCounterWaits()
	{
		Play.Level(0, "MusicOn=1");
		Play.Frames(1);
		Play.Run("click InGameTutorial InactivateTutorial");
		Play.Run("click ChooseWeaponP1 ChooseScimitarP1");
		Play.Frames(10);
		// Ten frames after the choice, the 3-2-1 counter is still running.
		Assert.True(Shown("StartCounter"));

		Play.Run("key P");
		// P freezes time and opens the menu with its restart, main-menu and briefing items. It
		// also hides the counter and lowers the music to 0.6. Two hundred frames later the game
		// has still not started, so the count does not run behind the menu.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameMaster.GM.GetInGameMenuScript().GetInGameMenuActive());
		Assert.True(Shown("RestartButton") && Shown("ToMainButton") && Shown("MissionBriefing"));
		Assert.False(Shown("StartCounter"));
		Assert.Equal(0.6f, MusicPlayer.Instance.GetMusicVolume());
		Play.Frames(200);
		Assert.False(GameMaster.GM.GetGameStarted());

		// A second P undoes each of these, and the count then needs its full 95 frames.
		Play.Run("key P");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("RestartButton"));
		Assert.True(Shown("StartCounter"));
		Assert.Equal(1f, MusicPlayer.Instance.GetMusicVolume());
		Play.Frames(95);
		Assert.True(GameMaster.GM.GetGameStarted());

		Play.Run("click InGameMenu SwitchToHowToPLayMenu");
		Assert.True(Shown("HowToPlayMenu"));
		Assert.False(Shown("RestartButton"));
		Play.Run("click InGameMenu SwitchFromHowToPlayMenu");
		Assert.False(Shown("HowToPlayMenu"));
		Assert.True(Shown("RestartButton"));
		Play.NoErrors();
	}

	[Fact]
	public void EscapeOpensTheMenuThenLeavesForTheMainMenuSavingTheStats()
	{
		Play.Level(0);
		Play.StartMission();
		// Kept so the test can show this GameMaster is destroyed once the main menu loads.
		GameMaster first = GameMaster.GM;
		Play.Run("key Escape");
		Assert.True(GameMaster.GM.GetGameSupposedToBePaused());
		Assert.True(Shown("ToMainButton"));
		Play.Frames(60);
		// The second Escape, with the menu open, leaves for MainMenu. TimePlayed is stored as a
		// string of seconds, and the last weapon is Scimitar, StartMission's default.
		Play.Run("key Escape");
		Play.Frames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(float.Parse(PlayerPrefs.GetString("TimePlayed")) > 3f);
		Assert.Equal("Scimitar", PlayerPrefs.GetString("LastWeaponUsedByP1"));
		Assert.False(first);
		Play.NoErrors();
	}

	[Fact]
	public void RestartReloadsTheSameLevelAndTheNextMissionsMoveOn()
	{
		Play.Level(3);
		Play.StartMission();
		GameMaster first = GameMaster.GM;
		// Restart loads a new GameMaster at the same index 3, and its briefing reads LEVEL 4.
		Play.Run("click InGameMenu RestartLevel");
		Play.Frames(1);
		Assert.False(first);
		Assert.Equal(3, GameMaster.GM.GetCurrentLevelIndex());
		Assert.Contains("InGameTutorial: LEVEL 4:", Play.Show());

		// from the victory screen: the next index's level, mission and type
		Play.Run("click GameMaster StartNextMission");
		Play.Frames(1);
		// From index 3 this gives index 4: level 2, mission 2, type 1.
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevelIndex"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMission"));
		Assert.Equal(1, PlayerPrefs.GetInt("MissionType"));
		Assert.Equal(4, GameMaster.GM.GetCurrentLevelIndex());

		// the in-game menu's next mission: after mission 5 comes the next level's first
		Play.Level(39);
		// Index 39 is mission 5. The next is level 11, mission 1, and the one after is mission 2,
		// read from PlayerPrefs with no frame between.
		Assert.Equal(5, GameMaster.GM.GetCurrentMission());
		Play.Run("click InGameMenu StartNextMission");
		Play.Frames(1);
		Assert.Equal(11, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentMission"));
		Play.Run("click InGameMenu StartNextMission");
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMission"));
		Play.NoErrors();
	}

	[Fact]
	public void TheMainMenuOpensTheNamedScreenTogglesTwoPlayersAndGoesBack()
	{
		// MenuStartScreen=Players opens the players screen first. GameMode starts at 1p, and each
		// TwoPlayerSwitch flips it.
		Play.Scene("MainMenu", "MenuStartScreen=Players");
		Play.Frames(1);
		Assert.True(Shown("PlayersScreen"));
		Assert.False(Shown("MainScreen"));
		Assert.Equal("1p", PlayerPrefs.GetString("GameMode"));
		Assert.False(Shown("SecondPlayerEnabled"));

		Play.Run("click TwoPlayerButton TwoPlayerSwitch");
		Assert.Equal("2p", PlayerPrefs.GetString("GameMode"));
		Assert.True(Shown("SecondPlayerEnabled"));
		Play.Run("click TwoPlayerButton TwoPlayerSwitch");
		Assert.Equal("1p", PlayerPrefs.GetString("GameMode"));

		// Escape from the players screen returns to the main screen and stores Main as the start
		// screen.
		Play.Run("key Escape");
		Assert.True(Shown("MainScreen"));
		Assert.False(Shown("PlayersScreen"));
		Assert.Equal("Main", PlayerPrefs.GetString("MenuStartScreen"));
		// OptionsScreen is inactive, so it is reached through FindChild. Escape with it open sets
		// the quit request, which is cleared here by hand.
		GameObject.Find("MainMenu").transform.FindChild("OptionsScreen").gameObject.SetActive(true);
		Play.Run("key Escape");
		Assert.True(Application.quitRequested);
		Application.quitRequested = false;
		Assert.True(Shown("PlayersScreen"));
		Play.NoErrors();
	}

	[Fact]
	public void LevelSelectShowsTheUnlockedLevelsAndStartsOne()
	{
		// The 59 zeros after 1000 make a list of 60 entries with only the first level scored.
		Play.Scene("MainMenu", "LastLevelUnlocked=5", "TutorialSeenOnce=1", "StarsEarnedInLevels=1000," + string.Join(",", new int[59]));
		Play.Frames(1);
		Play.Run("click MainMenu PlayersMenuOpen");
		Transform levels = GameObject.Find("LevelSelect").transform;
		// Level nodes are numbered from 1 while CurrentLevelIndex starts at 0, so node 3 starts
		// index 2. With LastLevelUnlocked 5, node 5 shows its mission type and node 6 does not.
		Assert.True(levels.FindChild("3").FindChild("MissionTypeDefendPinkKnight").gameObject.activeSelf);
		Assert.True(levels.FindChild("5").FindChild("MissionTypeDefeatEnemies").gameObject.activeSelf);
		Assert.False(levels.FindChild("6").FindChild("MissionTypeDefeatEnemies").gameObject.activeSelf);
		// The first level's 1000 shows three stars, and the second, at 0, shows none.
		Assert.Equal(3, levels.FindChild("1").GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Star")));
		Assert.Empty(levels.FindChild("2").GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Star")));

		// Node 7 is beyond the last unlocked level, so clicking it stays in MainMenu.
		Play.Run("click 7 SelectThisLevelAndStart");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play.Run("click 3 SelectThisLevelAndStart");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelIndex"));
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentMission"));
		Assert.Equal(2, PlayerPrefs.GetInt("MissionType"));
		Play.Frames(1);
		Assert.Contains("InGameTutorial: LEVEL 3:", Play.Show());

		// leaving the level, the main menu opens the level select again
		Play.Run("key Escape");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(Shown("PlayersScreen"));
		Play.NoErrors();
	}

	[Fact]
	public void TheLastLevelWonLeadsToTheOutroAndBackToTheMainMenu()
	{
		// With index 59 and LastLevelUnlocked 60, the win shows the campaign ending button in
		// place of the restart, menu and next-level buttons.
		Play.Level(59, "LastLevelUnlocked=60");
		WinTheMission();
		Assert.True(Shown("CampaignEndingButton"));
		Assert.False(Shown("VictoryRestartButton") || Shown("VictoryMenuButton") || Shown("NextLevelButtonVictory"));

		Play.Run("click InGameMenu StartCampaignOutro");
		Assert.Equal("CampaignOutro", Application.loadedLevelName);
		// FirstText appears between 10 and 20 frames. SecondText follows within 150 more, the
		// MainMenuButton within another 90, and Credits 15 frames after that.
		Play.Frames(10);
		Assert.False(Shown("FirstText"));
		Play.Frames(10);
		Assert.True(Shown("FirstText"));
		Assert.False(Shown("SecondText"));
		Play.Frames(5 * 30);
		Assert.True(Shown("SecondText"));
		Play.Frames(3 * 30);
		Assert.True(Shown("MainMenuButton"));
		Assert.False(Shown("Credits"));
		Play.Frames(15);
		Assert.True(Shown("Credits"));

		// Leaving the outro records CampaignOutroAlreadySeen and opens the main screen.
		Play.Run("click CampaignOutro OpenMainMenu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(PlayerPrefsX.GetBool("CampaignOutroAlreadySeen"));
		Assert.True(Shown("MainScreen"));
		Play.NoErrors();
	}
}
