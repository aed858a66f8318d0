/*
 * Slides a door down when the camera view point enters a box beside the gate, and back up once the
 * point leaves a larger box. Start runs a polling loop that only reads the view point and sets
 * itsGatePhase. Update moves the door during phases 1 (opening) and 3 (closing) and ends them at 2
 * and 0. OpenGate can start the opening from outside.
 */
using UnityEngine;
using System.Collections;

public class GateC1Controller : MonoBehaviour {

	public Transform		itsDoorTransform;

	private Transform		itsTransform;

	private int				itsGatePhase;
	private float			itsDoorPos;

	public void Awake (){
		itsTransform	= this.transform;

		itsGatePhase	= 0;
		itsDoorPos	= 0.0f;
	}

	public IEnumerator Start (){
		Vector3 theCameraLocal;
		while(true){
			yield return new WaitForSeconds(0.2f);

			while( itsGatePhase == 0 ){
				theCameraLocal	= itsTransform.InverseTransformPoint( CameraViewController.itsViewPoint );
				// The gate opens when the point is under 4 units away, with 0<x<3.9, |y|<0.9 and
				// |z|<1.9 in gate space.
				if( !((4 <= theCameraLocal.magnitude)
					|| (0 >= theCameraLocal.x) || (3.9f <= theCameraLocal.x)
					|| (0.9f <= Mathf.Abs(theCameraLocal.y))
					|| (1.9f <= Mathf.Abs(theCameraLocal.z))
				) ) itsGatePhase	= 1;
				yield return new WaitForSeconds(0.5f);
			}

			// Opening takes 1.95/0.5 = 3.9 s, so after this 3.5 s wait the next loop waits out the
			// rest frame by frame.
			yield return new WaitForSeconds(3.5f);
			
			while( itsGatePhase == 1 ){
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);

			while( itsGatePhase == 2 ){
				theCameraLocal	= itsTransform.InverseTransformPoint( CameraViewController.itsViewPoint );
				// The gate closes once the point is outside |x|<=4, |y|<=1, |z|<=2; the box only
				// has to be left on one axis.
				if( ( 4.0f < Mathf.Abs(theCameraLocal.x) ) 
					|| ( 1.0f < Mathf.Abs(theCameraLocal.y) )
					|| ( 2.0f < Mathf.Abs(theCameraLocal.z) ) )
						itsGatePhase	= 3;
				yield return new WaitForSeconds(0.2f);
			}

			yield return new WaitForSeconds(3.5f);
			
			while( itsGatePhase == 3 ){
				yield return null;
			}

		}
	}

	public void Update (){
		switch( itsGatePhase ){
		case 1:
			itsDoorPos	-= 0.5f*Time.deltaTime;
			if( itsDoorPos < -1.95f ){
				itsDoorPos	= -1.95f;
				itsGatePhase	= 2;
			}
			
			Vector3	theLocalPosition	= itsDoorTransform.localPosition;
			theLocalPosition.y	= itsDoorPos;
			itsDoorTransform.localPosition	= theLocalPosition;
			break;
		case 3:
			itsDoorPos	+= 0.5f*Time.deltaTime;
			if( 0 < itsDoorPos ){
				itsDoorPos	= 0.0f;
				itsGatePhase	= 0;
			}
			
			theLocalPosition	= itsDoorTransform.localPosition;
			theLocalPosition.y	= itsDoorPos;
			itsDoorTransform.localPosition	= theLocalPosition;
			break;
		}
	}

	public void OpenGate (){
		// This is ignored unless the gate is closed, so a running slide is never restarted.
		if( itsGatePhase == 0 ) itsGatePhase	= 1;
	}

	public int RefPhase (){
		return itsGatePhase;
	}
}
