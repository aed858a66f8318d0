/*
 * Coordinates seven switches and one gate. A switch that finishes pressing in calls CheckStatus,
 * which opens the gate once no switch reports a direction above 0. Pressing an already pressed
 * switch calls ResetStatus, which turns every switch back to its initial direction and closes the
 * gate. RecordFieldStatus and RevertFieldStatus save and restore the switch directions in slots 0
 * to 6 of the field status manager.
 */
using UnityEngine;

public class GateB2SwController1 : MonoBehaviour{

	public GateB2Controller		itsGateB2Controller;
	public GateB2SwController2[]	itsElements	= new GateB2SwController2[7];

	private FieldStatusManager	itsFieldStatusManager;
	private GateB2SwInitiator	itsInitiator;
	/// <summary>
	/// 0 closed, 1 opening, 2 open, 3 closing; Update leaves 1 and 3 only after the gate controller
	/// reports 2 or 0.
	/// </summary>
	private int	itsGatePhase;
	private bool	itsDirtyFlag;

	public void	Awake (){
		itsFieldStatusManager	= this.GetComponent<FieldStatusManager>();
		itsInitiator	= this.GetComponent<GateB2SwInitiator>();
		itsGatePhase	= 0;
		itsDirtyFlag	= false;
	}

	public void Update (){
		switch( itsGatePhase ){
		case 1:
			if( itsGateB2Controller.RefPhase() == 2 ) itsGatePhase	= 2;
			break;
		case 3:
			if( itsGateB2Controller.RefPhase() == 0 ) itsGatePhase	= 0;
			break;
		}
	}

	public void RecordFieldStatus (){
		int	theDataForField;

		// Writes only after CheckStatus or ResetStatus has moved the gate, so an unchanged puzzle
		// leaves the stored data as it was.
		if( itsDirtyFlag ){
			itsDirtyFlag	= false;
			for( theDataForField = 0; theDataForField < 7; theDataForField++ ){
				itsFieldStatusManager.SetData( theDataForField, itsElements[theDataForField].RefDirection() );
			}
		}
	}

	public void RevertFieldStatus (){
		int	theDataForField;
		int	i;

		bool	isModeOpen;

		// The gate opens only when every stored direction is 0 or below. With no manager, every
		// switch is set to 1 and the gate closes.
		if( itsFieldStatusManager ){
			isModeOpen	= true;
			for( i = 0; i < 7; i++ ){
				theDataForField	= itsFieldStatusManager.GetData( i );
				itsElements[i].SetDirection( theDataForField );
				if( 0 < theDataForField ) isModeOpen	= false;
			}
		} else {
			isModeOpen	= false;
			for( i = 0; i < 7; i++ ){
				itsElements[i].SetDirection( 1 );
			}
		}

		if( isModeOpen ){
			if( itsGatePhase != 2 ){
				itsGateB2Controller.OpenGateImmediate();
				itsGatePhase	= 2;
			}
		} else {
			if( itsGatePhase != 0 ){
				itsGateB2Controller.CloseGateImmediate();
				itsGatePhase	= 0;
			}
		}
	}

	public void ResetStatus (){
		int[]	theInitialState	= null;
		int	i;

		theInitialState	= itsInitiator.GetInitialState();
		for( i = 0; i < 7; i++ ){
			itsElements[i].MoveDirection( theInitialState[i] );
		}

		// Switches still turn back while the gate is closed, but the gate and dirty flag change
		// only if it was not already closed.
		if( itsGatePhase != 0 ){
			itsDirtyFlag	= true;
			itsGateB2Controller.CloseGate();
			itsGatePhase 	= 3;
		}
	}

	public bool TestBusy (){
		bool	isBusy;

		// Switch clicks check this, so no input is taken while the gate or any switch is moving.
		if( itsGatePhase == 1 || itsGatePhase == 3 ){
			isBusy	= true;
		} else {
			isBusy	= false;
			foreach( GateB2SwController2 theSwitch in itsElements ){
				if( theSwitch.RefBusy() ){
					isBusy	= true;
					break;
				}
			}
		}

		return isBusy;
	}

	public void CheckStatus (){
		bool	isNotDone;
		if( itsGatePhase != 2 ){
			isNotDone	= true;
			foreach( GateB2SwController2 theSwitch in itsElements ){
				if( 0 < theSwitch.RefDirection() ) isNotDone	= false;
			}
			if( isNotDone ){
				itsDirtyFlag	= true;
				itsGateB2Controller.OpenGate();
				itsGatePhase	= 1;
			}
		}
	}
}
