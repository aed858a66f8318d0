/*
 * Shows one timed text message at a time on a fixed GUI panel. Callers reach it through static
 * methods that forward to the single stored instance. OpenMessage returns a key that grows by one
 * with each accepted message, and it returns 0 when a message is still showing. CloseMessage
 * closes the current message only when given that message's key, so an old key cannot close a
 * newer message. ClearMessage closes whatever is showing. OnGUI draws the message until its time
 * limit passes and then clears the flag.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMessageManager : MonoBehaviour
{
	public Texture2D itsMessageBasePicture;
	public GUIStyle itsMessageStyle;
	
	[System.NonSerialized]
	private static PlayerMessageManager itsInstance;
	private int itsMessageCount;
	private string itsMessageString;
	/// <summary>
	/// Value of Time.time at which the message expires, or infinity for a message with no time
	/// limit.
	/// </summary>
	private float itsMessageLimit;
	private bool itsMessageFlag;
	private Matrix4x4 itsGuiMatrix;
	public virtual void Awake()
	{
		// The first instance to wake becomes the shared target of the static methods, and later
		// instances are never used by them.
		if (!itsInstance)
			itsInstance = this;
	}
	public virtual void Start()
	{
		itsMessageCount = 0;
		itsMessageLimit = 0;
		itsMessageFlag = false;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	public virtual void OnGUI()
	{
		if (itsMessageFlag)
		{
			if (Time.time < itsMessageLimit)
			{
				useGUILayout = false;
				GUI.matrix = itsGuiMatrix;
				GUI.DrawTexture(new Rect(240, 504, 480, 64), itsMessageBasePicture, ScaleMode.ScaleAndCrop);
				GUI.Label(new Rect(250, 513, 460, 56), itsMessageString, itsMessageStyle);
			}
			else 
			{
				itsMessageFlag = false;
			}
		}
	}
	public static int OpenMessage(string theMessage, float theTime)
	{
		return itsInstance.SetMessage(theMessage, theTime);
	}
	private int SetMessage(string theMessage, float theTime)
	{
		int theKey;
		if (!itsMessageFlag)
		{
			itsMessageString = theMessage;
			// A time of zero or less means the message stays until it is closed; otherwise it
			// expires theTime seconds from now.
			itsMessageLimit = ((0 >= theTime) ? Mathf.Infinity : Time.time + theTime);
			// Each accepted message gets the next key, so after the first message the current key
			// is never 0, and the 0 returned on a refusal can never close a message.
			itsMessageCount++;
			itsMessageFlag = true;
			theKey = itsMessageCount;
		}
		else 
		{
			theKey = 0;
		}
		return theKey;
	}
	public static void CloseMessage(int theKey)
	{
		itsInstance.ResetMessage(theKey);
	}
	private void ResetMessage(int theKey)
	{
		// The key must match the latest message, so a caller whose message already expired cannot
		// close a message opened later.
		if (itsMessageFlag && theKey == itsMessageCount)
			itsMessageFlag = false;
	}
	public static void ClearMessage()
	{
		itsInstance.ForceResetMessage();
	}
	private void ForceResetMessage()
	{
		itsMessageFlag = false;
	}
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
}
