/*
 * Switches between two child shadow renderers and sets their height from the distance between the
 * shared camera view point and this object, using one endless coroutine started in Start. Beyond
 * 40 units both renderers are hidden. Between 20 and 40 only the lower one shows, at a fixed
 * height. Within 20 units the visible one follows the Bridge1Act angle and the water plane height.
 * PlayerMoved restarts the coroutine, so a warp is judged at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bridge1ShadowMotor : MonoBehaviour
{
	// Var
	public Transform itsWaterPlaneTransform ;
	public Transform itsBridge1ActTransform ;
	
	// Private
	Transform itsTransform ;
	Renderer itsRendererDn ;
	Renderer itsRendererUp ;
	
	// Start is called just before any of the
	// Update methods is called the first time
	public void Start () 
	{
		itsTransform = transform ;
		itsRendererDn = itsTransform.Find 
		 ("Bridge1ShadowDn")
		  .GetComponent<Renderer>() ;
		itsRendererUp = itsTransform.Find 
		 ("Bridge1ShadowUp")
		  .GetComponent<Renderer>() ;
		StartCoroutine (MainSequence ()) ;
	}
	
	// Function "MainSequence"
	IEnumerator MainSequence ()
	{
		Vector3 aPosition ;
		while (true)
		{
			// Point : 1
			if (40 < (CameraViewController.itsViewPoint
			 - itsTransform.position).magnitude)
			{	
				itsRendererDn.enabled = false ;
				itsRendererUp.enabled = false ;
				while (40 < (CameraViewController.itsViewPoint
				 - itsTransform.position).magnitude)
				{
					// Polls only every 10 s while far away; only a restart through PlayerMoved
					// ends this wait early.
					yield return new WaitForSeconds (10) ;
				} 
			}
			// At exactly 20 units neither later branch matches, and the loop comes round again.
			yield return null ;
			
			// Point : 2
			if (20 < (CameraViewController.itsViewPoint
			 - itsTransform.position).magnitude)
			{	
				aPosition = itsTransform.localPosition ;
				aPosition.y = 0.05f ;
				itsTransform.localPosition = aPosition ;
				itsRendererDn.enabled = true ;
				itsRendererUp.enabled = false ;
				while (20 < (CameraViewController.itsViewPoint
				 - itsTransform.position).magnitude)
				{
					yield return new WaitForSeconds (1) ;
					if (40 < (CameraViewController.itsViewPoint
					 - itsTransform.position).magnitude)
					{
						break ;
					}
				}
			}
			yield return null ;
			
			// Point : 3
			if ((CameraViewController.itsViewPoint
			 - itsTransform.position).magnitude < 20)
			{
				aPosition = itsTransform.localPosition ;
				aPosition.y = 0.002f ;
				itsTransform.localPosition = aPosition ;
				while ((CameraViewController.itsViewPoint
				 - itsTransform.position).magnitude < 20)
				{
					// An exact comparison: the lower shadow shows only while the angle is
					// precisely 0, the value Bridge1Controller writes when a close ends or when it
					// is started with true.
					if (itsBridge1ActTransform.localEulerAngles.z == 0)
					{
						itsRendererDn.enabled = true ;
						itsRendererUp.enabled = false ;
					}
					else
					{
						itsRendererDn.enabled = false ;
						itsRendererUp.enabled = true ;
					}
					aPosition = itsTransform.localPosition ;
					aPosition.y = itsWaterPlaneTransform.position.y ;
					itsTransform.localPosition = aPosition ;
					yield return new WaitForSeconds (0.1f) ;
				} 
			}
			yield return null ;
		}
	}

	// Function "PlayerMoved"	
	public void PlayerMoved ()
	{
		StopAllCoroutines () ;
		StartCoroutine (MainSequence ()) ;		
	}
	
}
