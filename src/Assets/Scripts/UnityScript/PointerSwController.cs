/*
 * Tilts this object's X euler angle like a spring-loaded knob, driven by mouse input. A click from
 * a viewpoint close behind the parent tilts it down to -15 and holds it there. Releasing the mouse
 * or leaving the object springs it up past rest to 3 and then settles it at 0. GetStatus reports
 * true while held or springing up, and PlayerMoved snaps it back to rest.
 */
using System;
using UnityEngine;

[Serializable]
public class PointerSwController : MonoBehaviour
{
	private Transform itsTransform;

	private Transform itsParentTransform;

	private float itsKnobPosition;

	/// <summary>
	/// Phases: 0 rest, 1 tilting down, 2 held at -15, 3 springing up to 3, 4 settling back to 0.
	/// </summary>
	private int itsPhase;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsParentTransform = itsTransform.parent;
		itsKnobPosition = 0f;
		itsPhase = 0;
	}

	public virtual void Update()
	{
		switch (itsPhase)
		{
			case 0:
				break;
			case 1:
			{
				// At 75 degrees per second the 15-degree tilt takes 0.2 seconds.
				itsKnobPosition -= 75f * Time.deltaTime;
				if (itsKnobPosition < -15f)
				{
					itsKnobPosition = -15f;
					itsPhase = 2;
				}
				Vector3 eulerAngles = itsTransform.eulerAngles;
				eulerAngles.x = itsKnobPosition;
				itsTransform.eulerAngles = eulerAngles;
				break;
			}
			case 3:
			{
				// At 150 degrees per second, -15 to 3 takes 0.12 seconds and 3 back to 0 takes
				// 0.02 seconds.
				itsKnobPosition += 150f * Time.deltaTime;
				if (3f < itsKnobPosition)
				{
					itsKnobPosition = 3f;
					itsPhase = 4;
				}
				Vector3 eulerAngles = itsTransform.eulerAngles;
				eulerAngles.x = itsKnobPosition;
				itsTransform.eulerAngles = eulerAngles;
				break;
			}
			case 4:
			{
				itsKnobPosition -= 150f * Time.deltaTime;
				if (itsKnobPosition < 0f)
				{
					itsKnobPosition = 0f;
					itsPhase = 0;
				}
				Vector3 eulerAngles = itsTransform.eulerAngles;
				eulerAngles.x = itsKnobPosition;
				itsTransform.eulerAngles = eulerAngles;
				break;
			}
		}
	}

	public virtual void OnMouseDown()
	{
		Vector3 theLocalPosition;
		theLocalPosition = itsParentTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
		// The viewpoint, in parent space, must be under 2 units away and over 120 degrees from the
		// parent's forward axis, so behind it; only a knob at rest accepts the click.
		if (theLocalPosition.magnitude < 2f && 120f < Vector3.Angle(theLocalPosition, Vector3.forward) && itsPhase == 0)
		{
			itsPhase = 1;
		}
	}

	public virtual void OnMouseUp()
	{
		// Release during the tilt or the hold starts the spring-back; in other phases it does
		// nothing.
		switch (itsPhase)
		{
			default:
				return;
			case 1:
			case 2:
				break;
		}
		itsPhase = 3;
	}

	public virtual void OnMouseExit()
	{
		switch (itsPhase)
		{
			default:
				return;
			case 1:
			case 2:
				break;
		}
		itsPhase = 3;
	}

	public virtual void PlayerMoved()
	{
		if (itsPhase != 0)
		{
			itsKnobPosition = 0f;
			Vector3 eulerAngles = itsTransform.eulerAngles;
			eulerAngles.x = itsKnobPosition;
			itsTransform.eulerAngles = eulerAngles;
			itsPhase = 0;
		}
	}

	public virtual bool GetStatus()
	{
		// Phase 3 also counts as on, so the status stays true until the knob passes 3 on its way
		// back.
		bool result = itsPhase == 2;
		if (!result)
		{
			result = itsPhase == 3;
		}
		return result;
	}
}
