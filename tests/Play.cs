// Test helper: plays the game's scenes through the example host's builders, as a player would.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	public static readonly Host Host = new Host();

	// Loads a scene from nothing with these PlayerPrefs ("Name=value").
	public static void Scene(string scene, params string[] prefs)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Random.seed = 7;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Input.touches = new Touch[0];
		Scenes.Install();
		foreach (string pref in prefs) Host.SetPref(pref.Split('=')[0], pref.Split('=')[1]);
		Engine.LoadScene(scene);
	}

	// The level scene for a campaign index, with the level, mission and type LevelArraysInfo gives.
	public static void Level(int index, params string[] prefs)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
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
		Frames(95);
	}

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
