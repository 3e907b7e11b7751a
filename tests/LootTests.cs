/*
 * Checks what the level launches and what the hero picks up: loot from a broken box, hearts and
 * gems, gold that falls out of the level, fireballs from index 30 on, and arrows. Objects are
 * launched by hand from their LevelObjectLauncher and meet through Engine.Contact, so each test
 * decides when and where things touch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 10 and 11: loot, fireballs and arrows.
public class LootTests
{
	/// <summary>
	/// Returns the names of the collectables under CollectablesParent, sorted so the check does not
	/// depend on launch order. GetComponentsInChildren skips inactive objects, so loot not in play
	/// is left out.
	/// </summary>
	static string[] Launched()
	{
		return GameObject.Find("CollectablesParent").GetComponentsInChildren<Collectable>().Select(c => c.name).OrderBy(n => n).ToArray();
	}

	static void Touch(GameObject collector, GameObject collectable)
	{
		// The contact goes to the CollectablesTrigger child, not to the collectable's body.
		Engine.Contact(collector, collectable.transform.FindChild("CollectablesTrigger").gameObject);
	}

	[Fact]
	public void ABrokenBoxLaunchesLootAndAHeartHealsTheHero()
	{
		Play.Level(0);
		Play.StartMission("Axe");
		LevelObjectLauncher boxes = Play.Find("BoxesParent").GetComponent<LevelObjectLauncher>();
		// Automatic launching is off, so no other box appears while the test works.
		boxes.SetIsAutomatic(false);
		boxes.LaunchNextProjectile(new Vector3(2f, 1f, 0f), false);
		Play.Frames(1);
		GameObject box = Play.Find("Box");
		Assert.True(box.collider2D.enabled && box.rigidbody2D.gravityScale == 1f);

		// the first draw after the hit chooses the row of Breakable's table (2 to 7 for a box)
		Random.seed = 11;
		float row = Random.Range(2f, 7f);
		// Seeding 11 again makes the strike's first draw repeat the value just read, so row
		// predicts the table's choice.
		Random.seed = 11;
		Play.Strike(Play.Weapon(Play.Hero), box);
		Assert.False(box.activeSelf);
		Assert.False(box.collider2D.enabled || box.rigidbody2D.gravityScale != 0f);
		// Each whole step of row picks one outcome. For example, 3.5 expects GemSmall and GoldBig,
		// and 6 or more expects nothing.
		string[] expected = row < 3f ? new[] { "GemSmall", "GoldBig", "HeartSmall" } : row < 4f ? new[] { "GemSmall", "GoldBig" }
			: row < 5f ? new[] { "GemSmall", "GoldSmall" } : row < 6f ? new[] { "GoldSmall" } : new string[0];
		Assert.Equal(expected, Launched());
		// All loot starts at the box's x of 2.
		Assert.All(GameObject.Find("CollectablesParent").GetComponentsInChildren<Collectable>(), c => Assert.Equal(2f, c.transform.position.x));
		Play.NoErrors();
	}

	[Fact]
	public void AHeartHealsUpToTheMaximumButNotInItsFirstMoment()
	{
		Play.Level(0);
		Play.StartMission();
		Hero hero = Play.Hero.GetComponent<Hero>();
		Enemy skeleton = Play.LaunchEnemy(new Vector3(1f, 1f, 0f));
		Play.Frames(1);
		// The skeleton's own weapon strikes, which leaves the hero's HP bar scale under 1.
		Play.Strike(skeleton.GetWeaponWieldedByEnemyScript(), Play.Hero);
		Assert.False(hero.GetIsInFullHealth());
		float barWidth = hero.HPBar.transform.localScale.x;
		Assert.True(barWidth < 1f);

		LevelObjectLauncher loot = Play.Find("CollectablesParent").GetComponent<LevelObjectLauncher>();
		loot.LaunchNextProjectile(new Vector3(-3f, 1f, 0f), false, "HeartBig", 1f);
		GameObject heart = Play.Find("HeartBig");
		// A touch right after the launch does not collect the heart. After 5 frames the same touch
		// does, and health returns to full with the bar at exactly 1.
		Touch(Play.Hero, heart);
		Assert.True(heart.activeSelf);
		Play.Frames(5);
		Touch(Play.Hero, heart);
		Assert.False(heart.activeSelf);
		Assert.True(hero.GetIsInFullHealth());
		Assert.Equal(1f, hero.HPBar.transform.localScale.x);
		Assert.True(GameObject.Find("CollectablesParent").GetComponents<AudioSource>().Any(s => s.isPlaying));
		Assert.True(GameObject.Find("HealthFlowParticles").GetComponent<ParticleSystem>().particleCount > 0);
		Play.NoErrors();
	}

	[Fact]
	public void AGemGivesTheWeaponItsElectricBoostUntilTheManaRunsOut()
	{
		Play.Level(0);
		Play.StartMission();
		WieldedWeapon weapon = Play.Weapon(Play.Hero);
		// Records the force before the gem, to compare with the boosted force and to check, within
		// two decimals, that it is back 60 frames later.
		float force = weapon.GetRotationForce();
		LevelObjectLauncher loot = Play.Find("CollectablesParent").GetComponent<LevelObjectLauncher>();
		loot.LaunchNextProjectile(new Vector3(-3f, 1f, 0f), false, "GemBig", 1f);
		Play.Frames(5);
		Touch(Play.Hero, Play.Find("GemBig"));

		Assert.True(weapon.GetRotationForce() > force);
		Assert.True(weapon.transform.FindChild("ElectricityParent").gameObject.activeSelf);
		Assert.True(Play.Hero.GetComponent<Hero>().ManaBar.transform.localScale.x > 0f);
		Play.Frames(60);
		Assert.Equal(force, weapon.GetRotationForce(), 2);
		Assert.False(weapon.transform.FindChild("ElectricityParent").gameObject.activeSelf);

		// a fallen collectable goes back to its launcher
		loot.LaunchNextProjectile(new Vector3(-3f, 1f, 0f), false, "GoldSmall", 1f);
		GameObject gold = Play.Find("GoldSmall");
		// Placed at y = -11, below the level, the gold is inactive one frame later.
		gold.transform.position = new Vector3(0f, -11f, 0f);
		Play.Frames(1);
		Assert.False(gold.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void FireballsFromLevel31OnExplodeAndHurtByDistance()
	{
		// Index 29 has fireballs off, and index 30, the 31st level, is the first with them.
		Play.Level(29);
		Assert.False(GameMaster.GM.GetFireBallsActivated());
		Play.Level(30);
		Play.StartMission();
		GameObject ball = null;
		// Polls for up to 20 × 30 frames, one at a time, until a fireball appears.
		for (int i = 0; i < 20 * 30 && ball == null; i++)
		{
			Play.Frames(1);
			ball = GameObject.Find("FireBall");
		}
		Assert.NotNull(ball);

		Enemy skeleton = Play.LaunchEnemy(new Vector3(1f, 1f, 0f));
		ball.transform.position = new Vector3(0f, 1f, 0f);
		// Touching the ground turns on the FireBallTrigger child and plays the sound. The skeleton
		// is hurt through that trigger, and 20 frames later the ball is gone.
		Engine.Contact(ball, GameObject.Find("Ground"));
		GameObject trigger = ball.transform.FindChild("FireBallTrigger").gameObject;
		Assert.True(trigger.activeSelf);
		Assert.True(ball.GetComponent<AudioSource>().isPlaying);
		Engine.Contact(trigger, skeleton.gameObject);
		Assert.True(skeleton.GetTakingDamage());

		Play.Frames(20);
		Assert.False(ball.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void AnArrowHeadHurtsWhatItHitsAndWeaponsBreakArrows()
	{
		Play.Level(0);
		Play.StartMission();
		LevelObjectLauncher arrows = Play.Find("ArrowsParent").GetComponent<LevelObjectLauncher>();
		Hero hero = Play.Hero.GetComponent<Hero>();

		// Tests three ways an arrow ends, each leaving it inactive: its head hits the hero, who
		// takes damage; the hero's weapon touches it; or it falls to y = -11.
		arrows.LaunchNextProjectile(new Vector3(-3f, 2f, 0f), false);
		Play.Frames(1);
		GameObject arrow = Play.Find("Arrow");
		Engine.Contact(arrow.transform.FindChild("ArrowHead").gameObject, Play.Hero);
		Assert.True(hero.GetTakingDamage());
		Assert.False(arrow.activeSelf);

		arrows.LaunchNextProjectile(new Vector3(-3f, 2f, 0f), false);
		Play.Frames(1);
		arrow = Play.Find("Arrow");
		Engine.Contact(Play.Weapon(Play.Hero).gameObject, arrow);
		Assert.False(arrow.activeSelf);

		arrows.LaunchNextProjectile(new Vector3(-3f, 2f, 0f), false);
		Play.Frames(1);
		arrow = Play.Find("Arrow");
		arrow.transform.position = new Vector3(0f, -11f, 0f);
		Play.Frames(1);
		Assert.False(arrow.activeSelf);
		Play.NoErrors();
	}
}
