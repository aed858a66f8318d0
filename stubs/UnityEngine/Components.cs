// Stand-in for Unity's built-in components and assets (not the engine). Rendering, sound, particles and lights are
// state only; a sound or particle play is reported to the host. CharacterController moves on flat ground, no walls.
using System;

namespace UnityEngine {
	/// <summary>
	/// Keeps each built-in type as bare state; unlike Unity, Material.SetColor stores colours apart
	/// from color, so SetColor("_Color", c) leaves color unchanged, and PlayOneShot ignores its
	/// volume scale.
	/// </summary>
	public enum KeyCode { LeftShift, RightShift }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float farClipPlane = 1000;
		public static Camera main {
			get {
				foreach (var c in Engine.LiveComponents())
					if (c is Camera camera && camera.enabled && camera.tag == "MainCamera") return camera;
				return null;
			}
		}
	}

	public class Light : Behaviour { }

	public class Material : Object {
		public Color color = new Color(1, 1, 1);
		public Vector2 mainTextureOffset;
		readonly System.Collections.Generic.Dictionary<string, Color> itsColors = new();
		public void SetColor(string propertyName, Color value) => itsColors[propertyName] = value;
	}
	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
	public class GUIStyle {
		public string name = "";
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class LineRenderer : Renderer {
		public float startWidth, endWidth;
		public Color startColor, endColor;
		Vector3[] itsPositions = new Vector3[0];
		public int positionCount { get => itsPositions.Length; set => Array.Resize(ref itsPositions, value); }
		public void SetPositions(Vector3[] positions) => itsPositions = (Vector3[])positions.Clone();
		public void SetPosition(int index, Vector3 position) => itsPositions[index] = position;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class ControllerColliderHit {
		public Vector3 normal;
	}

	public class CharacterController : Collider {
		float itsGroundY;
		Vector3? itsLastPosition;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		/// <summary>
		/// Unlike Unity, ground is the height held before the move: from y 0.85, Move(1, -0.2, 0)
		/// ends at y 0.85, grounded, and sends OnControllerColliderHit with an upward normal.
		/// </summary>
		public void Move(Vector3 motion) {
			var from = transform.position;
			if (itsLastPosition is not Vector3 last || last.x != from.x || last.y != from.y || last.z != from.z) itsGroundY = from.y;
			var to = from + motion;
			// a zero move is no move: it meets nothing, as with Unity's controller
			isGrounded = (motion.x != 0 || motion.y != 0 || motion.z != 0) && motion.y <= 0 && to.y <= itsGroundY;
			if (isGrounded) to.y = itsGroundY;
			transform.position = to;
			itsLastPosition = transform.position;
			velocity = Time.deltaTime > 0 ? (to - from) / Time.deltaTime : Vector3.zero;
			if (isGrounded) Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { normal = Vector3.up });
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play() { if (clip) Engine.Output("sound " + clip.name); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) Engine.Output("sound " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class ParticleSystem : Component {
		bool isPlaying;
		public void Play() { isPlaying = true; Engine.Output($"particles {name} play"); }
		public void Stop() { if (isPlaying) Engine.Output($"particles {name} stop"); isPlaying = false; }
	}

	public static class RenderSettings {
		public static Color fogColor;
		public static float fogDensity;
	}
}
