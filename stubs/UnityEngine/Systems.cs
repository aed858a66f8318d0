// Stand-in for Unity's engine services (not the engine): time, input, screen, prefs, application, immediate-mode GUI,
// scene loading and coroutine yields. The host (example/) sets input, screen size, clicks and typed keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal System.Collections.IEnumerator routine;
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		internal double resumeAt;
		internal Coroutine waitFor;
		internal long lastStepFrame;
	}

	public static class Time {
		internal static double itsTime;
		public static float time => (float)itsTime;
		/// <summary>
		/// A fixed step of Engine.Step scaled by timeScale, unlike Unity, where deltaTime is the
		/// measured time of the last frame.
		/// </summary>
		public static float deltaTime => Engine.Step * timeScale;
		public static float timeScale = 1;
	}

	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static readonly HashSet<KeyCode> itsKeys = new HashSet<KeyCode>();
		static HashSet<string> itsLastHeld = new HashSet<string>();

		// Host: sets an axis, holds or lets go a key or a button (by name).
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetHeld(string name, bool value) {
			if (Enum.TryParse<KeyCode>(name, out var key)) { if (value) itsKeys.Add(key); else itsKeys.Remove(key); }
			else if (value) held.Add(name); else held.Remove(name);
		}

		internal static void BeginFrame() {
			down.Clear();
			down.UnionWith(held.Except(itsLastHeld));
			itsLastHeld = new HashSet<string>(held);
		}

		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
		public static bool GetKey(KeyCode key) => itsKeys.Contains(key);
		public static void ResetInputAxes() {
			axes.Clear();
			held.Clear();
			down.Clear();
			itsLastHeld.Clear();
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 600;
		/// <summary>
		/// The fullscreen argument is ignored in this stub.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application {
		/// <summary>
		/// Always false here, unlike Unity, which gives true when running in the editor.
		/// </summary>
		public static bool isEditor => false;
		public static void Quit() => Engine.quitRequested = true;
	}

	public static class PlayerPrefs {
		// Host and tests: where the prefs are kept between runs.
		public static string FilePath = "PlayerPrefs.txt";
		static Dictionary<string, object> itsValues;

		static Dictionary<string, object> Values {
			get {
				if (itsValues != null) return itsValues;
				itsValues = new Dictionary<string, object>();
				if (File.Exists(FilePath)) {
					foreach (var line in File.ReadAllLines(FilePath)) {
						var part = line.Split('\t', 3);
						if (part.Length < 3) continue;
						var text = Unescape(part[2]);
						itsValues[Unescape(part[1])] = part[0] switch {
							"int" => int.Parse(text, CultureInfo.InvariantCulture),
							"float" => float.Parse(text, CultureInfo.InvariantCulture),
							_ => text
						};
					}
				}
				return itsValues;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

		public static void Save() {
			File.WriteAllLines(FilePath, Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p =>
				(p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Escape(p.Key) + "\t" +
				Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// What was drawn this frame, one line an item, for the host to print.
		internal static readonly List<string> drawn = new List<string>();
		internal static Vector2? click;
		internal static string typed = "";

		static void Record(string kind, Rect r, string text) {
			var a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0));
			var b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			drawn.Add(FormattableString.Invariant($"gui {kind} ({a.x:0},{a.y:0},{b.x - a.x:0},{b.y - a.y:0}) {text?.Replace("\n", "\\n")}"));
		}

		/// <summary>
		/// The style is ignored and nothing is drawn, only recorded; the scale mode of the second
		/// DrawTexture is ignored too, where Unity draws with both.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text);
		public static void DrawTexture(Rect position, Texture2D image) => Record("texture", position, image?.name);
		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode) => DrawTexture(position, image);

		public static bool Button(Rect position, string text, GUIStyle style) {
			Record("button", position, text);
			if (click is Vector2 p && position.Contains(matrix.inverse.MultiplyPoint(p))) {
				click = null;
				return true;
			}
			return false;
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) {
			foreach (var c in typed) text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
			if (text.Length > maxLength) text = text.Substring(0, maxLength);
			Record("field", position, text);
			return text;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
	}
}
