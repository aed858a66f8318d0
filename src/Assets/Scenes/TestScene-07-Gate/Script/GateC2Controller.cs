/*
 * Lowers a door while an object tagged Player stays in this trigger and raises it after the player
 * leaves; a switch enables or disables the trigger. OnTriggerStay starts the DoorMoveSequence
 * coroutine from idle phase 0 and otherwise sets itsTriggerFlag, which the coroutine polls to
 * decide when to close. Phases run 1 lowering, 2 open, 3 raising, 4 settling, then back to 0.
 */
using UnityEngine;
using System.Collections;

public class GateC2Controller : MonoBehaviour{

	public GeneralSwitchController	itsSwitch;

	public Transform		itsPlayerTransform;

	private Transform		itsTransform;
	private Transform		itsDoorTransform;

	private float			itsDoorPositionY;
	private bool				itsTriggerFlag;

	private int				itsPhase;
	private bool				isActive;

	public void Awake (){
		itsTransform	= this.transform;
		// The door is found by the path GateC2Guide/GateC2Door under this object.
		itsDoorTransform	= itsTransform.Find("GateC2Guide").Find("GateC2Door");

		itsTriggerFlag	= false;
		itsPhase	= 0;
		isActive	= false;
	}

	public void Start (){
		// Hands the switch this object and the method name SwitchAction.
		itsSwitch.SetHost( this.gameObject, "SwitchAction" );
	}

	public void OnTriggerStay ( Collider theTarget ){
		if( theTarget.tag == "Player" ){
			if( itsPhase == 0 ){
				itsPhase	= 1;
				// The flag is cleared here so presence from an earlier cycle does not keep the new
				// opening alive.
				itsTriggerFlag	= false;
				StartCoroutine( DoorMoveSequence() );
			} else itsTriggerFlag	= true;
		}
	}

	private IEnumerator DoorMoveSequence (){
		// The door lowers from its current height at 2 units per second to -1.99, about one second
		// when starting from 0.
		itsDoorPositionY	= itsDoorTransform.localPosition.y;
		while( itsPhase == 1 ){
			itsDoorPositionY	-= 2.0f*Time.deltaTime;
			if( itsDoorPositionY < -1.99f ){
				itsDoorPositionY	= -1.99f;
				itsPhase	= 2;
			}
			Vector3 theTransformLocalPosition	= itsDoorTransform.localPosition;
			theTransformLocalPosition.y	= itsDoorPositionY;
			itsDoorTransform.localPosition	= theTransformLocalPosition;

			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		while( itsPhase == 2 ){
			// The door stays open as long as the player was reported within the last 0.5 s; one
			// quiet check starts the close.
			if( itsTriggerFlag ) itsTriggerFlag	= false;
			else itsPhase	= 3;

			yield return new WaitForSeconds(0.5f);
		}

		while( itsPhase == 3 ){
			itsDoorPositionY	+= 2.0f*Time.deltaTime;
			if( 0 < itsDoorPositionY ){
				itsDoorPositionY	= 0.0f;
				itsPhase	= 4;
			}
			Vector3	theTransformLocalPositionRef	= itsDoorTransform.localPosition;
			theTransformLocalPositionRef.y	= itsDoorPositionY;
			itsDoorTransform.localPosition	= theTransformLocalPositionRef;

			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		itsPhase	= 0;
	}

	public void SwitchAction ( bool theValue ){
		if( theValue ){
			if( !isActive ){
				isActive	= true;
				this.GetComponent<Collider>().enabled	= true;

				// Only when active is turned on: a player within 5 units is raised by 0.001.
				if( (itsPlayerTransform.position-itsTransform.position).magnitude < 5.0f ){
					Vector3 thePlayerPosition	= itsPlayerTransform.position;
					thePlayerPosition.y	= itsPlayerTransform.position.y + 0.001f;
					itsPlayerTransform.position = thePlayerPosition;
				}
			}
		} else {
			if( isActive ){
				isActive	= false;
				// With the collider disabled, OnTriggerStay stops setting the flag, so an open
				// door closes at its next check.
				this.GetComponent<Collider>().enabled	= false;
			}
		}
	}
}
