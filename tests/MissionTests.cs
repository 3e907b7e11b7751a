/*
 * Plays missions to their end: defeating enemies, the hero or the pink knight killed, crushing
 * falling skulls, and slaying a boss. Each test checks the end screen 120 frames after the
 * deciding blow. Wins also check the unlock and the values saved to PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 5 to 9: winning and losing, and the four mission types.
public class MissionTests
{
	/// <summary>
	/// Counts the stars on the end screen, by name among active objects.
	/// </summary>
	static int StarsShown()
	{
		return new[] { "Star1", "Star2", "Star3" }.Count(star => GameObject.Find(star) != null);
	}

	[Fact]
	public void DefeatingTheMissionsEnemiesWinsAndSavesTheStars()
	{
		Play.Level(0);
		Play.StartMission("Axe");
		WieldedWeapon axe = Play.Weapon(Play.Hero);
		// Launches six skeletons at x = 0 to 5, and the first five die one at a time.
		Enemy[] skeletons = Enumerable.Range(0, 6).Select(i => Play.LaunchEnemy(new Vector3(i, 1f, 0f))).ToArray();
		for (int i = 0; i < 5; i++) Play.StrikeUntil(axe, skeletons[i].gameObject, skeletons[i].GetIsDead);
		// the last of the mission and one more (the first dead, launched again) fall at once: the mission ends once
		Play.Frames(150);
		Enemy[] last = { skeletons[5], Play.LaunchEnemy(new Vector3(7f, 1f, 0f)) };
		// Two rounds, 20 frames apart, each strike both at speed 100, so both die in the same
		// round.
		for (int hit = 0; hit < 2; hit++)
		{
			Play.Frames(20);
			foreach (Enemy skeleton in last) Play.Strike(axe, skeleton.gameObject, 100f);
		}
		Assert.True(last[0].GetIsDead() && last[1].GetIsDead());
		// Winning index 0 unlocks 2, just as winning index 14 unlocks 16 further down.
		Assert.Equal(2, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.True(PlayerPrefsX.GetBool("NewWeaponMessageVisible"));

		Play.Frames(120);
		Assert.True(GameMaster.GM.GetMissionEnded());
		Assert.Contains("VictoryScreen: VICTORY!", Play.Show());
		Assert.NotNull(GameObject.Find("NextLevelButtonVictory"));
		// After 150 more frames the score is at least 600, for six kills. It is saved first in
		// StarsEarnedInLevels and equals TotalXP, since every other entry is 0. TotalVictories is
		// 1 even though two skeletons died together.
		Play.Frames(150);
		int score = ScoreUI.SUI.GetScoreDuringLevel();
		Assert.True(score >= 600);
		Assert.StartsWith(score + ",0,", PlayerPrefs.GetString("StarsEarnedInLevels"));
		Assert.Equal(score, PlayerPrefs.GetInt("TotalXP"));
		Assert.Equal(LevelArraysInfo.LAI.GetStarsRevealedByLevelIndex(0), StarsShown());
		Assert.Contains("MissionEndScoreText: " + score, Play.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("TotalVictories"));
		Play.NoErrors();
	}

	[Fact]
	public void TheHeroKilledLosesTheMission()
	{
		Play.Level(0);
		Play.StartMission();
		Enemy skeleton = Play.LaunchEnemy(new Vector3(1f, 1f, 0f));
		Play.Frames(1);
		Hero hero = Play.Hero.GetComponent<Hero>();
		Play.StrikeUntil(skeleton.GetWeaponWieldedByEnemyScript(), Play.Hero, hero.GetIsDead);
		Assert.True(GameMaster.GM.GetMissionFailed());

		Play.Frames(120);
		Assert.Contains("DefeatScreen: DEFEAT!", Play.Show());
		Assert.NotNull(GameObject.Find("NextLevelButtonDisabledDefeat"));
		Assert.Null(GameObject.Find("NextLevelButtonDefeat"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalDeaths"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalDefeats"));
		// LastLevelUnlocked reads 0, the default after the prefs were deleted, so a loss unlocks
		// nothing.
		Assert.Equal(0, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Play.NoErrors();
	}

	[Fact]
	public void HeroWeaponsCrushTheFallingSkullsAndTheLastOneWins()
	{
		Play.Level(9);
		Play.StartMission("Axe");
		LevelObjectLauncher skulls = Play.Find("SkullsParent").GetComponent<LevelObjectLauncher>();
		skulls.SetIsAutomatic(false);
		// Index 9 is a skull mission with a counter of 7, and automatic launching is off so each
		// skull comes from the test.
		Assert.Contains("SkullCounter: 7", Play.Show());

		Enemy skeleton = Play.LaunchEnemy(new Vector3(-5f, 1f, 0f));
		Play.Frames(1);
		skulls.LaunchNextProjectile(new Vector3(0f, 2f, 0f), false);
		Play.Frames(1);
		GameObject skull = Play.Find("Skull");
		// A skeleton's weapon leaves the skull whole, so only the hero's weapon crushes it.
		Play.Strike(skeleton.GetWeaponWieldedByEnemyScript(), skull);
		Assert.True(skull.activeSelf);

		// Seven crushes bring the counter to 0 and add at least 7 × 300 points.
		for (int i = 0; i < 7; i++)
		{
			Play.Strike(Play.Weapon(Play.Hero), skull);
			Assert.False(skull.activeSelf);
			skulls.LaunchNextProjectile(new Vector3(0f, 2f, 0f), false);
			Play.Frames(6);
			skull = GameObject.Find("Skull");
		}
		Assert.Contains("SkullCounter: 0", Play.Show());
		Assert.True(ScoreUI.SUI.GetScoreDuringLevel() >= 7 * 300);
		Play.Frames(120);
		Assert.Contains("VictoryScreen: VICTORY!", Play.Show());
		Play.NoErrors();
	}

	[Fact]
	public void ThePinkKnightKilledFailsTheMission()
	{
		Play.Level(2);
		Play.StartMission();
		PinkKnight knight = GameObject.FindWithTag("PinkKnight").GetComponent<PinkKnight>();
		Assert.False(knight.rigidbody2D.isKinematic);
		Enemy skeleton = Play.LaunchEnemy(new Vector3(1f, 1f, 0f));
		Play.Frames(1);
		Play.StrikeUntil(skeleton.GetWeaponWieldedByEnemyScript(), knight.gameObject, GameMaster.GM.GetPinkKnightIsDead);
		Assert.True(GameMaster.GM.GetMissionFailed());
		Play.Frames(120);
		Assert.Contains("DefeatScreen: DEFEAT!", Play.Show());
		Play.NoErrors();
	}

	[Fact]
	public void TheBossOfTheMissionIsSlainWithItsNameInTheTexts()
	{
		Play.Level(14);
		Play.Frames(1);
		Assert.Contains("BossTutorialText: SLAY THE UNDEAD CHAMPION", Play.Show());
		// Passing true also searches inactive children, so the briefing is found even while
		// hidden.
		MissionBriefing briefing = GameObject.Find("UI").GetComponentsInChildren<MissionBriefing>(true)[0];
		Assert.Equal("LEVEL 15:\nSLAY THE UNDEAD CHAMPION", briefing.GetComponent<tk2dTextMesh>().text);
		// With 30, 2 and 4, the heading becomes LEVEL 30 and the boss line stays.
		briefing.SetNewMissionBriefing(30, 2, 4);
		Assert.Equal("LEVEL 30:\nSLAY THE UNDEAD CHAMPION", briefing.GetComponent<tk2dTextMesh>().text);
		Play.StartMission("Axe");

		Enemy[] bosses = GameObject.Find("BossParent").GetComponentsInChildren<Enemy>();
		// There is exactly one boss, wielding an Axe and holding a single weapon.
		Assert.Single(bosses);
		Enemy boss = bosses[0];
		Assert.Equal("Axe", boss.GetWeaponWieldedByEnemyScript().name);
		Assert.Single(boss.GetComponentsInChildren<WieldedWeapon>());

		Play.StrikeUntil(Play.Weapon(Play.Hero), boss.gameObject, boss.GetIsDead);
		Play.Frames(120);
		Assert.Contains("VictoryScreen: VICTORY!", Play.Show());
		Assert.Equal(16, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Play.NoErrors();
	}
}
