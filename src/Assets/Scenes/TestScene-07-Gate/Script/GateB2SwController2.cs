/*
 * Animates one puzzle switch that turns among six directions and can be pressed in. itsPhase holds
 * direction*10 plus an action digit: 0 idle, 1 pressing in, 2 pulling out, 3 and 4 turning in
 * opposite senses. Direction 0 means pressed in. Clicking a switch at direction 1 presses it and
 * turns its listed neighbours, clicking a pressed switch asks the host to reset, and a finished
 * press reports to the host's CheckStatus.
 */
using UnityEngine;

public class GateB2SwController2 : MonoBehaviour{

	public GateB2SwController1	itsHost;

	public GateB2SwController2[]	itsNeighborR	= new GateB2SwController2[3];
	public GateB2SwController2[]	itsNeighborL	= new GateB2SwController2[3];

	private Transform			itsTransform;
	private Renderer			itsRenderer;

	private Transform			itsBodyTransform;

	public Material				itsMaterialN;
	public Material				itsMaterialD;

	private int					itsPhase;
	private int					itsDirection;
	private int					itsTarget;
	private bool				itsBusyFlag;

	/// <summary>
	/// Depth -0.04 means pulled out and 0 means pressed in. At rest, direction d sits at itsEulerZ
	/// 360-(d-1)*60, for example 300 for direction 2; direction 1 may rest at 0 or 360.
	/// </summary>
	private float				itsPositionZ;
	private float				itsEulerZ;
	private bool				itsDimMode;

	public void Awake (){
		itsTransform	= this.transform;
		itsRenderer		= this.GetComponent<Renderer>();

		// OnMouseDown measures distance and facing from the grandparent, so this object needs at
		// least two ancestors.
		itsBodyTransform	= itsTransform.parent.parent;

		itsPhase		= 10;
		itsDirection	= 1;
		itsTarget		= 1;
		// The switch starts busy, so clicks are ignored until SetDirection or a finished move
		// clears the flag.
		itsBusyFlag		= true;
		itsPositionZ	= -0.04f;
		itsEulerZ		= 0;
		itsDimMode		= false;
	}

	public void Update (){
		switch( itsPhase%10 ){
		case 1:
			itsPositionZ	+= 0.5f*Time.deltaTime;
			// At 0.5 units per second the 0.04 press takes 0.08 s. The material swaps at the
			// halfway depth of -0.02, and case 2 swaps it back at the same depth.
			if( itsDimMode == false && -0.02f < itsPositionZ ){
				itsDimMode	= true;
				itsRenderer.material	= itsMaterialD;
			}
			if( 0 < itsPositionZ ){
				itsDirection	= 0;
				itsPositionZ	= 0.0f;
				itsEulerZ		= 0.0f;
				Vector3 theEulerAngleRef	= itsTransform.localEulerAngles;
				theEulerAngleRef.z	= itsEulerZ;
				itsTransform.localEulerAngles	= theEulerAngleRef;
				itsPhase		= 0;
				// The host is told before busy clears; its check reads only directions, which are
				// already final here.
				itsHost.CheckStatus();
				itsBusyFlag		= false;
			}
			Vector3 theTransformPosition	= itsTransform.localPosition;
			theTransformPosition.z	= itsPositionZ;
			itsTransform.localPosition	= theTransformPosition;
			break;
		case 2:
			itsPositionZ	-= 0.5f*Time.deltaTime;
			if( itsDimMode == true && itsPositionZ < -0.02f ){
				itsDimMode	= false;
				itsRenderer.material	= itsMaterialN;
			}
			if( itsPositionZ < -0.04f ){
				itsDirection	= 1;
				itsPositionZ	= -0.04f;
				itsEulerZ		= 0.0f;
				Vector3 theTransformEulerAngles	= itsTransform.localEulerAngles;
				theTransformEulerAngles.z	= itsEulerZ;
				itsTransform.localEulerAngles	= theTransformEulerAngles;
				// Pulling out always lands on direction 1. If the target is different, the switch
				// goes on turning from there.
				if( itsDirection == itsTarget ){
					itsPhase		= 10;
					itsBusyFlag		= false;
				} else itsPhase	= 13;
			}
			theTransformPosition	= itsTransform.localPosition;
			theTransformPosition.z	= itsPositionZ;
			itsTransform.localPosition	= theTransformPosition;
			break;
		case 3:
			// The switch turns at 120 degrees per second, so each 60 degree step takes 0.5 s.
			itsEulerZ			   -= 360.0f/3.0f*Time.deltaTime;
			// At rest the sum is 720 (12 steps), giving 0. After turning 60 degrees it reaches 13,
			// giving 1, so the direction steps up and 6 wraps to 1. Example: direction 1 starting
			// at itsEulerZ 0 steps at -60 and snaps to 300 if 2 is the target.
			int theFrameNumber	= Mathf.FloorToInt( ((360-itsEulerZ)+720-(itsDirection-1)*60)/60 )%6;
			if( theFrameNumber == 1 ){
				itsDirection	= itsDirection%6+1;
				if( itsDirection == itsTarget ){
					itsEulerZ		= 360-(itsDirection-1)*60;
					itsPhase		= itsDirection*10;
					itsBusyFlag		= false;
				} else itsPhase	= itsDirection*10+3;
			}

			Vector3 theTransformEulerAngleRef	= itsTransform.localEulerAngles;
			theTransformEulerAngleRef.z	= itsEulerZ;
			itsTransform.localEulerAngles	= theTransformEulerAngleRef;
			break;
		case 4:
			itsEulerZ			   += 360.0f/3.0f*Time.deltaTime;
			// Turning the other way, the value falls from 12 to just under 11 after 60 degrees,
			// giving 4 (it reads 5 in between). The direction then steps down, and 1 wraps to 6.
			theFrameNumber	 = Mathf.FloorToInt( ((360-itsEulerZ)+720-(itsDirection-1)*60)/60 )%6;
			if( theFrameNumber == 4 ){
				itsDirection	= (itsDirection+4)%6+1;
				if( itsDirection == itsTarget ){
					itsEulerZ		= 360-(itsDirection-1)*60;
					itsPhase		= itsDirection*10;
					itsBusyFlag		= false;
				} else itsPhase	= itsDirection*10+4;
			}

			Vector3 theTurnEulerAngles	= itsTransform.localEulerAngles;
			theTurnEulerAngles.z	= itsEulerZ;
			itsTransform.localEulerAngles	= theTurnEulerAngles;
			break;
		}
	}

	public void OnMouseDown (){
		if( !itsBusyFlag && !itsHost.TestBusy() ){
			Vector3	theLocalPos;
			theLocalPos	= itsBodyTransform.InverseTransformPoint( CameraViewController.itsViewPoint );
			// The viewer must be within 2 units of the body and more than 135 degrees from its
			// local forward axis.
			if( 2 > theLocalPos.magnitude ){
				if( 135 < Vector3.Angle( theLocalPos, Vector3.forward ) ){
					// Only direction 1 (phase 10) can be pressed. A pressed switch (phase 0)
					// triggers a full reset; other phases do nothing.
					switch( itsPhase ){
					case 10:
						itsPhase	= 11;
						itsTarget	= 0;
						itsBusyFlag	= true;
						
						// Null entries are skipped, and neighbours that are not idle ignore the
						// turn.
						foreach( GateB2SwController2 theSwitch in itsNeighborR ){
							if( theSwitch )	theSwitch.TurnRight();
						}
						foreach( GateB2SwController2 theSwitch in itsNeighborL ){
							if( theSwitch )	theSwitch.TurnLeft();
						}
						break;
					case 0:
						itsHost.ResetStatus();
						break;
					}
				}
			}
		}
	}

	public void TurnRight (){
		// Acts only from an idle phase d*10: it targets d%6+1 and starts the turn. Pressed or
		// moving switches ignore it.
		switch( itsPhase ){
		case 10:
			itsPhase	= 13;
			itsTarget	= 2;
			itsBusyFlag		= true;
			break;
		case 20:
			itsPhase	= 13;
			itsTarget	= 3;
			itsBusyFlag		= true;
			break;
		case 30:
			itsPhase	= 13;
			itsTarget	= 4;
			itsBusyFlag		= true;
			break;
		case 40:
			itsPhase	= 13;
			itsTarget	= 5;
			itsBusyFlag		= true;
			break;
		case 50:
			itsPhase	= 13;
			itsTarget	= 6;
			itsBusyFlag		= true;
			break;
		case 60:
			itsPhase	= 13;
			itsTarget	= 1;
			itsBusyFlag		= true;
			break;
		}
	}

	public void TurnLeft (){
		// Mirror of TurnRight: it targets the previous direction, and 1 wraps to 6.
		switch( itsPhase ){
		case 10:
			itsPhase	= 14;
			itsTarget	= 6;
			itsBusyFlag		= true;
			break;
		case 20:
			itsPhase	= 14;
			itsTarget	= 1;
			itsBusyFlag		= true;
			break;
		case 30:
			itsPhase	= 14;
			itsTarget	= 2;
			itsBusyFlag		= true;
			break;
		case 40:
			itsPhase	= 14;
			itsTarget	= 3;
			itsBusyFlag		= true;
			break;
		case 50:
			itsPhase	= 14;
			itsTarget	= 4;
			itsBusyFlag		= true;
			break;
		case 60:
			itsPhase	= 14;
			itsTarget	= 5;
			itsBusyFlag		= true;
			break;
		}
	}

	public void MoveDirection ( int theDirection ){
		itsTarget	= theDirection;
		if( itsTarget != itsDirection ){
			// From pressed (phase 0) the switch first pulls out. From an idle d*10, adding 3 turns
			// it toward the target. An equal target changes nothing.
			if( itsPhase == 0 ) itsPhase	= 12; else itsPhase	+= 3;
			itsBusyFlag		= true;
		}
	}

	public void SetDirection ( int theDirection ){
		itsTarget	= theDirection;
		itsDirection	= theDirection;
		// Places the switch at once with no animation. Direction 0 means pressed in; any other
		// direction means pulled out at its rest angle, and the material follows.
		itsPhase		= itsDirection * 10;

		switch( itsPhase ){
		case 0:
			itsPositionZ	= 0.0f;
			itsEulerZ		= 0.0f;
			break;
		case 10:
			itsPositionZ	= -0.04f;
			itsEulerZ		= 0.0f;
			break;
		case 20:
			itsPositionZ	= -0.04f;
			itsEulerZ		= 300.0f;
			break;
		case 30:
			itsPositionZ	= -0.04f;
			itsEulerZ		= 240.0f;
			break;
		case 40:
			itsPositionZ	= -0.04f;
			itsEulerZ		= 180.0f;
			break;
		case 50:
			itsPositionZ	= -0.04f;
			itsEulerZ		= 120.0f;
			break;
		case 60:
			itsPositionZ	= -0.04f;
			itsEulerZ		= 60.0f;
			break;
		}
		if( itsDimMode ){
			if( 0 < itsDirection ){
				itsDimMode	= false;
				itsRenderer.material	= itsMaterialN;
			}
		} else {
			if( itsDirection < 1 ){
				itsDimMode	= true;
				itsRenderer.material	= itsMaterialD;
			}
		}

		Vector3 theTransformPositionRef	= itsTransform.localPosition;
		theTransformPositionRef.z	= itsPositionZ;
		itsTransform.localPosition	= theTransformPositionRef;

		Vector3 theTransformEulerRef	= itsTransform.localEulerAngles;
		theTransformEulerRef.z	= itsEulerZ;
		itsTransform.localEulerAngles	= theTransformEulerRef;
		itsBusyFlag	= false;
	}


	public int RefDirection (){
		return itsDirection;
	}

	public bool RefBusy (){
		return itsBusyFlag;
	}
}
