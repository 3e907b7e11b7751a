/*
 * Drives two-knight games through the Play helper. StartDuel loads the Game scene with duel prefs.
 * Ready clears the tutorial and readies each chooser present, and PurpleWinsARound has player 2's
 * weapon strike player 1 until dead. The duel tests cover scoring with stars, the restart that
 * clears scores, a head-shot win and a lone duelist. The co-op tests cover choosing in turn, the
 * shared camera, failure only when both knights are down, and a win with one knight down.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 13 and 14: the two-knight duel and co-op.
public class VersusTests
{
	static Hero Knight(string tag) { return GameObject.FindWithTag(tag).GetComponent<Hero>(); }

	/// <summary>
	/// A test's own prefs come after these defaults in the array, so a repeated key such as
	/// PointsNeededToWin appears twice.
	/// </summary>
	static void StartDuel(params string[] prefs)
	{
		Play.Scene("Game", new[] { "GameMode=vs", "PointsNeededToWin=3", "TutorialSeenOnce=1", "LastLevelUnlocked=10" }.Concat(prefs).ToArray());
		Play.Frames(1);
	}

	static void Ready()
	{
		// The guards let Ready serve rounds after the first, when the tutorial is gone, and setups
		// with no second chooser.
		if (GameObject.Find("InGameTutorial") != null) Play.Run("click InGameTutorial InactivateTutorial");
		Play.Run("click ChooseWeaponP1 PlayerOneReady");
		if (GameObject.Find("ChooseWeaponP2") != null) Play.Run("click ChooseWeaponP2 PlayerTwoReady");
		Play.Frames(95);
	}

	// Player 2 strikes player 1 down: the round goes to purple.
	static void PurpleWinsARound()
	{
		Ready();
		Hero green = Knight("Player");
		Play.StrikeUntil(Knight("Player2").GetWeaponWieldedByHeroScript(), green.gameObject, green.GetIsDead);
	}

	[Fact]
	public void ADuelIsWonRoundByRoundWithStarsAndRestartClearsTheScores()
	{
		StartDuel();
		Assert.Contains("InGameTutorial: TWO KNIGHTS DUEL:", Play.Show());
		int arena = PlayerPrefs.GetInt("CurrentLevel");
		Assert.Contains(arena, LevelArraysInfo.LAI.GetVSLevelOptions());
		Assert.Equal("Level" + arena, GameObject.Find("LevelSpecificObjects").GetComponentsInChildren<LevelSetup>().Single().name);
		// each load draws an arena: the last of the options comes up too
		int last = LevelArraysInfo.LAI.GetVSLevelOptions().Last();
		// Each load draws an arena again; up to 60 reloads are tried, and the next assert fails if
		// the last option never comes up.
		for (int load = 0; load < 60 && PlayerPrefs.GetInt("CurrentLevel") != last; load++) Engine.LoadScene("Game");
		Assert.Equal(last, PlayerPrefs.GetInt("CurrentLevel"));
		Play.Frames(1);
		string weapon = Knight("Player").GetWeaponWieldedByHeroScript().name;
		// Both knights hold the same weapon, and the choice buttons checked below are absent.
		Assert.Equal(weapon, Knight("Player2").GetWeaponWieldedByHeroScript().name);
		Play.Run("click InGameTutorial InactivateTutorial");
		Assert.Null(GameObject.Find("ScimitarButton"));
		Assert.Null(GameObject.Find("NextWeaponButton"));

		PurpleWinsARound();
		Assert.Equal(1, PlayerPrefs.GetInt("VSScoreP2"));
		// The first purple star lights after one round and is still lit after the 60-frame pause,
		// when green is alive again and the tutorial is gone.
		Assert.True(GameObject.Find("VSStarsP2").transform.FindChild("StarWhole1").FindChild("StarActive1").gameObject.activeSelf);
		Assert.Contains("PurpleWinsRound: PURPLE WINS THE ROUND!", Play.Show());
		Play.Frames(60);
		Assert.False(Knight("Player").GetIsDead());
		Assert.Null(GameObject.Find("InGameTutorial"));
		Assert.True(GameObject.Find("VSStarsP2").transform.FindChild("StarWhole1").FindChild("StarActive1").gameObject.activeSelf);

		PurpleWinsARound();
		Play.Frames(60);
		// After two purple rounds with green still on zero points, this flag is saved.
		Assert.True(PlayerPrefsX.GetBool("VSPlayerOneAlmostLostWithZeroPoints"));
		PurpleWinsARound();
		Assert.Equal(3, PlayerPrefs.GetInt("VSScoreP2"));
		Play.Frames(120);
		Assert.Contains("VSPurpleWinsScreen: PURPLE WINS!", Play.Show());
		Assert.Equal("Game", Application.loadedLevelName);

		Play.Run("click InGameMenu RestartLevel");
		Play.Frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("VSScoreP1"));
		Assert.Equal(0, PlayerPrefs.GetInt("VSScoreP2"));
		Play.NoErrors();
	}

	[Fact]
	public void GreenWinsWithAHeadShotWhenOneHeadShotKills()
	{
		// Green starts on 2 points, so one head shot brings it to the 3 needed.
		StartDuel("OneHeadShotKillsOn=1", "VSScoreP1=2");
		Ready();
		Hero purple = Knight("Player2");
		// crossed weapons: the strike turns the other weapon against the striker's turn; a weapon that does not turn pushes one way
		WieldedWeapon greenWeapon = Knight("Player").GetWeaponWieldedByHeroScript(), purpleWeapon = purple.GetWeaponWieldedByHeroScript();
		greenWeapon.rigidbody2D.angularVelocity = -300f;
		purpleWeapon.rigidbody2D.angularVelocity = 0f;
		// Green turns at -300 and purple is still; after the strike purple's turn is positive,
		// opposite to green's, and green's stays a number.
		Play.Strike(greenWeapon, purpleWeapon.gameObject, 1f);
		Assert.True(purpleWeapon.rigidbody2D.angularVelocity > 0f);
		Assert.False(float.IsNaN(greenWeapon.rigidbody2D.angularVelocity));
		Play.Strike(Knight("Player").GetWeaponWieldedByHeroScript(), purple.transform.FindChild("Head").gameObject, 1f);
		Assert.True(purple.GetIsDead());
		Assert.Equal(3, PlayerPrefs.GetInt("VSScoreP1"));
		Play.Frames(120);
		Assert.Contains("VSGreenWinsScreen: GREEN WINS!", Play.Show());
		Play.NoErrors();
	}

	[Fact]
	public void ADrawEndsNothingAndTheLoneDuelistsSecondKnightIsReadyByItself()
	{
		// Green starts on 1 point with PointsNeededToWin=1 listed after the default 3; Vs1p=1
		// leaves player 2 ready before any click, as the next line checks.
		StartDuel("PointsNeededToWin=1", "VSScoreP1=1", "Vs1p=1");
		Assert.True(GameMaster.GM.GetP2Ready());
		Ready();
		Assert.True(GameMaster.GM.GetGameStarted());
		Assert.Null(GameObject.Find("P2LeftButton") ?? GameObject.Find("P2RightButton") ?? GameObject.Find("P2Button"));
		Hero green = Knight("Player");
		Play.StrikeUntil(Knight("Player2").GetWeaponWieldedByHeroScript(), green.gameObject, green.GetIsDead);
		Play.Frames(120);
		Assert.False(GameMaster.GM.GetMissionEnded());
		Assert.DoesNotContain("WINS!", Play.Show());
		Play.NoErrors();
	}

	[Fact]
	public void CoopKnightsChooseInTurnShareTheCameraAndFailOnlyTogether()
	{
		Play.Level(0, "GameMode=2p");
		Play.Frames(1);
		Assert.Equal(0.5f, GameObject.Find("HeroHPBarFrame").transform.localScale.x);
		Play.Run("click InGameTutorial InactivateTutorial");
		Assert.Null(GameObject.Find("ChooseWeaponP2"));
		Play.Run("click ChooseWeaponP1 ChooseScimitarP1");
		// Player 2's chooser appears only after player 1 picks, and the game waits for both.
		Assert.True(GameObject.Find("ChooseWeaponP2").transform.FindChild("ScimitarButton").gameObject.activeSelf);
		Assert.False(GameMaster.GM.GetGameStarted());
		// Holding the right arrow before the start does not swing player 2's weapon.
		Play.Run("hold RightArrow");
		Assert.False(Knight("Player2").GetWeaponWieldedByHeroScript().GetIsSwinging());
		Play.Run("release RightArrow");
		Play.Run("click ChooseWeaponP2 ChooseAxeP2");
		Play.Frames(95);
		Assert.True(GameMaster.GM.GetGameStarted());

		Play.Frames(90);
		Vector3 camera = Camera.main.transform.position;
		// With both knights in play the camera is expected at x 0, y 2.5, with a zoom from 0.7 to
		// 1.
		Assert.Equal(0f, camera.x, 1);
		Assert.Equal(2.5f, camera.y, 1);
		float zoom = Camera.main.GetComponent<tk2dCamera>().ZoomFactor;
		Assert.InRange(zoom, 0.7f, 1f);

		Enemy skeleton = Play.LaunchEnemy(new Vector3(0f, 1f, 0f));
		Play.Frames(1);
		Hero green = Knight("Player"), purple = Knight("Player2");
		Play.StrikeUntil(skeleton.GetWeaponWieldedByEnemyScript(), green.gameObject, green.GetIsDead);
		Assert.Equal(0f, green.HPBar.transform.localScale.x);
		Play.Frames(120);
		// One knight down does not fail the mission; the second death does.
		Assert.False(GameMaster.GM.GetMissionFailed());
		Play.StrikeUntil(skeleton.GetWeaponWieldedByEnemyScript(), purple.gameObject, purple.GetIsDead);
		Assert.True(GameMaster.GM.GetMissionFailed());
		Play.Frames(120);
		Assert.Contains("DefeatScreen: DEFEAT!", Play.Show());
		Play.NoErrors();
	}

	[Fact]
	public void ACoopWinWithOneKnightDownStillCounts()
	{
		Play.Level(0, "GameMode=2p");
		Play.Frames(1);
		Play.Run("click InGameTutorial InactivateTutorial");
		Play.Run("click ChooseWeaponP1 ChooseScimitarP1");
		Play.Run("click ChooseWeaponP2 ChooseAxeP2");
		Play.Frames(95);
		Hero green = Knight("Player"), purple = Knight("Player2");
		// The launcher's automatic mode is switched off, and the test then launches each skeleton
		// itself.
		Play.Find("EnemiesParent").GetComponent<LevelObjectLauncher>().SetIsAutomatic(false);
		Enemy first = Play.LaunchEnemy(new Vector3(0f, 1f, 0f));
		Play.Frames(1);
		Play.StrikeUntil(first.GetWeaponWieldedByEnemyScript(), green.gameObject, green.GetIsDead);

		for (int i = 0; i < 6; i++)
		{
			// The skeleton that killed green is reused as the first of the six that purple must
			// defeat.
			Enemy skeleton = i == 0 ? first : Play.LaunchEnemy(new Vector3(i, 1f, 0f));
			Play.StrikeUntil(purple.GetWeaponWieldedByHeroScript(), skeleton.gameObject, skeleton.GetIsDead);
		}
		Play.Frames(120);
		Assert.False(GameMaster.GM.GetMissionFailed());
		Assert.Contains("VictoryScreen: VICTORY!", Play.Show());
		// The win still counts with green down, and winning level 0 leaves LastLevelUnlocked at 2.
		Assert.Equal(2, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Play.NoErrors();
	}
}
