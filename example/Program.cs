// The host program: plays the engine's part. It loads the first scene, runs the frame loop at 30
// frames a second and takes commands on standard input:
//   wait N | key K | hold K | release K | click OBJECT METHOD | hit A B | show | quit
// Start arguments preload PlayerPrefs (Name=value) and may name the first scene (default Intro).
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string firstScene = "Intro";
		foreach (string arg in args)
		{
			int eq = arg.IndexOf('=');
			if (eq < 0) { firstScene = arg; continue; }
			Host.SetPref(arg.Substring(0, eq), arg.Substring(eq + 1));
		}

		Scenes.Install();
		Engine.LoadScene(firstScene);
		var host = new Host { Paced = true };
		host.Frames(1);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			try { Console.Write(host.Run(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		return 0;
	}
}

public class Host
{
	// Keep to 30 frames a second of real time (the tests run as fast as they can).
	public bool Paced;
	readonly Stopwatch clock = Stopwatch.StartNew();

	public static void SetPref(string name, string value)
	{
		if (int.TryParse(value, out int whole)) PlayerPrefs.SetInt(name, whole);
		else if (float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float real)) PlayerPrefs.SetFloat(name, real);
		else PlayerPrefs.SetString(name, value);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
			if (Paced)
			{
				long due = (long)(Time.realtimeSinceStartup * 1000f) - clock.ElapsedMilliseconds;
				if (due > 0) Thread.Sleep((int)Math.Min(due, 100));
			}
		}
	}

	public static GameObject Named(string name)
	{
		GameObject found = GameObject.Find(name);
		if (found == null) throw new ArgumentException("no active object named " + name);
		return found;
	}

	// Runs one command; returns what it prints.
	public string Run(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "wait": Frames(int.Parse(words[1])); break;
			case "key": Input.Press(Key(words[1])); Frames(1); Input.Release(Key(words[1])); Frames(1); break;
			case "hold": Input.Press(Key(words[1])); Frames(1); break;
			case "release": Input.Release(Key(words[1])); Frames(1); break;
			case "click": Named(words[1]).SendMessage(words[2]); Frames(1); break;
			case "hit": Engine.Contact(Named(words[1]), Named(words[2])); Frames(1); break;
			case "show": return Show();
			default: return "unknown command: " + words[0] + "\n";
		}
		return "";
	}

	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	// The active objects that show text, then the mission state.
	public static string Show()
	{
		var text = new System.Text.StringBuilder();
		foreach (tk2dTextMesh mesh in UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)).Cast<tk2dTextMesh>())
			if (mesh.text != "") text.AppendLine(mesh.name + ": " + mesh.text.Replace("\n", " "));
		text.Append("scene " + Application.loadedLevelName);
		if (GameMaster.GM)
		{
			text.Append(" | mode " + GameMaster.GM.GetGameMode() + " level " + (GameMaster.GM.GetCurrentLevelIndex() + 1)
				+ " type " + GameMaster.GM.GetMissionType() + " | started " + GameMaster.GM.GetGameStarted()
				+ " paused " + GameMaster.GM.GetGameSupposedToBePaused() + " ended " + GameMaster.GM.GetMissionEnded()
				+ " failed " + GameMaster.GM.GetMissionFailed());
			if (ScoreUI.SUI) text.Append(" score " + ScoreUI.SUI.GetScoreDuringLevel());
		}
		return text.AppendLine().ToString();
	}
}
