// Plays the example host as a player would: a fresh process on its own prefs file, typed commands in, printed lines out.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = false, MaxParallelThreads = 2)]

public sealed class Play : IDisposable {
	public readonly string Prefs;
	Process itsProcess;
	readonly BlockingCollection<string> itsLines = new BlockingCollection<string>();
	public readonly List<string> Output = new List<string>();

	public Play(string prefs = null) {
		// A new Guid file per run keeps parallel runs apart. Passing an earlier run's path
		// continues its saved prefs.
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "mechisland-" + Guid.NewGuid().ToString("N") + ".prefs");
		var info = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			StandardOutputEncoding = System.Text.Encoding.UTF8
		};
		foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "example.dll"), "--prefs", Prefs }) info.ArgumentList.Add(a);
		itsProcess = Process.Start(info);
		// Null data marks the end of stdout. CompleteAdding then lets TryTake return false at once
		// instead of waiting out its timeout.
		itsProcess.OutputDataReceived += (_, e) => { if (e.Data != null) itsLines.Add(e.Data); else itsLines.CompleteAdding(); };
		// Stderr is read and dropped so a full pipe cannot stall the host.
		itsProcess.ErrorDataReceived += (_, e) => { };
		itsProcess.BeginOutputReadLine();
		itsProcess.BeginErrorReadLine();
	}

	// The commands of a script, one a line.
	public Play Do(string commands) {
		foreach (var line in commands.Split('\n')) itsProcess.StandardInput.WriteLine(line.Trim());
		itsProcess.StandardInput.Flush();
		return this;
	}

	// A click on an object: pressed, released, then the game runs a while.
	public static string Press(string name, float wait) => $"down {name}\nup\nwait {wait}";

	// The game menu's 直前の記録盤へ戻る: back to the last record disk (a new player's start).
	public const string Revert = "hold Break\nwait 0.1\nfree Break\nclick 480 210";

	// A new player on the entrance hall's entry 8, in the island.
	public Play Enter(int entry = 8) => Do($"wait 0.5\nclick 480 {entry * 35 + 175}\nwait 2");

	// Runs the game in short waits until a printed line starts so (a message shows only for a while).
	public string WaitFor(string start, float seconds) {
		for (float t = 0; t < seconds; t += 0.5f) {
			// "show ~" names no object. Its "not found" reply closes this step's lines, so the
			// next step reads fresh output.
			Do("wait 0.5\nshow ~");
			string seen = null;
			Next(l => {
				if (seen == null && l.StartsWith(start)) seen = l;
				return l == "show ~ not found";
			});
			if (seen != null) return seen;
		}
		throw new Xunit.Sdk.XunitException($"not seen in {seconds} s: {start}\n" + string.Join("\n", Output.TakeLast(40)));
	}

	// Lines up to and including the first that matches.
	public string Next(Func<string, bool> match) {
		// Each line may take up to 60 s; a closed or silent stream throws with the last 40 lines.
		while (itsLines.TryTake(out var line, TimeSpan.FromSeconds(60))) {
			Output.Add(line);
			if (match(line)) return line;
		}
		throw new Xunit.Sdk.XunitException("not seen; output:\n" + string.Join("\n", Output.TakeLast(40)));
	}
	public string Next(string start) => Next(l => l.StartsWith(start));

	// The reply of `show NAME`.
	public string Show(string name) {
		Do("show " + name);
		return Next("show " + name + " ");
	}
	public static float[] Numbers(string reply, string field) {
		// A reply without this field gives empty groups, and float.Parse then throws.
		var m = Regex.Match(reply, field + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		return Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	// Ends the run (as end of input does) and returns all that it printed.
	public List<string> Quit() {
		itsProcess.StandardInput.Close();
		while (itsLines.TryTake(out var line, TimeSpan.FromSeconds(120))) Output.Add(line);
		itsProcess.WaitForExit();
		return Output;
	}

	// The run's prefs as the program saved them.
	public Dictionary<string, string> SavedPrefsAfterQuit() {
		Quit();
		return SavedPrefs();
	}
	/// <summary>
	/// Lines are tab-separated, with the key in the second column and the value in the third; a
	/// duplicate key throws.
	/// </summary>
	public Dictionary<string, string> SavedPrefs() => File.ReadAllLines(Prefs).Select(l => l.Split('\t')).ToDictionary(p => p[1], p => p[2]);

	public void Dispose() {
		if (!itsProcess.HasExited) { try { itsProcess.Kill(); } catch (InvalidOperationException) { } }
		// A run given another's Prefs path shares this file, and whichever is disposed first
		// removes it.
		if (File.Exists(Prefs)) File.Delete(Prefs);
	}
}
