/*
 * Keeps the GUI and cameras fitted to the window: SetupAspect compares the window's aspect with
 * the inspector's standard size and stores a GUI scale, offset and visible fraction in static
 * fields. Start polls every 0.1 s for a size change, recomputes these and passes them to every
 * ScreenManagerCamera and ScreenManagerGui found. Being static, GetGuiMatrix and GetAspectScale
 * can be called from anywhere, but reflect the window only after Awake has run SetupAspect.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[Serializable]
public class ScreenManager : MonoBehaviour {
	private static float itsAspectScale;
	private static float itsGuiScale;
	private static Vector2 itsGuiOffset;
	private static Vector2 itsGuiView;
	private static Vector2 itsStandardSize;
	private static Vector2 itsCurrentSize;
	private Camera itsCamera;
	public int itsStandardWidth;
	public int itsStandardHeight;
	private int itsCurrentWidth;
	private int itsCurrentHeight;
	private float itsCurrentAspect;
	private float itsStandardAspect;

	public virtual void Awake() {
		itsCamera = GetComponent<Camera>();
		itsStandardSize = new Vector2(itsStandardWidth, itsStandardHeight);
		// Aspect is kept as 90 × width / height; only ratios of it are used, so the factor
		// cancels.
		itsStandardAspect = 90.0f * itsStandardWidth / itsStandardHeight;
		itsCurrentWidth = itsStandardWidth;
		itsCurrentHeight = itsStandardHeight;
		SetupAspect();
	}

	public virtual IEnumerator Start() {
		ScreenManagerCamera[] theScreenManagerCameras = null;
		ScreenManagerGui[] theScreenManagerGuis = null;
		for (;;) {
			if (itsCurrentWidth != Screen.width || itsCurrentHeight != Screen.height) {
				itsCurrentWidth = Screen.width;
				itsCurrentHeight = Screen.height;
				SetupAspect();
				theScreenManagerCameras = Object.FindObjectsOfType<ScreenManagerCamera>();
				if (theScreenManagerCameras != null) {
					foreach (ScreenManagerCamera theScreenManagerCamera in theScreenManagerCameras) {
						theScreenManagerCamera.ChangeAspect(itsAspectScale);
					}
				}
				theScreenManagerGuis = Object.FindObjectsOfType<ScreenManagerGui>();
				if (theScreenManagerGuis != null) {
					for (int i = 0; i < theScreenManagerGuis.Length; i++) theScreenManagerGuis[i].ChangeMatrix(GetGuiMatrix(Vector2.zero, 1, 0));
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Example with a 960×540 standard: 1920×1080 gives aspect scale 1 and GUI scale 2; 2560×1080
	/// gives about 1.33, GUI scale 2, view ratio 960×2/2560 = 0.75 and x offset 0.125, centring the
	/// layout.
	/// </summary>
	private void SetupAspect() {
		float theViewRatio;
		
		itsCurrentAspect = 90.0f * itsCurrentWidth / itsCurrentHeight;
		itsAspectScale = itsCurrentAspect / itsStandardAspect;
		itsCurrentSize = new Vector2(itsCurrentWidth, itsCurrentHeight);
		if (itsAspectScale == 1) {
			// 標準アスペクトの場合：自動スケールにてゲームを描く
			if (itsCamera) itsCamera.enabled = false;
			itsGuiScale = 1.0f * itsCurrentWidth / itsStandardWidth;
			itsGuiOffset = Vector2.zero;
			itsGuiView = Vector2.one;
		} else {
			// 標準アスペクト以外の場合
			if (itsCamera) itsCamera.enabled = true;
			if (1 < itsAspectScale) {
				// 標準アスペクトより横長の場合：縦横比を合わせてゲームを描く
				itsGuiScale = 1.0f * itsCurrentHeight / itsStandardHeight;
				theViewRatio = itsStandardWidth * itsGuiScale / itsCurrentWidth;
				itsGuiOffset = new Vector2((1 - theViewRatio) / 2, 0);
				itsGuiView = new Vector2(theViewRatio, 1);
			} else {
				// 標準アスペクトより縦長の場合：上下にバンドを入れてゲームを描く
				itsGuiScale = 1.0f * itsCurrentWidth / itsStandardWidth;
				theViewRatio = itsStandardHeight * itsGuiScale / itsCurrentHeight;
				itsGuiOffset = new Vector2(0, (1 - theViewRatio) / 2);
				itsGuiView = new Vector2(1, theViewRatio);
			}
		}
		return;
	}

	public static float GetAspectScale() {
		return itsAspectScale;
	}

	/// <summary>
	/// Maps a position given as a fraction of the visible area to pixels, e.g. zero gives (320, 0)
	/// in the 2560×1080 case; theAngle rotates about z in degrees and theSize multiplies the GUI
	/// scale.
	/// </summary>
	public static Matrix4x4 GetGuiMatrix(Vector2 thePosition, float theSize, float theAngle) {
		Vector3 theTranslation;
		Quaternion theRotation;
		Vector3 theScale;
		// itsGuiScale is zero until SetupAspect runs; the fallback then stretches the standard
		// size over the whole screen.
		if (0 < itsGuiScale) {
			// GUI描画されるサイズがゼロでない場合
			theTranslation = Vector3.Scale(itsCurrentSize, itsGuiOffset + Vector2.Scale(thePosition, itsGuiView));
			theRotation = Quaternion.Euler(0, 0, theAngle);
			theScale = new Vector3(itsGuiScale, itsGuiScale, 1) * theSize;
		} else {
			// GUI描画されるサイズがゼロの場合
			theTranslation = Vector3.zero;
			theRotation = Quaternion.Euler(0, 0, theAngle);
			theScale = new Vector3(1.0f * Screen.width / itsStandardSize.x, 1.0f * Screen.height / itsStandardSize.y, 1) * theSize;
		}
		return Matrix4x4.TRS(theTranslation, theRotation, theScale);
	}
}
