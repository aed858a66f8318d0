/*
 * Runs a panel of seven knobs and a push button. Clicking a knob through TerraceSwTrigger flips it
 * up or down. Pressing the button, from the right spot, sends the raised knobs to the fountain as
 * a bit pattern, and entering four set patterns in a row opens the gate. itsPhase holds the panel
 * state: 0 is idle, 1 means knobs are moving, 2 means the button is going in, 3 means it is held
 * for 8 s, and 4 means it is coming back out. Each knob has its own state: 0 is down at -15
 * degrees, 1 is rising, 2 is up at 15, and 3 is falling. Knobs can be flipped only while itsPhase
 * is below 2, so they cannot change once the button is pressed. PlayerMoved cancels the held state
 * and resets everything.
 */
using UnityEngine;

[System.Serializable]
public class TerraceSwController : MonoBehaviour
{
	public FountainController itsFountainController;
	public TerraceGateController itsGateController;
	/// <summary>
	/// Must hold seven assigned transforms, because ResetKnobs in Awake writes to each of them.
	/// </summary>
	public Transform[] itsKnobTransform = new Transform[7];

	private Transform itsTransform;
	private Transform itsParentTransform;
	private int itsPhase;
	private int[] itsKnobPhase;
	private float[] itsKnobPosition;
	private float itsButtonPosition;
	private int itsGateCount;
	/// <summary>
	/// The four patterns that must be entered in order to open the gate; itsGateCount is the index
	/// of the next one expected.
	/// </summary>
	private int[] itsGateKey;
	public virtual void Awake()
	{
		itsTransform = transform;
		// The grandparent is the reference frame for the position check in OnMouseDown.
		itsParentTransform = itsTransform.parent.parent;
		itsKnobPhase = new int[7];
		itsKnobPosition = new float[7];
		// The knob arrays must be allocated before this call, because ResetKnobs writes to them.
		ResetKnobs();
		itsGateKey = new int[4];
		itsGateKey[0] = 62;
		itsGateKey[1] = 38;
		itsGateKey[2] = 112;
		itsGateKey[3] = 53;
	}
	public virtual void Update()
	{
		int thePattern;
		int theIndex;
		int thePhase = itsPhase;
		if (thePhase == 0)
			return;
		int theKnobPhase;
		Vector3 theAngles;
		Vector3 thePosition;
		if (thePhase == 1)
		{
			theIndex = 0;
			for (; theIndex < 7; theIndex++)
			{
				theKnobPhase = itsKnobPhase[theIndex];
				if (theKnobPhase == 1)
				{
					// At 60 degrees per second, a knob covers its 30-degree travel in 0.5 s.
					itsKnobPosition[theIndex] = (itsKnobPosition[theIndex] + (60 * Time.deltaTime));
					if (15 < itsKnobPosition[theIndex])
					{
						itsKnobPosition[theIndex] = 15;
						itsKnobPhase[theIndex] = 2;
						// Each knob that finishes rechecks the panel and returns it to idle once
						// no knob is still moving.
						TestPhase();
					}
					theAngles = itsKnobTransform[theIndex].localEulerAngles;
					theAngles.x = itsKnobPosition[theIndex];
					itsKnobTransform[theIndex].localEulerAngles = theAngles;
				}
				else 
				{
					if (theKnobPhase == 3)
					{
						itsKnobPosition[theIndex] = (itsKnobPosition[theIndex] - (60 * Time.deltaTime));
						if (itsKnobPosition[theIndex] < -15)
						{
							itsKnobPosition[theIndex] = -15;
							itsKnobPhase[theIndex] = 0;
							TestPhase();
						}
						theAngles = itsKnobTransform[theIndex].localEulerAngles;
						theAngles.x = itsKnobPosition[theIndex];
						itsKnobTransform[theIndex].localEulerAngles = theAngles;
					}
				}
			}
		}
		else 
		{
			if (thePhase == 2)
			{
				// At 0.1 per second, the 0.01 travel takes 0.1 s; the knobs are read only once the
				// button is fully in.
				itsButtonPosition += (0.1f * Time.deltaTime);
				if (0.01f < itsButtonPosition)
				{
					itsButtonPosition = 0.01f;
					thePattern = 0;
					theIndex = 0;
					for (; theIndex < 7; theIndex++)
						if (itsKnobPhase[theIndex] == 2)
							thePattern = (int)(thePattern + Mathf.Pow(2, theIndex));
					if (0 < thePattern)
					{
						itsFountainController.Activate(thePattern);
						TestGate(thePattern);
						itsPhase = 3;
						StartCoroutine(ButtonHold());
					}
					else 
					{
						itsPhase = 4;
					}
				}
				thePosition = itsTransform.localPosition;
				thePosition.z = itsButtonPosition;
				itsTransform.localPosition = thePosition;
			}
			else 
			{
				if (thePhase == 4)
				{
					// At 0.05 per second, the button takes 0.2 s to come back out.
					itsButtonPosition -= (0.05f * Time.deltaTime);
					if (itsButtonPosition < 0)
					{
						itsButtonPosition = 0;
						itsPhase = 0;
					}
					thePosition = itsTransform.localPosition;
					thePosition.z = itsButtonPosition;
					itsTransform.localPosition = thePosition;
				}
			}
		}
	}
	private void TestGate(int theFountainPattern)
	{
		// A matching pattern moves on to the next key, and after the fourth match the gate opens
		// and the count starts over. Any other pattern resets the count to 0.
		if (theFountainPattern == itsGateKey[itsGateCount])
		{
			if (itsGateCount < 3)
				itsGateCount++;
			else 
			{
				itsGateCount = 0;
				itsGateController.OpenGate();
			}
		}
		else 
		{
			itsGateCount = 0;
		}
	}
	private void TestPhase()
	{
		int theIndex;
		bool isSettled;
		isSettled = true;
		theIndex = 0;
		for (; theIndex < 7; theIndex++)
			if (itsKnobPhase[theIndex] == 1 || itsKnobPhase[theIndex] == 3)
				isSettled = false;
		if (isSettled)
			itsPhase = 0;
	}
	private System.Collections.IEnumerator ButtonHold()
	{
		// The button stays held for 8 s and then comes back out through phase 4.
		yield return new WaitForSeconds(8);
		itsPhase = 4;
	}
	public virtual void OnMouseDown()
	{
		Vector3 theOffset;
		// The view point is expressed in the grandparent's frame relative to the point (0, 1.5,
		// -0.7). It must be within 0.7 units of that point and on its negative z side (an angle to
		// forward above 90 degrees), and the panel must be idle.
		theOffset = itsParentTransform.InverseTransformPoint(CameraViewController.itsViewPoint) - new Vector3(0, 1.5f, (-0.7f));
		if (theOffset.magnitude < 0.7f && 90 < Vector3.Angle(theOffset, Vector3.forward) && itsPhase == 0)
			itsPhase = 2;
	}
	public virtual void PlayerMoved()
	{
		// Stopping the coroutines cancels any pending ButtonHold, so it cannot later push the
		// reset panel into phase 4.
		StopAllCoroutines();
		ResetKnobs();
	}
	/// <summary>
	/// Puts every knob down, the button out, the panel idle and the gate key progress back to the
	/// start.
	/// </summary>
	private void ResetKnobs()
	{
		int theIndex;
		itsPhase = 0;
		theIndex = 0;
		Vector3 theAngles;
		Vector3 thePosition;
		for (; theIndex < 7; theIndex++)
		{
			itsKnobPhase[theIndex] = 0;
			itsKnobPosition[theIndex] = -15;
			theAngles = itsKnobTransform[theIndex].localEulerAngles;
			theAngles.x = itsKnobPosition[theIndex];
			itsKnobTransform[theIndex].localEulerAngles = theAngles;
		}
		itsButtonPosition = 0;
		thePosition = itsTransform.localPosition;
		thePosition.z = itsButtonPosition;
		itsTransform.localPosition = thePosition;
		itsGateCount = 0;
	}
	public virtual void ToggleKnob(int theKnobIndex)
	{
		// Knobs cannot be flipped while the button is in, held or coming back out. A knob that is
		// already moving ignores the click because only phases 0 and 2 are handled.
		if (itsPhase < 2)
		{
			int theKnobPhase = itsKnobPhase[theKnobIndex];
			if (theKnobPhase == 0)
			{
				itsKnobPhase[theKnobIndex] = 1;
				itsPhase = 1;
			}
			else 
			{
				if (theKnobPhase == 2)
				{
					itsKnobPhase[theKnobIndex] = 3;
					itsPhase = 1;
				}
			}
		}
	}
}
