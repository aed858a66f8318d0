// Blank placeholders with names for the art, sounds and styles that a scene asset would hold, and the text assets
// that ship with the game (src/Assets/Texts), as the example's scenes hand them to the scripts.
using System;
using System.IO;
using UnityEngine;

static class Assets {
	public static Texture2D Picture(string name) => new Texture2D { name = name };
	public static AudioClip Sound(string name) => new AudioClip { name = name };
	public static Material Material(string name) => new Material { name = name };
	public static GUIStyle Style(string name) => new GUIStyle { name = name };
	public static TextAsset Text(string file) =>
		new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Texts", file))) { name = Path.GetFileNameWithoutExtension(file) };

	// A new object in the scene, under a parent, at a local position, with the given components.
	public static GameObject Make(string name, Transform parent, float x, float y, float z) {
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}
}
