/*
 * Plays level 0 and a duel scene through the Play helpers and checks the combat rules by their
 * effects. It covers a hit's damage, push, camera zoom and one frame with time stopped, and the
 * time after a hit when further hits do nothing. It also covers the cap on a hit's speed, an
 * officer's extra HP, hits on head, boot and weapon, combos, kill scoring with its countdown and
 * double kill, and what a fall costs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 4: combat, and the rules it rests on.
public class CombatTests
{
	[Fact]
	public void AHeroWeaponHitsASkeletonWithDamageFromSpeedPushAndShake()
	{
		Play.Level(0);
		Play.StartMission("Axe");
		Enemy skeleton = Play.LaunchEnemy(new Vector3(2f, 1f, 0f));
		WieldedWeapon axe = Play.Weapon(Play.Hero);
		float zoom = Camera.main.GetComponent<tk2dCamera>().ZoomFactor;

		Play.Strike(axe, skeleton.gameObject, 3f);
		Assert.True(skeleton.GetTakingDamage());
		// The expected colour holds channel values of 255 rather than 0 to 1, so the sprite must
		// carry exactly those raw numbers.
		Assert.Equal(new Color(255, 0, 0, 255), skeleton.GetComponent<tk2dSprite>().color);
		Assert.True(skeleton.rigidbody2D.velocity.x > 0f);
		Assert.True(Camera.main.GetComponent<tk2dCamera>().ZoomFactor > zoom);
		// Time stands still right after the hit and runs again once a single frame has passed.
		Assert.Equal(0f, Time.timeScale);
		Play.Frames(1);
		Assert.Equal(1f, Time.timeScale);

		// a slow hit (50 at least) and the invincibility time: the second hit does nothing
		Play.Strike(axe, skeleton.gameObject, 3f);
		Assert.False(skeleton.GetIsDead());
		Play.Frames(20);
		Assert.False(skeleton.GetTakingDamage());

		// 250 is the most a hit's speed counts: 200 HP go in two such hits of the Axe
		Play.Strike(axe, skeleton.gameObject, 100f);
		Assert.False(skeleton.GetIsDead());
		Play.Frames(20);
		Play.Strike(axe, skeleton.gameObject, 100f);
		Assert.True(skeleton.GetIsDead());

		// an officer (it has officer sprites) has 1.8 times the HP: it stands the two hits
		Play.Level(0);
		foreach (Enemy enemy in Play.Find("EnemiesParent").GetComponentsInChildren<Enemy>())
			enemy.OfficerSprites = new[] { Scenes.Obj("OfficerHelmet", enemy.gameObject).AddComponent<tk2dSprite>() };
		Play.StartMission("Axe");
		Enemy officer = Play.LaunchEnemy(new Vector3(2f, 1f, 0f));
		axe = Play.Weapon(Play.Hero);
		// Twenty frames between hits let the invincibility time pass. The officer has 1.8 × 200 =
		// 360 HP, surviving two capped hits and falling to the third, so a capped Axe hit does at
		// least 120 and less than 180.
		for (int hit = 0; hit < 2; hit++)
		{
			Play.Strike(axe, officer.gameObject, 100f);
			Play.Frames(20);
		}
		Assert.False(officer.GetIsDead());
		Play.Strike(axe, officer.gameObject, 100f);
		Assert.True(officer.GetIsDead());
		Play.NoErrors();
	}

	[Fact]
	public void HitsOnHeadAndBootHurtTheSkeletonAndWeaponsCrossWithoutHarm()
	{
		Play.Level(0);
		Play.StartMission("Axe");
		Enemy skeleton = Play.LaunchEnemy(new Vector3(2f, 1f, 0f));
		WieldedWeapon axe = Play.Weapon(Play.Hero);

		// Two strikes at the default speed, one on the Head child and one on the LeftBoot child,
		// are enough to kill, so damage from either part reaches the Enemy.
		Play.Strike(axe, skeleton.transform.FindChild("Head").gameObject);
		Assert.True(skeleton.GetTakingDamage());
		Play.Frames(20);
		Play.Strike(axe, skeleton.transform.FindChild("LeftBoot").gameObject);
		Assert.True(skeleton.GetIsDead());

		Enemy other = Play.LaunchEnemy(new Vector3(4f, 1f, 0f));
		Play.Frames(1);
		// Striking the other enemy's wielded weapon neither hurts it nor leaves its weapon
		// swinging.
		Play.Strike(axe, other.GetWeaponWieldedByEnemyScript().gameObject);
		Assert.False(other.GetTakingDamage());
		Assert.False(other.GetWeaponWieldedByEnemyScript().GetIsSwinging());
		Play.NoErrors();
	}

	[Fact]
	public void ThreeQuickHitsMakeACombo()
	{
		Play.Level(0);
		Play.StartMission("Scimitar");
		WieldedWeapon scimitar = Play.Weapon(Play.Hero);
		Enemy[] skeletons = { Play.LaunchEnemy(new Vector3(1f, 1f, 0f)), Play.LaunchEnemy(new Vector3(2f, 1f, 0f)), Play.LaunchEnemy(new Vector3(3f, 1f, 0f)) };

		Play.Strike(scimitar, skeletons[0].gameObject, 1f);
		// Five frames between hits is quick enough for them to count towards the combo.
		Play.Frames(5);
		Play.Strike(scimitar, skeletons[1].gameObject, 1f);
		Play.Frames(5);
		Assert.DoesNotContain("COMBO!", Play.Show());
		Play.Strike(scimitar, skeletons[2].gameObject, 1f);
		Assert.Contains("COMBO! +100", Play.Show());
		// A score of exactly 100 means the three speed-1 hits scored nothing themselves and all of
		// it is the combo bonus.
		Assert.Equal(100, ScoreUI.SUI.GetScoreDuringLevel());

		// too slow: the count starts again
		Play.Frames(20);
		Play.Strike(scimitar, skeletons[0].gameObject, 1f);
		Play.Frames(5);
		Play.Strike(scimitar, skeletons[1].gameObject, 1f);
		Assert.Equal(100, ScoreUI.SUI.GetScoreDuringLevel());
		Play.NoErrors();
	}

	[Fact]
	public void KillsScoreCountDownAndTwoWithinASecondAreADoubleKill()
	{
		Play.Level(0);
		Play.StartMission("Axe");
		WieldedWeapon axe = Play.Weapon(Play.Hero);
		Enemy first = Play.LaunchEnemy(new Vector3(1f, 1f, 0f)), second = Play.LaunchEnemy(new Vector3(5f, 1f, 0f));
		// hits of 100 damage: two kill (200 HP), none is a critical one (over 120)
		Play.Strike(axe, first.gameObject, 13.5f);
		// After these two hits each skeleton has 100 of its 200 HP left, ready to die to one more.
		Play.Strike(axe, second.gameObject, 13.5f);
		Play.Frames(20);
		int before = ScoreUI.SUI.GetScoreDuringLevel();
		Play.Strike(axe, first.gameObject, 13.5f);
		Assert.Contains("DeathMatchCounter: 5", Play.Show());
		Assert.Equal(before + 100, ScoreUI.SUI.GetScoreDuringLevel());
		Play.Frames(5);
		// Five frames after the first kill the second one adds its own 100 and a double-kill bonus
		// of 100: before + 100 + 100 + 100 = before + 300. The counter drops from 5 to 4.
		Play.Strike(axe, second.gameObject, 13.5f);
		Assert.Contains("DOUBLE KILL! +100", Play.Show());
		Assert.Contains("DeathMatchCounter: 4", Play.Show());
		Assert.Equal(before + 300, ScoreUI.SUI.GetScoreDuringLevel());

		// the dead go back to their launcher after their dead time, whole again
		Play.Frames(5 * 30 + 5);
		Assert.Equal(new Vector3(1000f, 1000f, 0f), first.transform.position);
		Assert.False(first.GetIsDead());
		Play.NoErrors();
	}

	[Fact]
	public void AFallCostsHealthAndReturnsTheKnightButEndsADuelRound()
	{
		Play.Level(0);
		Play.StartMission();
		Hero hero = Play.Hero.GetComponent<Hero>();
		Vector3 start = hero.transform.position;
		hero.transform.position = new Vector3(0f, -11f, 0f);
		Play.Frames(1);
		Assert.Equal(start, hero.transform.position);
		Assert.False(hero.GetIsInFullHealth());
		// A fall costs 150 of the hero's 1100 HP, so the HP bar's x scale is 1 − 150/1100 ≈ 0.864.
		Assert.Equal(1f - 150f / 1100f, hero.HPBar.transform.localScale.x, 3);

		Play.Scene("Game", "GameMode=vs", "PointsNeededToWin=3", "TutorialSeenOnce=1", "Vs1p=1");
		Play.StartMission();
		Play.Hero.transform.position = new Vector3(0f, -11f, 0f);
		Play.Frames(1);
		// In a duel the same fall kills the knight instead, and the other player gains a star
		// (VSScoreP2 goes from 0 to 1).
		Assert.True(Play.Hero.GetComponent<Hero>().GetIsDead());
		Assert.Equal(1, PlayerPrefs.GetInt("VSScoreP2"));
		Play.NoErrors();
	}
}
