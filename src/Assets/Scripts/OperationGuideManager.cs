/*
 * Shows a small guide button in the GUI, and a click on it animates the guide picture growing out
 * of the button's rectangle into a large clickable panel. A click on the panel shrinks the picture
 * back into the button. itsPhase drives both methods: 0 means hidden, 1 means the button is shown,
 * 2 means growing, 3 means the full panel is shown and 4 means shrinking. OnGUI turns clicks into
 * phase changes, and Update moves itsDisplayScale between 0 and 1 and ends each animation.
 * GuideEnable and GuideDisable let other code show or hide the guide from outside.
 */
using UnityEngine;

[System.Serializable]
public class OperationGuideManager : MonoBehaviour
{
	public Texture2D itsGuidePicture;
	public GUIStyle itsGuideStyle;
	public GUIStyle itsButtonStyle;
	/// <summary>
	/// Phase of the guide, 0 to 4, as the overview describes; it is written by Update, OnGUI,
	/// GuideEnable and GuideDisable.
	/// </summary>
	private int itsPhase;
	/// <summary>
	/// Animation progress: 0 is the button rectangle and 1 is the full guide rectangle.
	/// </summary>
	private float itsDisplayScale;
	private Matrix4x4 itsGuiMatrix;
	public virtual void Awake()
	{
		itsPhase = 0;
		itsDisplayScale = 0;
	}
	public virtual void Start()
	{
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	public virtual void Update()
	{
		int thePhase = itsPhase;
		if (thePhase == 2)
		{
			// At 2.5 per second, growing from 0 to 1 takes about 0.4 s.
			itsDisplayScale += (2.5f * Time.deltaTime);
			if (1 < itsDisplayScale)
			{
				itsDisplayScale = 1;
				itsPhase = 3;
			}
		}
		else 
		{
			if (thePhase == 4)
			{
				itsDisplayScale -= (2.5f * Time.deltaTime);
				if (itsDisplayScale < 0)
				{
					itsDisplayScale = 0;
					itsPhase = 1;
				}
			}
		}
	}
	public virtual void OnGUI()
	{
		int theLeft;
		int theTop;
		int theWidth;
		int theHeight;
		GUI.matrix = itsGuiMatrix;
		int thePhase = itsPhase;
		if (thePhase == 1)
		{
			if (GUI.Button(new Rect(905, 0, 55, 19), string.Empty, itsButtonStyle))
				itsPhase = 2;
		}
		else 
		{
			if (thePhase == 3)
			{
				if (GUI.Button(new Rect(288, 150, 383, 299), string.Empty, itsGuideStyle))
					itsPhase = 4;
			}
			else 
			{
				if (thePhase == 0)
					return;
				// The picture's rectangle is interpolated from the button rectangle (905,0,55,19)
				// to the panel rectangle (288,150,383,299). For example, a scale of 0.5 gives a
				// left edge of Lerp(905,288,0.5) = 596.5, which is truncated to 596.
				theLeft = (int)Mathf.Lerp(905, 288, itsDisplayScale);
				theTop = (int)Mathf.Lerp(0, 150, itsDisplayScale);
				theWidth = (int)Mathf.Lerp(55, 383, itsDisplayScale);
				theHeight = (int)Mathf.Lerp(19, 299, itsDisplayScale);
				GUI.DrawTexture(new Rect(theLeft, theTop, theWidth, theHeight), itsGuidePicture, ScaleMode.StretchToFill);
			}
		}
	}
	public virtual void GuideEnable()
	{
		// Only a hidden guide is enabled, so a guide that is already shown or animating keeps its
		// current phase.
		if (itsPhase == 0)
			itsPhase = 1;
	}
	public virtual void GuideDisable()
	{
		itsPhase = 0;
		itsDisplayScale = 0;
	}
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
