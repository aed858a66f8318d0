/*
 * Swings a gate about its local y axis from 12.5 degrees (closed) to -12.5 degrees (open) and
 * back. itsGatePhase holds the state: 0 is closed and idle, 1 is opening, 2 is open and waiting,
 * and 3 is closing. OpenGate starts the cycle only from phase 0, and Update animates it at 30
 * degrees per second, so each swing takes about 0.83 s. The gate stays open until the view point
 * is more than 20 units from it. PlayerMoved snaps the gate shut at once, and RefPhase reports the
 * phase to other code.
 */
using UnityEngine;

[System.Serializable]
public class TerraceGateController : MonoBehaviour
{
	private Transform itsTransform;
	/// <summary>
	/// World position captured in Awake, used as the reference point for the distance check in
	/// phase 2.
	/// </summary>
	private Vector3 itsPosition;
	private int itsGatePhase;
	/// <summary>
	/// Current local y angle of the gate in degrees.
	/// </summary>
	private float itsGatePos;
	public virtual void Awake()
	{
		itsTransform = transform;
		itsPosition = itsTransform.position;
		itsGatePhase = 0;
		itsGatePos = 12.5f;
	}
	public virtual void Update()
	{
		int thePhase = itsGatePhase;
		if (thePhase == 0)
			return;
		Vector3 theAngles;
		if (thePhase == 2)
		{
			// The gate closes only after the view point moves more than 20 units away, so it stays
			// open while the player is near.
			if (20 < (CameraViewController.itsViewPoint - itsPosition).magnitude)
				itsGatePhase = 3;
		}
		else 
		{
			if (thePhase == 1)
			{
				itsGatePos -= (30 * Time.deltaTime);
				// The last step is clamped to exactly -12.5 so the open angle does not drift with
				// the frame time.
				if (-12.5f < itsGatePos)
				{
					theAngles = itsTransform.localEulerAngles;
					theAngles.y = itsGatePos;
					itsTransform.localEulerAngles = theAngles;
				}
				else 
				{
					itsGatePos = -12.5f;
					theAngles = itsTransform.localEulerAngles;
					theAngles.y = itsGatePos;
					itsTransform.localEulerAngles = theAngles;
					itsGatePhase = 2;
				}
			}
			else 
			{
				if (thePhase == 3)
				{
					itsGatePos += (30 * Time.deltaTime);
					if (itsGatePos < 12.5f)
					{
						theAngles = itsTransform.localEulerAngles;
						theAngles.y = itsGatePos;
						itsTransform.localEulerAngles = theAngles;
					}
					else 
					{
						itsGatePos = 12.5f;
						theAngles = itsTransform.localEulerAngles;
						theAngles.y = itsGatePos;
						itsTransform.localEulerAngles = theAngles;
						itsGatePhase = 0;
					}
				}
			}
		}
	}
	public virtual void OpenGate()
	{
		if (itsGatePhase == 0)
			itsGatePhase = 1;
	}
	public virtual void PlayerMoved()
	{
		// Any gate that is not idle snaps straight back to the closed angle and phase, with no
		// animation.
		if (itsGatePhase != 0)
		{
			itsGatePos = 12.5f;
			Vector3 theAngles = itsTransform.localEulerAngles;
			theAngles.y = itsGatePos;
			itsTransform.localEulerAngles = theAngles;
			itsGatePhase = 0;
		}
	}
	public virtual int RefPhase()
	{
		return itsGatePhase;
	}
}
