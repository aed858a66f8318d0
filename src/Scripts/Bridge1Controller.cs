/*
 * Drives the z angle of the child named Bridge1Act between 0 and -10 degrees through a four-value
 * phase: 0 rests at -10, 1 moves toward 0, 2 rests at 0, and 3 moves toward -10. StartBascule must
 * run first, because it looks up the child and snaps it to a rest state. CloseBascule and
 * OpenBascule start a move only from the matching rest phase. Update then advances the move each
 * frame, clamps the end angle and sets the next rest phase.
 */
using UnityEngine;

[System.Serializable]
public class Bridge1Controller : MonoBehaviour
{
	// Private
	Transform itsTransform ;
	Transform itsBasculeTransform ;
	int itsBasculePhase ;
	float itsBasculePos ;

	// This function is called when the script
	// instance is being loaded
	public void Awake ()
	{
		itsTransform = transform ; 
	}

	// Update is called once per frame
	public void Update ()
	{
		Vector3 aAngles ;
		switch (itsBasculePhase)
		{
		case 1 :
			// Moves at 10 degrees per second up to -5, then at 2 per second, so from -10 the first
			// half takes 0.5 s and the second half takes 2.5 s.
			itsBasculePos = itsBasculePos + 
			 ((itsBasculePos <= -5) ? 10 : 2)
			 * Time.deltaTime ;	
			if (itsBasculePos < 0)
			{
				aAngles = itsBasculeTransform.localEulerAngles ;
				aAngles.z = itsBasculePos ;
				itsBasculeTransform.localEulerAngles = aAngles ;
			}
			else
			{
				// Clamps any overshoot, so the resting angle is exactly 0.
				itsBasculePos = 0 ; 
				aAngles = itsBasculeTransform.localEulerAngles ;
				aAngles.z = itsBasculePos ;
				itsBasculeTransform.localEulerAngles = aAngles ;
				itsBasculePhase = 2 ;
			}			
			break ;
		case 3 :
		 	// A constant 5 degrees per second, so the full swing from 0 to -10 takes 2 s.
		 	itsBasculePos = itsBasculePos - 
			  (5 * Time.deltaTime);
			if (itsBasculePos > -10)
			{
				aAngles = itsBasculeTransform.localEulerAngles ;
				aAngles.z = itsBasculePos ;
				itsBasculeTransform.localEulerAngles = aAngles ;
			}
			else
			{
				itsBasculePos = -10 ; 
				aAngles = itsBasculeTransform.localEulerAngles ;
				aAngles.z = itsBasculePos ;
				itsBasculeTransform.localEulerAngles = aAngles ;
				itsBasculePhase = 0 ;	
			}							
			break ;
		}		
	}

	// Function "StartBascule"
	public void StartBascule (bool theStatus)
	{
		Vector3 aAngles ;
		itsBasculeTransform =
		  itsTransform.Find ("Bridge1Act") ;
		if (theStatus)
		{
			itsBasculePhase = 2 ;
			itsBasculePos = 0 ;
		}
		else
		{
			itsBasculePhase = 0 ;
			itsBasculePos = -10 ;
		}
		aAngles = itsBasculeTransform.localEulerAngles ;
		aAngles.z = itsBasculePos ;
		itsBasculeTransform.localEulerAngles = aAngles ;
	}
	
	// Function "CloseBascule"
	public void CloseBascule ()
	{
	    if (itsBasculePhase == 0)
	     itsBasculePhase = 1 ;
	}
	
	// Function "OpenBascule"
	public void OpenBascule ()
	{
	    if (itsBasculePhase == 2)
	     itsBasculePhase = 3 ;
	}
	
	// Function "RefPhase"
	public int RefPhase()
	{
		return itsBasculePhase ;
	}
}
