// The start: does the engine's part and no more. It builds each scene's objects when the game
// loads that scene (Scenes.cs), runs the stand-in's frame loop, and reads the player's commands on
// standard input, one a line:
//   wait S | frames N | send PATH MESSAGE [ARG] | key K [0] | axis NAME VALUE | joystick [NAME]
//   | touch [FINGER X Y PHASE]... | tilt X Y Z | show | prefs | quit
// (a PATH with spaces goes in double quotes; NAME#N in a PATH names the Nth object of that path).
// --scene NAME [--mission N] opens one scene by itself. Saved data goes to the folder of --data DIR
// or of the GAME_DATA environment variable; GAME_LANGUAGE names the device's language (e.g. German) and
// GAME_SERVER the folder that stands for the game's server; GAME_SEED fixes the random numbers;
// GAME_MIRROR, an address on this machine, places the screen mirror that posts its frames there.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static int Main(string[] args)
	{
		int at = Array.IndexOf(args, "--data");
		string data = at >= 0 && at + 1 < args.Length ? args[at + 1]
			: Environment.GetEnvironmentVariable("GAME_DATA")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "spacegame");
		Directory.CreateDirectory(data);

		Engine.Reset(Path.GetFullPath(data));
		// The device's language, as the engine reads it from the system.
		string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
		if (language != null) Application.systemLanguage = Enum.Parse<SystemLanguage>(language);
		// The engine seeds its random numbers anew each run; GAME_SEED makes a run repeat exactly.
		string seed = Environment.GetEnvironmentVariable("GAME_SEED");
		UnityEngine.Random.InitState(seed != null ? int.Parse(seed) : Environment.TickCount);
		Scenes.Install();
		// --scene NAME opens that scene by itself, as the editor plays an open scene (the space
		// scene then loads the mission of --mission N).
		at = Array.IndexOf(args, "--mission");
		if (at >= 0) Scenes.loaderMission = int.Parse(args[at + 1]);
		at = Array.IndexOf(args, "--scene");
		Engine.LoadFirstScene(at >= 0 ? args[at + 1] : LoadingLevel.levelStart);

		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			try { Run(line.Trim()); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line + "  (" + e.Message + ")");
			}
		}
		PlayerPrefs.Save();
		return 0;
	}

	static void Run(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return;
		string[] w = Words(line);
		switch (w[0])
		{
			case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "frames": Engine.Frames(int.Parse(w[1])); break;
			case "send":
				GameObject target = Find(w[1]);
				if (target == null) Console.WriteLine("? no active object " + w[1]);
				else if (w.Length > 3) target.SendMessage(w[2], Argument(string.Join(" ", w.Skip(3))));
				else target.SendMessage(w[2]);
				break;
			case "key": Engine.SetKey(Enum.Parse<KeyCode>(w[1]), w.Length < 3 || w[2] != "0"); break;
			case "axis": Engine.SetAxis(w[1], Number(w[2])); break;
			case "joystick": Engine.SetJoysticks(w.Skip(1).ToArray()); break;
			case "touch":
				var touches = new Touch[(w.Length - 1) / 4];
				for (int i = 0; i < touches.Length; i++)
					touches[i] = new Touch { fingerId = int.Parse(w[4 * i + 1]), position = new Vector2(Number(w[4 * i + 2]), Number(w[4 * i + 3])), phase = Enum.Parse<TouchPhase>(w[4 * i + 4]) };
				Engine.SetTouches(touches);
				break;
			case "tilt": Engine.SetAcceleration(new Vector3(Number(w[1]), Number(w[2]), Number(w[3]))); break;
			case "show": Show(); break;
			case "prefs":
				foreach (var p in PlayerPrefs.All().OrderBy(p => p.Key, StringComparer.Ordinal)) Console.WriteLine(p.Key + " = " + p.Value.Replace("\n", "\\n"));
				break;
			case "quit": Engine.quitRequested = true; break;
			default: Console.WriteLine("? " + line); break;
		}
	}

	/// <summary>The active object at PATH; in PATH, NAME#N is the Nth (from 1) of the active objects
	/// on the path up to NAME, and the rest of PATH is looked up below it.</summary>
	static GameObject Find(string path)
	{
		int at = path.IndexOf('#');
		if (at < 0) return GameObject.Find(path);
		int end = path.IndexOf('/', at);
		if (end < 0) end = path.Length;
		string head = "/" + path.Substring(0, at).TrimStart('/');
		Transform found = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Where(t => ("/" + PathOf(t)).EndsWith(head)).ElementAtOrDefault(int.Parse(path.Substring(at + 1, end - at - 1)) - 1);
		if (found != null && end < path.Length) found = found.Find(path.Substring(end + 1));
		return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>The words of a command; a path with spaces goes in double quotes.</summary>
	static string[] Words(string line)
	{
		return System.Text.RegularExpressions.Regex.Matches(line, "\"([^\"]*)\"|(\\S+)")
			.Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
	}

	/// <summary>An int, a float ("1.5" or "2f"), true/false, else the text itself.</summary>
	static object Argument(string text)
	{
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(text.TrimEnd('f'), NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (bool.TryParse(text, out bool b)) return b;
		return text;
	}

	/// <summary>The screen: the scene's name and the text of every active TextMesh, by path; the side of
	/// each HUD icon and the sounds playing.</summary>
	static void Show()
	{
		Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>())
			if (t.text.Length > 0) Console.WriteLine("  " + PathOf(t.transform) + ": " + t.text.Replace("\n", " | "));
		// Where the HUD icons stand, and what is heard: each sound playing, at its volume.
		foreach (HUDIconPosition icon in UnityEngine.Object.FindObjectsOfType(typeof(HUDIconPosition)).Cast<HUDIconPosition>())
			Console.WriteLine("  " + PathOf(icon.transform) + ": on the " + (icon.transform.localPosition.x < 0f ? "left" : "right"));
		foreach (AudioSource sound in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>())
			if (sound.isPlaying) Console.WriteLine("  " + PathOf(sound.transform) + ": " + sound.clip.name + " at " + Mathf.RoundToInt(sound.volume * 100f) + "%");
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
