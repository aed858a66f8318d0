/*
 * Raises and lowers a pole under this object and switches the beam on its head to match the
 * terminal status. Phase 0 is lowered at local Y -10, 1 is rising, 2 is raised and 3 is lowering;
 * GoUp and GoDown start motion only from the matching resting phase. While the pole is raised,
 * Update compares the wanted terminal status with the beam state and calls BeamOn or BeamOff only
 * when they differ. SetStatus jumps straight to a resting state without animation and turns the
 * beam off when it lowers the pole.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerStationController : MonoBehaviour
{
	private Transform itsTransform;

	private Transform itsPoleTransform;

	private PowerStationBeamController itsBeamController;

	private float itsPolePosition;

	private bool itsBeamStatus;

	private bool itsTerminalStatus;

	private int itsPhase;

	public virtual void Awake()
	{
		itsTransform = transform;
		// The pole starts fully lowered; Start moves the transform to match.
		itsPolePosition = -10f;
		itsBeamStatus = false;
		itsTerminalStatus = false;
		itsPhase = 0;
	}

	public virtual void Start()
	{
		itsPoleTransform = itsTransform.Find("PowerStationPole");
		Vector3 localPosition = itsPoleTransform.localPosition;
		localPosition.y = -10f;
		itsPoleTransform.localPosition = localPosition;
		itsBeamController = itsPoleTransform.Find("PowerStationHead").GetComponent<PowerStationBeamController>();
	}

	public virtual void Update()
	{
		switch (itsPhase)
		{
			// The beam switches only here in phase 2, so a terminal change made while the pole
			// moves waits until the pole is up.
			case 2:
				if (itsBeamStatus)
				{
					if (!itsTerminalStatus)
					{
						itsBeamController.BeamOff();
						itsBeamStatus = false;
					}
				}
				else if (itsTerminalStatus)
				{
					itsBeamController.BeamOn();
					itsBeamStatus = true;
				}
				break;
			default:
				return;
			case 0:
				break;
			case 1:
			{
				// At 1 unit per second, the 10-unit rise from -10 to 0 takes 10 seconds, and so
				// does the descent.
				itsPolePosition += Time.deltaTime;
				if (0f < itsPolePosition)
				{
					itsPolePosition = 0f;
					itsPhase = 2;
				}
				Vector3 localPosition = itsPoleTransform.localPosition;
				localPosition.y = itsPolePosition;
				itsPoleTransform.localPosition = localPosition;
				break;
			}
			case 3:
			{
				itsPolePosition -= Time.deltaTime;
				if (itsPolePosition < -10f)
				{
					itsPolePosition = -10f;
					itsPhase = 0;
				}
				Vector3 localPosition = itsPoleTransform.localPosition;
				localPosition.y = itsPolePosition;
				itsPoleTransform.localPosition = localPosition;
				break;
			}
		}
	}

	public virtual void GoUp()
	{
		if (itsPhase == 0)
		{
			itsPhase = 1;
		}
	}

	public virtual void GoDown()
	{
		if (itsPhase == 2)
		{
			// The beam goes off before the descent, so it is never drawn while the pole moves.
			if (itsBeamStatus)
			{
				itsBeamController.BeamOff();
				itsBeamStatus = false;
			}
			itsPhase = 3;
		}
	}

	public virtual void SetTerminalStatus(bool theValue)
	{
		itsTerminalStatus = theValue;
	}

	public virtual void SetStatus(bool theHostValue, bool theTerminalValue)
	{
		if (theHostValue)
		{
			// The jump to raised does not turn the beam on; the next Update in phase 2 does that
			// if the terminal status is true.
			if (itsPhase != 2)
			{
				itsPolePosition = 0f;
				Vector3 localPosition = itsPoleTransform.localPosition;
				localPosition.y = itsPolePosition;
				itsPoleTransform.localPosition = localPosition;
				itsPhase = 2;
			}
		}
		else if (itsPhase != 0)
		{
			itsPolePosition = -10f;
			Vector3 localPosition = itsPoleTransform.localPosition;
			localPosition.y = itsPolePosition;
			itsPoleTransform.localPosition = localPosition;
			if (itsBeamStatus)
			{
				itsBeamController.BeamOff();
				itsBeamStatus = false;
			}
			itsPhase = 0;
		}
		itsTerminalStatus = theTerminalValue;
	}
}
