// Test helper: plays the game's scenes through the example host's builders, as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test begins with Scene or Level. Tests share Engine, PlayerPrefs and static singletons,
/// which is why parallel runs are turned off.
/// </summary>
public static class Play
{
	public static readonly Host Host = new Host();

	// Loads a scene from nothing with these PlayerPrefs ("Name=value").
	public static void Scene(string scene, params string[] prefs)
	{
		Engine.Reset();
		// as a fresh start: no singleton left from an earlier test
		foreach (System.Type type in typeof(GameMaster).Assembly.GetTypes())
			foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (typeof(Object).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
		// The prefs are cleared and the seed is fixed, so random draws such as the duel's arena
		// repeat on every run.
		PlayerPrefs.DeleteAll();
		Random.seed = 7;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Input.touches = new Touch[0];
		Scenes.Install();
		// Pairs are set in order, so a later pair overrides an earlier one of the same name. Level
		// and StartDuel rely on this to let callers override their defaults.
		foreach (string pref in prefs) Host.SetPref(pref.Split('=')[0], pref.Split('=')[1]);
		Engine.LoadScene(scene);
	}

	// The level scene for a campaign index, with the level, mission and type LevelArraysInfo gives.
	public static void Level(int index, params string[] prefs)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		// This LevelArraysInfo only reads the level tables before the scene loads. Scene resets
		// the engine again afterwards.
		var info = new GameObject("Info").AddComponent<LevelArraysInfo>();
		string[] level = { "GameMode=1p", "TutorialSeenOnce=1", "CurrentLevelIndex=" + index,
			"CurrentLevel=" + info.GetLevelByIndex(index), "CurrentMission=" + info.GetMissionByIndex(index),
			"MissionType=" + info.GetMissionTypeByIndex(index) };
		Scene("Game", level.Concat(prefs).ToArray());
	}

	public static void Frames(int count) { Host.Frames(count); }
	public static string Run(string command) { return Host.Run(command); }
	public static GameObject Find(string name) { return Host.Named(name); }
	public static string Show() { return Host.Show(); }

	// From the briefing through the weapon choice and the 3-2-1 count to a running mission.
	public static void StartMission(string weapon = "Scimitar")
	{
		Frames(1);
		Run("click InGameTutorial InactivateTutorial");
		Run("click ChooseWeaponP1 Choose" + weapon + "P1");
		// The 3-2-1 count ends within these 95 frames. Several tests assert the game has started
		// after them.
		Frames(95);
	}

	public static GameObject Hero { get { return GameObject.FindWithTag("Player"); } }
	public static WieldedWeapon Weapon(GameObject wielder) { return wielder.GetComponentInChildren<WieldedWeapon>(); }

	// Launches the next free skeleton of the enemies' launcher at a place, as the level does.
	public static Enemy LaunchEnemy(Vector3 at)
	{
		LevelObjectLauncher launcher = Find("EnemiesParent").GetComponent<LevelObjectLauncher>();
		Enemy[] skeletons = launcher.GetComponentsInChildren<Enemy>();
		// Launches at most once per skeleton until one stands at the spot. First throws if none
		// reaches it.
		for (int i = 0; i < skeletons.Length && !skeletons.Any(e => e.transform.position == at); i++)
			launcher.LaunchNextProjectile(at, false);
		return skeletons.First(e => e.transform.position == at);
	}

	// A swing at full speed that meets the target: the contact goes to both.
	public static void Strike(WieldedWeapon weapon, GameObject target, float speed = 20f)
	{
		// The velocity is set before the contact so the hit is judged at this speed.
		weapon.rigidbody2D.velocity = new Vector2(speed, 0f);
		Engine.Contact(weapon.gameObject, target);
	}

	// Strikes until the target is dead, each strike after the last one's invincibility time.
	public static void StrikeUntil(WieldedWeapon weapon, GameObject target, System.Func<bool> dead, int most = 40)
	{
		// 20 frames between strikes outlast the invincibility time. If the target is still alive
		// after `most` strikes, the assertion fails.
		for (int i = 0; i < most && !dead(); i++)
		{
			Strike(weapon, target, 100f);
			Frames(20);
		}
		Assert.True(dead());
	}

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
