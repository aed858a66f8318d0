/*
 * Runs a lift ride in two stages. LiftUpSequence freezes the player and raises lift and player
 * together. Partway up it shifts the player 10000 units along -X and broadcasts PlayerMoved
 * through the root hierarchy, then finishes the climb and frees the player. Phases are 0 reset, 1
 * ready, 2 riding, 3 done and 9 interrupted by FieldDeadend; phases 3 and 9 fall back to 0 once
 * the player walks away.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DomeController : MonoBehaviour {
	// public member variables
	public Transform itsLiftTransform;
	public Transform itsPlayerTransform;
	
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		
		itsPhase = 0;
		itsLiftPosition = 0f;
	}
	
	// Use this for initialization
	public virtual void Start () {
		itsPlayerController = itsPlayerTransform.GetComponent<GamePlayerController>();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		switch (itsPhase){
		// The lift is parked at local Y -4.1 here, so reaching phase 0 from 3 or 9 also resets it.
		case 0:
			itsLiftPosition = -4.1f;
			Vector3 aVector = itsLiftTransform.localPosition;
			aVector.y = itsLiftPosition;
			itsLiftTransform.localPosition = aVector;		
			itsPhase = 1;
			break;
		case 3:
			if ((itsPlayerTransform.position - itsPlayerStop).magnitude > 10.0f)
				itsPhase = 0;
			break;
		case 9:
			if ((itsPlayerTransform.position - itsPlayerStop).magnitude > 2.0f)
				itsPhase = 0;
			break;
		}
	}
	
	public virtual void LiftUp () {
		if (itsPhase == 1){
			itsPhase = 2;
			StartCoroutine(LiftUpSequence());
		}
	}
	
	IEnumerator LiftUpSequence () {
		itsPlayerController.HoldMove(false);
		
		// The destination is 4.1 above the player, so destination plus the lift's -4.1 equals the
		// player's start and the player tracks the lift exactly.
		itsPlayerDestination = itsPlayerTransform.position + Vector3.up * 4.1f;
		
		// From -4.1 to -2.7 at 0.5 per second takes 2.8 seconds.
		while (itsLiftPosition < -2.7f) {
			yield return null;
			itsLiftPosition += 0.5f * Time.deltaTime;
			Vector3 aVector = itsLiftTransform.localPosition;
			aVector.y = itsLiftPosition;
			itsLiftTransform.localPosition = aVector;		
			
			itsPlayerTransform.position = itsPlayerDestination + Vector3.up * itsLiftPosition;
		}
		
		itsPlayerDestination -= new Vector3(10000,0,0);
		itsPlayerTransform.position = itsPlayerDestination + Vector3.up * itsLiftPosition;
		
		itsTransform.root.gameObject.BroadcastMessage("PlayerMoved");

		yield return new WaitForSeconds(0.5f);
		
		// From -2.7 to 0.05 at 2 per second takes about 1.4 seconds.
		while (itsLiftPosition < 0.05f) {
			yield return null;
			itsLiftPosition += 2f * Time.deltaTime;
			Vector3 aVector = itsLiftTransform.localPosition;
			aVector.y = itsLiftPosition;
			itsLiftTransform.localPosition = aVector;		
			
			itsPlayerTransform.position = itsPlayerDestination + Vector3.up * itsLiftPosition;
		}
		
		itsPlayerStop = itsPlayerTransform.position;
		
		itsPlayerController.ReleaseMove(true);
		
		yield return null;
		
		// The lift is snapped from its small overshoot to exactly 0 one frame after the player is
		// released.
		itsLiftPosition = 0f;
		Vector3 aVectorj = itsLiftTransform.localPosition;
		aVectorj.y = itsLiftPosition;
		itsLiftTransform.localPosition = aVectorj;		
		
		itsPhase = 3;
	}
	
	public virtual void FieldDeadend () {
		if (itsPhase == 2){
			// Halts the ride mid-sequence and records where the player stands for the 2-unit
			// distance check in phase 9.
			StopAllCoroutines();
			itsPlayerStop = itsPlayerTransform.position;
			itsPhase = 9;
		}
	}
	
	// member variables
	Transform itsTransform;
    GamePlayerController itsPlayerController;
	
	int itsPhase;
	float itsLiftPosition;
	Vector3 itsPlayerDestination;
	Vector3 itsPlayerStop;
}
