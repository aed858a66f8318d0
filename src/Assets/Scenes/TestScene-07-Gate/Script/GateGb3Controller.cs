/*
 * Turns a gate about its vertical axis between three resting phases, 0, 1 and 2, held at yaw 0, 90
 * and -90 degrees. The Start coroutine polls the camera view point, picks a target phase and sets
 * a turn direction. Update spins the transform while that direction is nonzero, and the coroutine
 * snaps to the next phase once the forward vector passes it.
 */
using UnityEngine;
using System.Collections;

public class GateGb3Controller : MonoBehaviour{

	private Transform		itsTransform;
	private int				itsGatePhase;
	private int				itsLockStatus;
	/// <summary>
	/// 0 while resting; 1 steps phases 0 to 1 to 2 to 0, and -1 steps them in reverse.
	/// </summary>
	private int				itsTurnDirection;

	public void Awake (){
		itsTransform	= this.transform;
		itsGatePhase	= 0;
		itsLockStatus	= 0;
		itsTurnDirection	= 0;
	}

	public IEnumerator Start (){
		Vector3	theCameraDirection;
		Vector2	theCameraDirectionH;
		float	theCameraDirectionR;
		float	theCameraDirectionV;

		int theGateStatus;

		while(true){
			theCameraDirection	= CameraViewController.itsViewPoint-itsTransform.position;
			theCameraDirectionH	= new Vector2(theCameraDirection.x, theCameraDirection.z);
			theCameraDirectionR	= theCameraDirectionH.magnitude;
			theCameraDirectionV	= theCameraDirection.y;
			// Within 2 units horizontally the target stays the current phase, so no turn starts
			// while the camera is that close.
			if( 2 < theCameraDirectionR ){
				if( theCameraDirectionR < 5 && -0.7f < theCameraDirectionH.x ){
					// A camera on the negative-z side picks phase 1; otherwise it picks phase 2.
					if( theCameraDirectionH.y < 0 ) theGateStatus	= 1; else theGateStatus	= 2;
				} else {
					theGateStatus	= itsLockStatus;
				}
			} else theGateStatus	= itsGatePhase;

			if( itsTurnDirection == 0 ){
				// Picks one cyclic step: phase 0 with target 2 gives (2+4)%3-1 = -1, and phase 2
				// with target 0 gives 2%3-1 = 1.
				if( theGateStatus != itsGatePhase ) itsTurnDirection	= (theGateStatus-itsGatePhase+4)%3-1;
			} else if( itsTurnDirection == 1 ){
				switch( itsGatePhase ){
				case 0:
					// Each turn runs until forward crosses past the target yaw, then snaps exactly
					// onto it and ends the turn.
					if( itsTransform.forward.z < 0 ){
						itsTurnDirection	= 0;
						itsGatePhase	= 1;
						itsTransform.eulerAngles	= new Vector3(0,90,0);
					}
					break;
				case 1:
					if( itsTransform.forward.x < 0 ){
						if( 0 < itsTransform.forward.z ){
							itsTurnDirection	= 0;
							itsGatePhase	= 2;
							itsTransform.eulerAngles	= new Vector3(0,-90,0);
						}
					}
					break;
				case 2:
					if( 0 < itsTransform.forward.x ){
						itsTurnDirection	= 0;
						itsGatePhase	= 0;
						itsTransform.eulerAngles	= Vector3.zero;
					}
					break;
				}
			} else if( itsTurnDirection == -1 ){
				switch( itsGatePhase ){
				case 0:
					if( itsTransform.forward.z < 0 ){
						itsTurnDirection	= 0;
						itsGatePhase	= 2;
						itsTransform.eulerAngles	= new Vector3(0,-90,0);
					}
					break;
				case 1:
					if( itsTransform.forward.x < 0 ){
						itsTurnDirection	= 0;
						itsGatePhase	= 0;
						itsTransform.eulerAngles	= Vector3.zero;
					}
					break;
				case 2:
					if( 0 < itsTransform.forward.x ){
						if( 0 < itsTransform.forward.z ){
							itsTurnDirection	= 0;
							itsGatePhase	= 1;
							itsTransform.eulerAngles	= new Vector3(0,90,0);
						}
					}
					break;
				}
			}

			// Polls every frame while turning so the crossing is caught promptly; when idle, every
			// 0.1 s if the camera is within 7 units, else every second.
			if( itsTurnDirection == 0 ) yield return new WaitForSeconds( theCameraDirection.magnitude < 7 ? 0.1f: 1.0f );
			else yield return null;
		}
	}

	public void Update (){
		// 360/3 gives 120 degrees per second; the sign of the direction sets which way it spins.
		if( itsTurnDirection != 0 ) itsTransform.Rotate( Vector3.up * itsTurnDirection * 360/3*Time.deltaTime );
	}

	/// <summary>
	/// Without immediate mode, only the target used when the camera is out of range changes, and
	/// the gate turns there on a later poll.
	/// </summary>
	public void SetLockStatus ( int theValue, bool theImmediateMode ){
		itsLockStatus	= theValue;
		if( theImmediateMode ){
			itsGatePhase	= itsLockStatus;
			itsTurnDirection	= 0;
			switch( itsGatePhase ){
			case 0:
				itsTransform.eulerAngles	= Vector3.zero;
				break;
			case 1:
				itsTransform.eulerAngles	= new Vector3(0,90,0);
				break;
			case 2:
				itsTransform.eulerAngles	= new Vector3(0,-90,0);
				break;
			}
		}
	}

	public int RefPhase (){
		return itsGatePhase;
	}
}
