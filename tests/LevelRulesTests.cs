/*
 * Checks the level rules held in LevelArraysInfo. It covers how saved per-level scores become
 * stars, when a new score replaces the saved one, and how LastLevelUnlocked decides which weapons
 * are open and at what upgrade.
 */
using UnityEngine;
using Xunit;

public class LevelRulesTests
{
	[Fact]
	public void StarsFollowTheLimitsAndOnlyAHigherScoreIsSaved()
	{
		Play.Level(0, "StarsEarnedInLevels=700,1600,2600,0", "LastLevelUnlocked=4");
		Play.Frames(1);
		LevelArraysInfo info = LevelArraysInfo.LAI;

		// The saved scores 700, 1600, 2600 and 0 read back as 1, 2, 3 and 0 stars.
		Assert.Equal(1, info.GetStarsRevealedByLevelIndex(0));
		Assert.Equal(2, info.GetStarsRevealedByLevelIndex(1));
		Assert.Equal(3, info.GetStarsRevealedByLevelIndex(2));
		Assert.Equal(0, info.GetStarsRevealedByLevelIndex(3));
		Assert.Equal(700, info.GetCurrentLevelHighScoreAtStart());

		// A score under the saved 700 leaves the list as it was. A score of 1200 replaces it, and
		// TotalXP then reads 5400, the sum 1200+1600+2600+0.
		info.SetCurrentLevelScore(600);
		Assert.Equal("700,1600,2600,0", PlayerPrefs.GetString("StarsEarnedInLevels"));
		info.SetCurrentLevelScore(1200);
		Assert.Equal("1200,1600,2600,0", PlayerPrefs.GetString("StarsEarnedInLevels"));
		Assert.Equal(5400, PlayerPrefs.GetInt("TotalXP"));
		Play.NoErrors();
	}

	[Fact]
	public void WeaponsUnlockAndUpgradeWithTheLastLevelUnlocked()
	{
		Play.Level(0, "LastLevelUnlocked=26");
		LevelArraysInfo info = LevelArraysInfo.LAI;

		Assert.True(info.GetWeaponsUnlockedByWeaponIndex(3));
		Assert.Equal(2, info.GetWeaponUpgradeLevelByName("BroadSword"));
		Assert.Equal(2, info.GetWeaponUpgradeLevelByName("Scimitar"));
		Assert.Equal(1, info.GetWeaponUpgradeLevelByName("Axe"));
		Assert.Equal("BroadSword", info.GetNameOfWeaponWithLatestUpgrade());

		// The pref changes without a reload, so the lookups that follow read LastLevelUnlocked
		// again: at 6, weapon index 2 is locked.
		PlayerPrefs.SetInt("LastLevelUnlocked", 6);
		Assert.False(info.GetWeaponsUnlockedByWeaponIndex(2));
		info.CheckForNewWeaponMessageActivation(7);
		Assert.True(PlayerPrefsX.GetBool("NewWeaponMessageVisible"));
	}
}
