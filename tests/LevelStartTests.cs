/*
 * Drives a campaign level through Play's helpers, as a player would. The path runs from the
 * briefing and its dismissal through the weapon choice, with locked and new weapons, and the count
 * before play. It then covers the ways to swing the knight's weapon: keys, one button, touch and,
 * in co-op, the arrows. One test wakes a second copy of each manager singleton and checks that the
 * first stays registered. Each test loads a fresh scene with its own PlayerPrefs, and most end by
 * checking that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 3: a campaign level starts, a weapon is chosen, the knight swings.
public class LevelStartTests
{
	/// <summary>
	/// Looked up again on each use, so after a restart it reaches the knight of the reloaded scene.
	/// </summary>
	static Hero Hero { get { return GameObject.FindWithTag("Player").GetComponent<Hero>(); } }

	[Fact]
	public void ALevelStartsFromTheBriefingThroughTheWeaponChoiceAndTheCount()
	{
		// At LastLevelUnlocked 7 the Axe can be chosen while the TwinBlade still shows locked. The
		// NewWeaponMessageVisible pref makes the NEW! label appear.
		Play.Level(0, "LastLevelUnlocked=7", "NewWeaponMessageVisible=1");
		Play.Frames(1);
		string briefing = Play.Show();
		Assert.Contains("InGameTutorial: LEVEL 1:", briefing);
		Assert.Contains("MissionBriefingHighScore: HIGH SCORE: 0", briefing);
		Assert.NotNull(GameObject.Find("DMContent"));

		Play.Run("click InGameTutorial InactivateTutorial");
		Assert.NotNull(GameObject.Find("AxeButton"));
		Assert.Null(GameObject.Find("TwinBladeButton"));
		Assert.NotNull(GameObject.Find("TwinBladeButtonLocked"));
		Assert.Contains("NewWeaponLabel: NEW!", Play.Show());

		Play.Run("click ChooseWeaponP1 ChooseAxeP1");
		// Choosing a weapon frees the hero's body from kinematic mode and starts the floating
		// island.
		Assert.False(Hero.rigidbody2D.isKinematic);
		Assert.True(GameObject.Find("FloatingIsland").GetComponent<FloatObject>().enabled);
		Assert.Contains("StartCounter: 3", Play.Show());
		// The counter shows 3 at once and 2 after 35 frames. The game counts as started only after
		// 95 frames in all, the same wait Play.StartMission uses.
		Play.Frames(35);
		Assert.Contains("StartCounter: 2", Play.Show());
		Assert.False(GameMaster.GM.GetGameStarted());
		Play.Frames(60);
		Assert.True(GameMaster.GM.GetGameStarted());

		Play.Frames(9 * 30);
		foreach (string container in new[] { "Box", "Barrel", "Chest" })
			Assert.NotNull(GameObject.Find(container));
		Play.NoErrors();
	}

	[Fact]
	public void ASecondManagerWakingLeavesTheFirstInCharge()
	{
		Play.Level(0);
		Play.StartMission("Axe");
		// A local function, so each call reads the static references again. Comparing its two
		// results shows whether any reference was replaced.
		Component[] Registered() { return new Component[] { GameMaster.GM, LevelArraysInfo.LAI, Properties.PR, ScoreUI.SUI, StarFlow.SF,
			BonusMessageHandler.BMH, LauncherHandler.LH, AdsByUnity.ABU, Achievements.ACH }; }
		Component[] managers = Registered();
		// a second of each wakes beside the first: the first stays the one all scripts reach
		foreach (Component manager in managers) new GameObject("Copy").AddComponent(manager.GetType());
		Play.Frames(1);
		// Arrays are compared element by element, so every static still points at its first
		// instance.
		Assert.Equal(managers, Registered());
		// A Unity object converts to false once destroyed, so this shows the first managers were
		// also kept alive.
		Assert.All(managers, manager => Assert.True(manager));

		// Killing a skeleton afterwards still scores at least 100, so the kept managers go on
		// working.
		Enemy skeleton = Play.LaunchEnemy(new Vector3(1f, 1f, 0f));
		Play.StrikeUntil(Play.Weapon(Play.Hero), skeleton.gameObject, skeleton.GetIsDead);
		Assert.True(ScoreUI.SUI.GetScoreDuringLevel() >= 100);
	}

	[Fact]
	public void TheFirstPlayShowsHowToPlayBeforeTheBriefing()
	{
		// Play.Scene is used instead of Play.Level, so TutorialSeenOnce is never set and the game
		// treats this as the first play.
		Play.Scene("Game", "GameMode=1p", "CurrentLevelIndex=0", "CurrentLevel=1", "CurrentMission=1", "MissionType=1");
		Play.Frames(1);
		Assert.NotNull(GameObject.Find("FirstTimeHowToPlayMenu"));
		Assert.Null(GameObject.Find("InGameTutorial"));

		Play.Run("click InGameMenu FirstTimeTutorialInactivate");
		Assert.Null(GameObject.Find("FirstTimeHowToPlayMenu"));
		Assert.Contains("InGameTutorial: LEVEL 1:", Play.Show());
		// Dismissing the menu records TutorialSeenOnce.
		Assert.True(PlayerPrefsX.GetBool("TutorialSeenOnce"));
		Play.NoErrors();
	}

	[Fact]
	public void TheChosenWeaponIsWieldedWithItsUpgradeAndRememberedOnRestart()
	{
		Play.Level(0, "LastLevelUnlocked=26");
		Play.Frames(1);
		Play.Run("click InGameTutorial InactivateTutorial");
		// At LastLevelUnlocked 26, one step back from the weapon offered at the start gives
		// TwinBlade, and two steps forward give BroadSword.
		Play.Run("click ChooseWeaponP1 PreviousWeapon");
		Assert.Equal("TwinBlade", Hero.GetWeaponWieldedByHeroScript().name);
		Play.Run("click ChooseWeaponP1 NextWeapon");
		Play.Run("click ChooseWeaponP1 NextWeapon");
		Assert.Equal("BroadSword", Hero.GetWeaponWieldedByHeroScript().name);
		// Only one WieldedWeapon remains, so switching replaces the weapon rather than adding one.
		Assert.Single(Hero.GetComponentsInChildren<WieldedWeapon>());

		// BroadSword at upgrade level 2 (difficulty 1): 950 rotation force, the hero's damage multiplier
		WieldedWeapon sword = Hero.GetWeaponWieldedByHeroScript();
		Assert.Equal(950f, sword.GetRotationForce(), 1);
		Assert.Equal("broadsword+", sword.GetComponent<tk2dSprite>().spriteName);

		Play.Run("click ChooseWeaponP1 PlayerOneReady");
		// The restart comes after PlayerOneReady, and two frames later the reloaded hero wields
		// BroadSword again.
		GameMaster.GM.GetInGameMenuScript().RestartLevel();
		Play.Frames(2);
		Assert.Equal("BroadSword", Hero.GetWeaponWieldedByHeroScript().name);
		Play.NoErrors();
	}

	[Fact]
	public void KeysSwingTheWeaponTheAskedWayAndReleaseStopsIt()
	{
		Play.Level(0);
		Play.StartMission();
		WieldedWeapon weapon = Hero.GetWeaponWieldedByHeroScript();
		PlayerButton left = GameObject.Find("P1LeftButton").GetComponent<PlayerButton>();

		// Holding A turns the weapon with positive angular velocity and D with negative. Holding
		// also shows the left button's pressed effect and tilts it. Release ends the swing without
		// waiting a frame.
		Play.Run("hold A");
		Play.Frames(3);
		Assert.True(weapon.GetIsSwinging());
		Assert.True(weapon.rigidbody2D.angularVelocity > 0f);
		Assert.True(left.PressedFX.activeSelf);
		Assert.NotEqual(0f, left.transform.localRotation.z);
		Play.Run("release A");
		Assert.False(weapon.GetIsSwinging());
		Assert.False(left.PressedFX.activeSelf);

		Play.Run("hold D");
		Play.Frames(3);
		Assert.True(weapon.rigidbody2D.angularVelocity < 0f);
		Play.Run("release D");
		Play.NoErrors();
	}

	[Fact]
	public void OneButtonControlsSwingWithZAndTurnOnRelease()
	{
		// With UsingTwoButtonControls at 0, Z alone swings, and each release reverses the
		// direction multiplier, for example 1 becomes -1.
		Play.Level(0, "UsingTwoButtonControls=0");
		Play.StartMission();
		WieldedWeapon weapon = Hero.GetWeaponWieldedByHeroScript();
		int direction = weapon.GetAngVelDirectionMultiplier();

		Play.Run("hold Z");
		Assert.True(weapon.GetIsSwinging());
		Play.Run("release Z");
		Assert.False(weapon.GetIsSwinging());
		Assert.Equal(-direction, weapon.GetAngVelDirectionMultiplier());
		Play.NoErrors();
	}

	[Fact]
	public void OnAndroidATouchSwingsAndItsEndTurnsTheWeapon()
	{
		Play.Level(0, "UsingTwoButtonControls=0");
		Play.StartMission();
		// Play.Scene sets LinuxPlayer on each load, so Android is set once the level is running.
		Application.platform = RuntimePlatform.Android;
		WieldedWeapon weapon = Hero.GetWeaponWieldedByHeroScript();
		int direction = weapon.GetAngVelDirectionMultiplier();

		// Each touch phase is held for one frame. Began starts the swing, and Ended stops it and
		// reverses the direction as Z's release does.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(100f, 100f) } };
		Play.Frames(1);
		Assert.True(weapon.GetIsSwinging());
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(100f, 100f) } };
		Play.Frames(1);
		Assert.False(weapon.GetIsSwinging());
		Assert.Equal(-direction, weapon.GetAngVelDirectionMultiplier());
		Play.NoErrors();
	}

	[Fact]
	public void InCoopTheArrowsDriveTheSecondKnight()
	{
		// The 2p pref comes after the 1p that Play.Level puts first, so it is the value set last.
		Play.Level(0, "GameMode=2p");
		Play.Frames(1);
		Play.Run("click InGameTutorial InactivateTutorial");
		// Both players choose here, so the 95 frames that Play.StartMission would wait are waited
		// by hand.
		Play.Run("click ChooseWeaponP1 ChooseScimitarP1");
		Play.Run("click ChooseWeaponP2 ChooseAxeP2");
		Play.Frames(95);
		Hero hero2 = GameObject.FindWithTag("Player2").GetComponent<Hero>();
		Assert.Equal("Axe", hero2.GetWeaponWieldedByHeroScript().name);

		// The left arrow swings only the second knight's Axe, and the first knight's weapon stays
		// still.
		Play.Run("hold LeftArrow");
		Assert.True(hero2.GetWeaponWieldedByHeroScript().GetIsSwinging());
		Assert.False(Hero.GetWeaponWieldedByHeroScript().GetIsSwinging());
		Play.Run("release LeftArrow");
		Assert.False(hero2.GetWeaponWieldedByHeroScript().GetIsSwinging());
		Play.NoErrors();
	}
}
