/*
 * Drives the camera's environment effects each frame and publishes the camera state in static
 * fields for other code to read. CameraUpdate handles two things. It fades fog toward the dark
 * underground setting over about one second when the camera's x reaches 5000 and back when it
 * leaves. It also measures how far the camera sits below the water plane, then swaps the water
 * renderers, the water mask and the fog to match. LateUpdate then places the mask plane for the
 * water mode that CameraUpdate chose. OnGUI draws the compass and the altitude marker only after
 * ViewEnable has set the view mode. The static CameraMoved reaches the last awakened instance
 * through itsController.
 */
using UnityEngine;

[System.Serializable]
public class CameraViewController : MonoBehaviour{
	
	/// <summary>
	/// Its world y is the water surface height, and Start looks up the two water renderers among
	/// its children by name.
	/// </summary>
	public Transform itsWaterPlane;
	public Renderer itsOffshoreRenderer;
	public Texture2D itsCompassBasePicture;
	public Texture2D itsCompassNorthPicture;
	public Texture2D itsCompassAltitudePicture;
	public Texture2D itsCompassAltitudeOutPicture;
	[System.NonSerialized]
	public static Transform itsRootTransform;
	[System.NonSerialized]
	public static Vector3 itsViewPoint;
	[System.NonSerialized]
	public static Vector3 itsViewDirection;
	/// <summary>
	/// Camera world y minus itsAltitudeOffset, which OnGUI maps onto the altitude marker.
	/// </summary>
	[System.NonSerialized]
	public static float itsGroundAltitude;
	/// <summary>
	/// A copy of itsWaterStatus, a 0 to 1 submersion fraction rather than a distance.
	/// </summary>
	[System.NonSerialized]
	public static float itsWaterDepth;
	/// <summary>
	/// Set by whichever instance ran Awake last, so CameraMoved acts on that one.
	/// </summary>
	[System.NonSerialized]
	private static CameraViewController itsController;
	private Transform itsTransform;
	private Camera itsCamera;
	private Transform itsWaterMaskPlane;
	private Renderer itsWaterMaskRenderer;
	private Renderer itsViewMaskRenderer;
	private Renderer itsWaterRendererN;
	private Renderer itsWaterRendererR;
	private float itsAltitude;
	/// <summary>
	/// Subtracted from world y to give itsGroundAltitude.
	/// </summary>
	private float itsAltitudeOffset;
	/// <summary>
	/// 0 when the camera is above the water or in the x &gt;= 5000 region, 1 when fully submerged.
	/// </summary>
	private float itsWaterStatus;
	/// <summary>
	/// The water level (0 to 3) most recently applied to renderers and fog, so they switch only
	/// when the level changes.
	/// </summary>
	private int itsWaterMode;
	/// <summary>
	/// 0 is normal, 1 is fading out of the dark fog, 2 is fading in, and 3 is fully dark.
	/// </summary>
	private int itsUndergroundMode;
	/// <summary>
	/// Fade fraction from 0 to 1 that blends normal fog into underground fog.
	/// </summary>
	private float itsUndergroundLevel;
	private bool itsFogClearMode;
	private int itsViewMode;
	private Color itsFogColorN;
	private Color itsFogColorUG;
	private Color itsFogColorUW;
	/// <summary>
	/// Suffix N is normal, C is used by FogClear, UG is underground and UW is underwater.
	/// </summary>
	private float itsFogDensityN;
	private float itsFogDensityC;
	private float itsFogDensityUG;
	private float itsFogDensityUW;
	private float itsClipPlaneN;
	private float itsClipPlaneC;
	private Matrix4x4 itsGuiMatrix;
	/// <summary>
	/// A quarter-scale matrix, so OnGUI can give the altitude marker positions four times finer.
	/// </summary>
	private Matrix4x4 itsGuiMatrix4;
	
	
	public virtual void Awake (){
		CameraViewController.itsController = this;
		this.itsTransform = this.transform;
		CameraViewController.itsRootTransform = this.itsTransform.root;
		this.itsCamera = this.GetComponent<Camera>();
		// Example: with localPosition.y 1.0 the offset is 1.83, so a world y of 11.83 gives a
		// ground altitude of 10.
		this.itsAltitudeOffset = this.itsTransform.localPosition.y + 0.83f;
		this.itsWaterStatus = 0f;
		this.itsWaterMode = 0;
		this.itsUndergroundMode = 0;
		this.itsUndergroundLevel = 0f;
		this.itsFogClearMode = false;
		this.itsViewMode = 0;
		CameraViewController.itsViewPoint = this.itsTransform.position;
		CameraViewController.itsViewDirection = this.itsTransform.forward;
		CameraViewController.itsGroundAltitude = 0f;
		CameraViewController.itsWaterDepth = 0f;
		this.itsFogColorN = new Color(0.93333f, 0.93333f, 0.93333f);
		this.itsFogColorUG = Color.black;
		this.itsFogColorUW = new Color(0.92f, 0.92f, 0.95f);
		this.itsFogDensityN = 0.014f;
		this.itsFogDensityC = 0.0012f;
		this.itsFogDensityUG = 0.04f;
		this.itsFogDensityUW = 0.03f;
		this.itsClipPlaneN = 250f;
		this.itsClipPlaneC = 750f;
	}
	
	public virtual void Start (){
		// The children are found by name, so if the name changes Find returns null and
		// GetComponent fails.
		this.itsWaterMaskPlane = this.itsTransform.Find("WaterMaskPlane");
		this.itsWaterMaskRenderer = this.itsWaterMaskPlane.GetComponent<Renderer>();
		this.itsViewMaskRenderer = this.itsTransform.Find("ViewMaskPlane").GetComponent<Renderer>();
		this.itsViewMaskRenderer.enabled = true;
		this.itsWaterRendererN = this.itsWaterPlane.Find("WaterProDaytimeN").GetComponent<Renderer>();
		this.itsWaterRendererR = this.itsWaterPlane.Find("WaterProDaytimeR").GetComponent<Renderer>();
		this.itsAltitude = this.itsTransform.position.y;
		this.itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		this.itsGuiMatrix4 = ScreenManager.GetGuiMatrix(Vector2.zero, 0.25f, 0);
		this.itsWaterRendererN.enabled = true;
	}
	
	public virtual void Update (){
		this.CameraUpdate();
	}
	
	private void CameraUpdate (){
		int waterLevel;
		this.itsAltitude = this.itsTransform.position.y;
		// The check tests mode < 2 so that a fully faded mode 3 is not restarted at 2.
		if (5000 <= this.itsTransform.position.x) {
			if (this.itsUndergroundMode < 2) {
				this.itsUndergroundMode = 2;
				this.itsCamera.clearFlags = CameraClearFlags.SolidColor;
			}
			this.itsWaterStatus = 0f;
		} else {
			// Modes 2 and 3 both drop to 1, so the fade-out starts from whatever level the fade-in
			// had reached.
			if (1 < this.itsUndergroundMode) {
				this.itsUndergroundMode = 1;
				this.itsCamera.clearFlags = CameraClearFlags.Skybox;
			}
			// Let d be the camera height above the water plane. d = 0.15 gives 0, d = 0 gives 0.5,
			// d = -0.15 gives 1, and the result is clamped outside that band.
			this.itsWaterStatus = Mathf.Clamp01((0.15f - (this.itsAltitude - this.itsWaterPlane.position.y)) / 0.3f);
		}
		switch (this.itsUndergroundMode) {
			case 1:
			// The level falls by deltaTime, so a full fade from 1 down to 0 takes one second.
			this.itsUndergroundLevel -= Time.deltaTime;
			if (0f < this.itsUndergroundLevel) {
				RenderSettings.fogColor = Color.Lerp(this.itsFogColorN, this.itsFogColorUG, this.itsUndergroundLevel);
				// Example: at level 0.5 the density is 0.014 + (0.04 - 0.014) * 0.5 = 0.027.
				RenderSettings.fogDensity = this.itsFogDensityN + (this.itsFogDensityUG - this.itsFogDensityN) * this.itsUndergroundLevel;
			} else {
				this.itsUndergroundMode = 0;
				this.itsUndergroundLevel = 0f;
				RenderSettings.fogColor = this.itsFogColorN;
				RenderSettings.fogDensity = this.itsFogDensityN;
			}
			break;
			case 2:
			this.itsUndergroundLevel += Time.deltaTime;
			if (this.itsUndergroundLevel < 1f) {
				RenderSettings.fogColor = Color.Lerp(this.itsFogColorN, this.itsFogColorUG, this.itsUndergroundLevel);
				RenderSettings.fogDensity = this.itsFogDensityN + (this.itsFogDensityUG - this.itsFogDensityN) * this.itsUndergroundLevel;
			} else {
				this.itsUndergroundMode = 3;
				this.itsUndergroundLevel = 1f;
				RenderSettings.fogColor = this.itsFogColorUG;
				RenderSettings.fogDensity = this.itsFogDensityUG;
			}
			break;
			default:
			break;
		}
		// A status of exactly 0 gives level 0 and exactly 1 gives level 3. Values in between give
		// 1 below 0.5 and 2 from 0.5 up.
		if (this.itsWaterStatus == 0f) {
			waterLevel = 0;
		} else if (this.itsWaterStatus == 1f) {
			waterLevel = 3;
		} else {
			waterLevel = this.itsWaterStatus < 0.5f ? 1 : 2;
		}
		// This block runs after the underground fade, so its fog writes take precedence within the
		// same frame.
		switch (waterLevel) {
			case 0:
			if (0 < this.itsWaterMode) {
				this.itsWaterMaskRenderer.enabled = false;
				this.itsWaterRendererN.enabled = true;
				this.itsWaterRendererR.enabled = false;
				RenderSettings.fogColor = this.itsFogColorN;
				RenderSettings.fogDensity = this.itsFogDensityN;
				this.itsWaterMode = waterLevel;
			}
			break;
			case 1:
			case 2:
			// Renderers are swapped only when the level changes, but the fog below is blended on
			// every frame at levels 1 and 2.
			if (waterLevel != this.itsWaterMode) {
				if (waterLevel < 2) {
					this.itsWaterMaskRenderer.enabled = true;
					this.itsWaterRendererN.enabled = true;
					this.itsWaterRendererR.enabled = false;
					if (this.itsWaterMode != 0) {
						RenderSettings.fogColor = this.itsFogColorN;
						RenderSettings.fogDensity = this.itsFogDensityN;
					}
				} else {
					this.itsWaterMaskRenderer.enabled = true;
					this.itsWaterRendererN.enabled = false;
					this.itsWaterRendererR.enabled = true;
					if (this.itsWaterMode < 2) {
						RenderSettings.fogColor = this.itsFogColorUW;
						RenderSettings.fogDensity = this.itsFogDensityUW;
					}
				}
				this.itsWaterMode = waterLevel;
			}
			RenderSettings.fogColor = Color.Lerp(this.itsFogColorN, this.itsFogColorUW, this.itsWaterStatus);
			// Example: a status of 0.5 gives a density of 0.014 + (0.03 - 0.014) * 0.5 = 0.022.
			RenderSettings.fogDensity = this.itsFogDensityN + (this.itsFogDensityUW - this.itsFogDensityN) * this.itsWaterStatus;
			break;
			case 3:
			if (this.itsWaterMode < 3) {
				this.itsWaterMaskRenderer.enabled = true;
				this.itsWaterRendererN.enabled = false;
				this.itsWaterRendererR.enabled = true;
				RenderSettings.fogColor = this.itsFogColorUW;
				RenderSettings.fogDensity = this.itsFogDensityUW;
				this.itsWaterMode = waterLevel;
			}
			break;
			default:
			break;
		}
		// The statics are published after all state changes, so readers see this frame's values.
		CameraViewController.itsViewPoint = this.itsTransform.position;
		CameraViewController.itsViewDirection = this.itsTransform.forward;
		CameraViewController.itsGroundAltitude = this.itsAltitude - this.itsAltitudeOffset;
		CameraViewController.itsWaterDepth = this.itsWaterStatus;
	}
	
	/// <summary>
	/// This runs after Update, so it uses the water mode CameraUpdate just chose.
	/// </summary>
	public virtual void LateUpdate (){
		switch (this.itsWaterMode) {
			case 0:
			case 3:
			Vector3 waterLocalMaskPosition = this.itsWaterMaskPlane.localPosition;
			// At modes 0 and 3 the mask plane returns to the camera's local height 0.
			waterLocalMaskPosition.y = 0f;
			this.itsWaterMaskPlane.localPosition = waterLocalMaskPosition;
			break;
			case 1:
			case 2:
			// At partial submersion the mask plane is held 0.5 below the water surface in world
			// space.
			float waterMaskPosition = this.itsWaterPlane.position.y - 0.5f;
			Vector3 waterTargetMaskPosition = this.itsWaterMaskPlane.position;
			waterTargetMaskPosition.y = waterMaskPosition;
			this.itsWaterMaskPlane.position = waterTargetMaskPosition;
			break;
			default:
			break;
		}
	}
	
	public virtual void OnGUI (){
		if (0 < this.itsViewMode) {
			useGUILayout = false;
			GUI.matrix = this.itsGuiMatrix;
			GUI.DrawTexture(new Rect(832f, 504f, 96f, 64f), this.itsCompassBasePicture, ScaleMode.ScaleToFit);
			// Altitudes outside -10.4 to 40.4 draw the out-of-range picture pinned at the bottom
			// or top of the gauge.
			if (CameraViewController.itsGroundAltitude < -10.4f) {
				GUI.DrawTexture(new Rect(834f, 558f, 12f, 6f), this.itsCompassAltitudeOutPicture, ScaleMode.ScaleToFit);
			} else {
				if (40.4f < CameraViewController.itsGroundAltitude) {
					GUI.DrawTexture(new Rect(834f, 508f, 12f, 6f), this.itsCompassAltitudeOutPicture, ScaleMode.ScaleToFit);
				} else {
					GUI.matrix = this.itsGuiMatrix4;
					// In quarter-scale space x 3336 equals 834 at base scale, and y (548 - alt) *
					// 4 equals 548 - alt. So an altitude of 10 puts the marker at base y 538.
					GUI.DrawTexture(new Rect(3336f, (548 - CameraViewController.itsGroundAltitude) * 4, 48f, 24f), this.itsCompassAltitudePicture, ScaleMode.ScaleToFit);
				}
			}
			Vector2 compassPivot = new Vector2(0.93333f, 0.89333f);
			// The rotation is the negative of the camera yaw, so the north picture turns against
			// the camera's heading.
			float compassAngle = -this.itsTransform.eulerAngles.y;
			GUI.matrix = ScreenManager.GetGuiMatrix(compassPivot, 0.5f, compassAngle);
			GUI.DrawTexture(new Rect(-16f, -48f, 32f, 96f), this.itsCompassNorthPicture, ScaleMode.ScaleToFit);
		}
	}
	
	/// <summary>
	/// Snaps the underground fog straight to its end state instead of fading. It resets the water
	/// mode to 0, so the next CameraUpdate reapplies renderers and fog for the current depth.
	/// </summary>
	public virtual void ViewEnable (){
		if (this.itsViewMode == 0) {
			this.itsViewMode = 1;
			this.itsViewMaskRenderer.enabled = false;
			if (5000 <= this.itsTransform.position.x) {
				this.itsUndergroundMode = 3;
				this.itsUndergroundLevel = 1f;
				RenderSettings.fogColor = this.itsFogColorUG;
				RenderSettings.fogDensity = this.itsFogDensityUG;
			} else {
				this.itsUndergroundMode = 0;
				this.itsUndergroundLevel = 0f;
				RenderSettings.fogColor = this.itsFogColorN;
				RenderSettings.fogDensity = this.itsFogDensityN;
			}
			if (0 < this.itsWaterMode) {
				this.itsWaterMaskRenderer.enabled = false;
				if (1 < this.itsWaterMode) {
					this.itsWaterRendererN.enabled = true;
					this.itsWaterRendererR.enabled = false;
				}
				this.itsWaterMode = 0;
			}
		}
	}
	
	public virtual void ViewDisable (){
		// Only a view mode of 1 is reverted, and the view mask is shown again.
		if (this.itsViewMode == 1) {
			this.itsViewMode = 0;
			this.itsViewMaskRenderer.enabled = true;
		}
	}
	
	/// <summary>
	/// The flag makes repeated calls with the same value do nothing. CameraUpdate still rewrites
	/// fogDensity while fading or partly submerged.
	/// </summary>
	public virtual void FogClear (bool theValue){
		if (theValue) {
			if (!this.itsFogClearMode) {
				this.itsFogClearMode = true;
				RenderSettings.fogDensity = this.itsFogDensityC;
				this.itsCamera.farClipPlane = this.itsClipPlaneC;
				this.itsOffshoreRenderer.enabled = true;
			}
		} else {
			if (this.itsFogClearMode) {
				this.itsFogClearMode = false;
				RenderSettings.fogDensity = this.itsFogDensityN;
				this.itsCamera.farClipPlane = this.itsClipPlaneN;
				this.itsOffshoreRenderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Clears fog and recomputes at once, so the static fields reflect a new position before the
	/// next Update.
	/// </summary>
	public static void CameraMoved (){
		CameraViewController.itsController.FogClear(false);
		CameraViewController.itsController.CameraUpdate();
	}
	
	/// <summary>
	/// Only the scale-1 matrix is replaced, and itsGuiMatrix4 stays as Start built it.
	/// </summary>
	public virtual void ChangeGuiMatrix (Matrix4x4 theGuiMatrix){
		this.itsGuiMatrix = theGuiMatrix;
	}
}
