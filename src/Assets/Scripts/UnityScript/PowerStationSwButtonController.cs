/*
 * Moves a press button's local Y through phases and reports a completed press to its owning
 * PowerStationSwController with a fraction. Awake leaves phase 9, in which Update and clicks do
 * nothing, so the owner must call SetOwner and then ButtonReset or ButtonHold. In counter mode
 * ButtonStart raises the button and lets it sink slowly as a countdown; otherwise it raises the
 * button and waits in phase 5. A click in phase 2 or 5 drives it down fast, and reaching -0.03 in
 * phase 2 or 3 moves it to the inert phase 7 and calls ButtonTrigger.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerStationSwButtonController : MonoBehaviour
{
	private Transform itsTransform;

	private PowerStationSwController itsOwner;

	private int itsButtonId;

	private float itsButtonPosY;

	private float itsRemainTime;

	private int itsPhase;

	public virtual void Awake()
	{
		itsTransform = transform;
		itsButtonPosY = 0f;
		itsPhase = 9;
	}

	public virtual void Update()
	{
		switch (itsPhase)
		{
			case 0:
				break;
			case 1:
			{
				// Starting from the reset depth of -0.033, rising at 0.1 per second reaches 0 in
				// 0.33 seconds.
				itsButtonPosY += 0.1f * Time.deltaTime;
				if (0f < itsButtonPosY)
				{
					itsButtonPosY = 0f;
					itsPhase = 2;
				}
				Vector3 localPosition = itsTransform.localPosition;
				localPosition.y = itsButtonPosY;
				itsTransform.localPosition = localPosition;
				break;
			}
			case 2:
			{
				// Sinking 0.03 at 0.03 per second takes one second, which works as a one-second
				// countdown.
				itsButtonPosY -= 0.03f * Time.deltaTime;
				if (itsButtonPosY < -0.03f)
				{
					itsButtonPosY = -0.03f;
					itsPhase = 7;
					// Bottoming out without a click passes the 0 that ButtonStart stored.
					itsOwner.ButtonTrigger(itsRemainTime);
				}
				Vector3 localPosition = itsTransform.localPosition;
				localPosition.y = itsButtonPosY;
				itsTransform.localPosition = localPosition;
				break;
			}
			case 3:
			{
				// A fast press at 0.5 per second travels from 0 to the bottom in 0.06 seconds.
				itsButtonPosY -= 0.5f * Time.deltaTime;
				if (itsButtonPosY < -0.03f)
				{
					itsButtonPosY = -0.03f;
					itsPhase = 7;
					itsOwner.ButtonTrigger(itsRemainTime);
				}
				Vector3 localPosition = itsTransform.localPosition;
				localPosition.y = itsButtonPosY;
				itsTransform.localPosition = localPosition;
				break;
			}
			case 4:
			{
				itsButtonPosY += 0.1f * Time.deltaTime;
				if (0f < itsButtonPosY)
				{
					itsButtonPosY = 0f;
					itsPhase = 5;
				}
				Vector3 localPosition = itsTransform.localPosition;
				localPosition.y = itsButtonPosY;
				itsTransform.localPosition = localPosition;
				break;
			}
		}
	}

	public virtual void OnMouseDown()
	{
		// A click counts only when the viewpoint is within 3 units of the button.
		if ((CameraViewController.itsViewPoint - itsTransform.position).magnitude < 3f)
		{
			switch (itsPhase)
			{
				default:
					return;
				case 2:
					// The fraction of the countdown left: at Y -0.012 this is (-0.012 + 0.03) /
					// 0.03 = 0.6; in phase 5 the stored value is kept.
					itsRemainTime = Mathf.Clamp01((itsButtonPosY + 0.03f) / 0.03f);
					break;
				case 5:
					break;
			}
			itsPhase = 3;
		}
	}

	public virtual void ButtonStart(bool theCounterMode)
	{
		if (itsPhase == 0)
		{
			itsRemainTime = 0f;
			itsPhase = ((!theCounterMode) ? 4 : 1);
		}
	}

	public virtual void ButtonHold()
	{
		itsButtonPosY = 0f;
		Vector3 localPosition = itsTransform.localPosition;
		localPosition.y = itsButtonPosY;
		itsTransform.localPosition = localPosition;
		itsPhase = 5;
	}

	public virtual void ButtonReset()
	{
		// Slightly below the -0.03 depth at which a press counts as complete.
		itsButtonPosY = -0.033f;
		Vector3 localPosition = itsTransform.localPosition;
		localPosition.y = itsButtonPosY;
		itsTransform.localPosition = localPosition;
		itsPhase = 0;
	}

	public virtual void SetOwner(PowerStationSwController theOwner, int theButtonId)
	{
		itsOwner = theOwner;
		itsButtonId = theButtonId;
	}
}
