// The host that plays Unity's part: builds the game's two scenes in code, runs the stand-in's frame loop and takes
// typed commands on standard input as the player's mouse and keys (see README for the commands).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Host loop. Scenes are registered before the first load, then each non-blank, non-'#' input line
/// is run as one command. The loop ends when quit is requested or input runs out.
/// </summary>
static class Program {
	static string itsLastGui;

	static int Main(string[] args) {
		PlayerPrefs.FilePath = Option(args, "--prefs") ?? "mechisland.prefs";
		UnityEngine.Random.InitState(int.Parse(Option(args, "--seed") ?? "1"));
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Engine.Output = Console.WriteLine;
		Engine.Scenes["EntranceHall"] = EntranceHall.Build;
		Engine.Scenes["MechIsland"] = MechIsland.Build;
		Engine.LoadScene("EntranceHall");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// Only parse and index errors are echoed back as "? line". Any other exception ends
			// the program.
			try { Execute(line); } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) { Console.WriteLine("? " + line); }
			// Printed after every command, including a failed one, so the output follows each
			// command's effect on the GUI.
			PrintGui();
		}
		// On end of input, quit is requested and one more frame is run so the quit is processed
		// the same way as the "quit" command.
		if (!Engine.QuitRequested) { Application.Quit(); Engine.Frame(); }
		Console.WriteLine("quit");
		return 0;
	}

	static string Option(string[] args, string name) {
		int i = Array.IndexOf(args, name);
		// Null when the option is absent or is the last argument, so the caller's default applies.
		return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any host locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Execute(string line) {
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
			case "wait":
				// Seconds are turned into a frame count. With a step of 0.02, "wait 1" runs 50
				// frames. It stops early if a frame requests quit.
				for (int n = Mathf.RoundToInt(F(w[1]) / Engine.Step); n > 0 && !Engine.QuitRequested; n--) Engine.Frame();
				break;
			case "click": Engine.Click(F(w[1]), F(w[2])); break;
			case "hold": Input.SetHeld(w[1], true); break;
			case "free": Input.SetHeld(w[1], false); break;
			case "axis": Input.SetAxis(w[1], F(w[2])); break;
			// Substring(5) drops "type " but keeps the inner spaces. A literal \b in the input
			// becomes a backspace character.
			case "type": Engine.Type(line.Substring(5).Replace("\\b", "\b")); break;
			case "down": Engine.Press(w[1]); break;
			case "up": Engine.Release(); break;
			case "screen": Screen.SetResolution(int.Parse(w[1]), int.Parse(w[2]), false); break;
			case "quit": Application.Quit(); Engine.Frame(); break;
			case "goto": {
				var player = GameObject.FindWithTag("Player")?.transform;
				if (!player) { Console.WriteLine("? " + line); break; }
				player.position = new Vector3(F(w[1]), F(w[2]), F(w[3]));
				if (w.Length > 4) player.eulerAngles = new Vector3(0, F(w[4]), 0);
				break;
			}
			case "show": Console.WriteLine(Show(w[1])); break;
			default: Console.WriteLine("? " + line); break;
		}
	}

	static string Show(string name) {
		var o = Engine.Find(name);
		if (!o) return $"show {name} not found";
		var t = o.transform;
		var text = $"show {name} position {t.position} local {t.localPosition} euler {Angles(t.localEulerAngles)}";
		if (o.GetComponent<Renderer>() is Renderer r) text += $" renderer {(r.enabled ? "on" : "off")} {r.material?.name} {r.material?.color}" +
			FormattableString.Invariant($" offset {r.material?.mainTextureOffset.x:0.###}");
		if (o.GetComponent<Collider>() is Collider c) text += $" collider {(c.enabled ? "on" : "off")}";
		if (o.GetComponent<Light>() is Light l) text += $" light {(l.enabled ? "on" : "off")}";
		if (o.GetComponent<Camera>() is Camera cam) text += FormattableString.Invariant(
			$" camera {(cam.enabled ? "on" : "off")} rect ({cam.rect.x:0.###},{cam.rect.y:0.###},{cam.rect.width:0.###},{cam.rect.height:0.###}) clear {cam.clearFlags} far {cam.farClipPlane} fog {RenderSettings.fogDensity:0.####} {RenderSettings.fogColor}");

		return text;
	}

	/// <summary>
	/// Adding 0.0 turns a negative zero into positive zero, so it prints "0.0" rather than "-0.0".
	/// </summary>
	static string Angles(Vector3 e) => FormattableString.Invariant($"({e.x + 0.0:0.0}, {e.y + 0.0:0.0}, {e.z + 0.0:0.0})");

	static void PrintGui() {
		var gui = Engine.Drawn.Count == 0 ? "gui none" : string.Join("\n", Engine.Drawn);
		// Output happens only when the drawn GUI differs from the last print, so unchanged frames
		// stay silent.
		if (gui == itsLastGui) return;
		itsLastGui = gui;
		Console.WriteLine(gui);
	}
}
