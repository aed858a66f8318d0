using UnityEngine;
using System.Collections;

[System.Serializable]
public class Branch1SwController : MonoBehaviour
{
	// Var
    public DomeController itsDomeController ;

	// Private
	Transform itsTransform ;
	/// <summary>
	/// 0 is idle, 1 is pressing in, and 2 is held while ButtonHold runs. A click only starts a
	/// press from 0.
	/// </summary>
	int itsPhase ;
	float itsButtonPosition ;

	// This function is called when the script instance
	// is being loaded
	public void Awake ()
	{
		itsTransform = transform ;
		itsPhase = 0 ;
		itsButtonPosition = 0 ;
	}

	// Update is called once per frame
	public void Update ()
	{
		Vector3 aPosition ;
	    if (itsPhase == 1)
	    {
	    	// At 0.2 per second the button reaches its 0.025 stop in about 0.125 s.
	    	itsButtonPosition += 0.2f * Time.deltaTime ;
	    	if (itsButtonPosition > 0.025f)
	    	{
			   itsButtonPosition = 0.025f ;
			   itsPhase = 2 ;
			   StartCoroutine (ButtonHold ()) ;
			}    		
		    aPosition = itsTransform.localPosition ;
		    aPosition.z = itsButtonPosition ;
		    itsTransform.localPosition = aPosition ;
		}
	}
	
	// Function "ButtonHold"
	IEnumerator ButtonHold ()
	{
		Vector3 aPosition ;
		yield return new WaitForSeconds (0.2f) ;	
		itsDomeController.LiftUp () ;
		yield return new WaitForSeconds (1) ;
		itsButtonPosition =0 ;
		aPosition = itsTransform.localPosition ;
		aPosition.z = itsButtonPosition ;
		itsTransform.localPosition = aPosition ;
		itsPhase = 0 ;
	}
				
 	// This function is called when the 
   // user clicks the mouse on a collider
   public void OnMouseDown ()
   {		   
   	Vector3 aPosition ;
		float aAngle ;
		aPosition = itsTransform.InverseTransformPoint 
		 (CameraViewController.itsViewPoint) ;
		// The viewpoint must be within 1 unit and within 30 degrees of the button's local -z side.
		if (aPosition.magnitude < 1)
		{
			aAngle = Vector3.Angle 
			 (aPosition, -Vector3.forward) ;
			if (aAngle < 30)
			{ 
				if (itsPhase == 0)
				 itsPhase = 1 ;			
			}					                        			
		}			    
    }        
        
 	// This function is called when the player moved location
   public void PlayerMoved ()
   {
		Vector3 aPosition ;
		if (itsPhase > 0)
		{
			// Stopping the coroutine keeps a pending LiftUp from firing after the player has
			// moved.
			StopAllCoroutines () ;
			itsButtonPosition = 0 ;
			aPosition = itsTransform.localPosition ;
			aPosition.z = itsButtonPosition ;
			itsTransform.localPosition = aPosition ;
			itsPhase = 0 ;
		}
    }
}
