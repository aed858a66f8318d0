/*
 * Moves the player between two linked elevator ends: this object is the in end and itsElevatorOut
 * is the out end. The in-end floor sinks or rises, and the player is shifted 10000 on X when the
 * floor passes -3. Trigger spheres at both ends report to TriggerAction, which advances a phase
 * machine, and Update resets phases once those reports stop. The switch turns both triggers on or
 * off through SwitchAction, which also colors the ring.
 */
using UnityEngine;

[System.Serializable]
public class ElevatorController : MonoBehaviour {
	// insert defalut member variables here
	public Transform itsElevatorOut;
	public GeneralSwitchController itsSwitch;
	
	public Transform itsPlayerTransform;
	
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		itsFloorPositionY = 0f;
		itsAbsentCounter = 0;
	
		itsPhase = 0;
		isActive = false;
	}
	
	// Use this for initialization
	public virtual void Start () {
		Transform theTransform;
	
		itsPlayerController = itsPlayerTransform.GetComponent<GamePlayerController>();
		
		theTransform = itsTransform.Find("TriggerSphere");
		itsTriggerIn = theTransform.GetComponent<ElevatorTrigger>();
		itsTriggerInPosition = theTransform.position;
		
		theTransform = itsElevatorOut.Find("TriggerSphere");
		itsTriggerOut = theTransform.GetComponent<ElevatorTrigger>();
		itsTriggerOutPosition = theTransform.position;
		
		itsFloorInTransform = itsTransform.Find("ElevatorInFloor");
		
		itsFloorOutRenderer = itsElevatorOut.Find("ElevatorOutFloor").GetComponent<Renderer>();
		
		itsRingMaterial = itsElevatorOut.Find("ElevatorOutRing").GetComponent<Renderer>().material;
		
		// TriggerAction compares theIndex against the numbers given here: 0 for the in end, 1 for
		// the out end.
		itsTriggerIn.SetOwner(this, 0);
		itsTriggerOut.SetOwner(this, 1);
		
		// Names SwitchAction as the method the switch targets on this object.
		itsSwitch.SetHost(gameObject, "SwitchAction");
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (0 < itsPhase){
			if (itsPhase < 8){ // ride on elevator
				// Counts frames; TriggerAction resets the count to zero. More than two frames
				// without a trigger call is treated as the player being absent.
				itsAbsentCounter++;
				if (2 < itsAbsentCounter){ // detect absence
					if (itsPhase == 1){ // leave when nobody come in
						itsAbsentCounter = 0;
						itsPhase = 0;
					} else {
						// Outside boarding, a ride is abandoned only when the player is more than
						// 5 from the in trigger; phase 8 then raises the floor back.
						if ((itsPlayerTransform.position - itsTriggerInPosition).magnitude > 5.0f){
							itsAbsentCounter = 0;
							itsPhase = 8; // leave forced
						}
					}
				}
			} else { // goto front of gate
				// The floor rises at 1 unit per second, so from -6 it takes 6 seconds to settle at
				// 0.
				itsFloorPositionY += Time.deltaTime;
				if (0 <= itsFloorPositionY){
					itsFloorPositionY = 0f;
					itsPhase = 0;
				}
				
				Vector3 aVector = itsFloorInTransform.localPosition;
				aVector.y = itsFloorPositionY;
				itsFloorInTransform.localPosition = aVector;		
			}
		}
	}
	
	public virtual void TriggerAction (int theIndex, float theDistance) {
		itsAbsentCounter = 0;
	
		switch (itsPhase){
		case 0: { // neutral
			// From neutral, the out trigger starts boarding. The in trigger sends a raised floor
			// down empty (phase 7), or waits for boarding on an already sunk floor (phase 4).
			if (theIndex == 1){ // target boarding
				itsPhase = 1;
			} else {
				if (itsFloorPositionY == 0) // target exiting
					itsPhase = 7; // lower and leave
				else
					itsPhase = 4; // raise
			}
			break;
			}
		case 1: { // boarding
			if (theIndex == 1){
				if (theDistance < 0.75f){
					itsPhase = 2;
					itsPlayerController.HoldMove(false);
					itsPlayerBasePosition = itsPlayerTransform.position;
					itsFloorOutRenderer.enabled = false;
				}
			} else {
				itsPhase = 0; // back to neutral
			}
			break;
			}
		// The floor moves only when TriggerAction is called, by Time.deltaTime per call. At one
		// call per frame that is 1 unit per second, reaching -6 after 6 seconds.
		case 2: { // go down
			itsFloorPositionY -= Time.deltaTime;
			
			if (itsFloorPositionY < -6f){
				itsFloorPositionY = -6.0f;
				Vector3 aVector = itsFloorInTransform.localPosition;
				aVector.y = itsFloorPositionY;
				itsFloorInTransform.localPosition = aVector;		
				
				itsPlayerTransform.position = itsPlayerBasePosition + new Vector3(10000,-6,0);
				itsFloorOutRenderer.enabled = true;
				itsPlayerController.ReleaseMove(false);
				itsPhase = 3;
			} else {
				Vector3 aVector = itsFloorInTransform.localPosition;
				aVector.y = itsFloorPositionY;
				itsFloorInTransform.localPosition = aVector;		
				// The player follows the floor down. After about 3 seconds, once the floor passes
				// -3, the player is also offset +10000 on X.
				itsPlayerTransform.position = itsPlayerBasePosition + new Vector3((itsFloorPositionY < -3f ? 10000 : 0), itsFloorPositionY, 0);
			}
			break;
			}
		case 3: { // go out
			if (theDistance > 2.0)
				itsPhase = 0;
			break;
			}
		case 4: { // go up
			if (theIndex == 0){ // target boarding
				if (theDistance < 0.75f){
					itsPhase = 5;
					itsPlayerController.HoldMove(false);
					// The base sits 6 above the player because the floor starts at -6, so base
					// plus floor Y equals the player's current position.
					itsPlayerBasePosition = itsPlayerTransform.position + new Vector3(0,6,0);
					itsFloorOutRenderer.enabled = false;
				}
			} else {
				itsPhase = 0; // back to neutral
			}
			break;
			}
		case 5: { // go up
			itsFloorPositionY += Time.deltaTime;
			
			if (0 < itsFloorPositionY){
				itsFloorPositionY = 0f;
				Vector3 aVector = itsFloorInTransform.localPosition;
				aVector.y = itsFloorPositionY;
				itsFloorInTransform.localPosition = aVector;		
				
				itsPlayerTransform.position = itsPlayerBasePosition + new Vector3(-10000,0,0);
				itsFloorOutRenderer.enabled = true;
				itsPlayerController.ReleaseMove(false);
				itsPhase = 6;
			} else {
				Vector3 aVector = itsFloorInTransform.localPosition;
				aVector.y = itsFloorPositionY;
				itsFloorInTransform.localPosition = aVector;		
				// This mirrors phase 2: the X offset switches from 0 to -10000 as the floor rises
				// past -3.
				itsPlayerTransform.position = itsPlayerBasePosition + new Vector3((itsFloorPositionY < -3f ? 0 : -10000), itsFloorPositionY, 0);
			}
			break;
			}
		case 6: { // go out
			if (theDistance > 2.0)
				itsPhase = 0;
			break;
			}
		case 7: { // go down
			itsFloorPositionY -= Time.deltaTime;
			
			if (itsFloorPositionY < -6f){
				itsFloorPositionY = -6.0f;
				itsPhase = 0;
			}
			
			Vector3 aVector = itsFloorInTransform.localPosition;
			aVector.y = itsFloorPositionY;
			itsFloorInTransform.localPosition = aVector;		
			break;
			}
		}
	}
	
	public virtual void SwitchAction (bool theValue) {
		if (theValue){
			if (!isActive){
				isActive = true;
				itsRingMaterial.color = new Color(0f,0.6f,0f);
				itsTriggerIn.SetActive(true);
				itsTriggerOut.SetActive(true);
				
				// A player standing within 5 of the in trigger when power comes on is raised by
				// 0.001.
				if ((itsPlayerTransform.position - itsTriggerInPosition).magnitude < 5f){
					Vector3 aVector = itsPlayerTransform.position;
					aVector.y = itsPlayerTransform.position.y + 0.001f;
					itsPlayerTransform.position = aVector;		
				}
			}
		} else {
			if (isActive){
				isActive = false;
				itsRingMaterial.color = new Color(1f,0f,0f);
				itsTriggerIn.SetActive(false);
				itsTriggerOut.SetActive(false);
			}
		}
	}
	
	public virtual bool RefActive () {
		return isActive;
	}
	
	// member variables
	Transform itsTransform;
	
	ElevatorTrigger itsTriggerIn;
	ElevatorTrigger itsTriggerOut;
	Vector3 itsTriggerInPosition;
	Vector3 itsTriggerOutPosition;
	
	Transform itsFloorInTransform;
	
	Renderer itsFloorOutRenderer;
	
	Material itsRingMaterial;

	GamePlayerController itsPlayerController;
	
	float itsFloorPositionY;
	Vector3 itsPlayerBasePosition;
	int itsAbsentCounter;
	
	int itsPhase;	
	bool isActive;
}
