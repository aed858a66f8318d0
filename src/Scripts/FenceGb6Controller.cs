/*
 * Lowers a fence body when triggered, keeps it down while the target stays within 4 units, then
 * raises it, all in one coroutine. itsPhase blocks re-entry and runs 0 idle, 1 lowering, 2 down, 3
 * raising and 4 raised, then returns to 0 at the end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FenceGb6Controller : MonoBehaviour {
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		
		itsBody = itsTransform.Find("FenceGb6Guide").Find("FenceGb6Body");
		
		itsBodyPosition = 0;
		itsPhase = 0;
	}
	
	public virtual void TriggerAction (Transform theTarget) {
		if (itsPhase == 0){
			itsPhase = 1;
			StartCoroutine(ActionSequence(theTarget));
		}
	}
	
	IEnumerator ActionSequence (Transform theTarget) {
		yield return null;
		
		itsBodyPosition = 0f;
		
		while (itsPhase == 1){
			// Lowers at 0.5 per second, so going from 0 to -0.98 takes about 1.96 seconds.
			itsBodyPosition -= 0.5f * Time.deltaTime;
			if (-0.98f < itsBodyPosition){
				Vector3 aVector = itsBody.localPosition;
				aVector.y = itsBodyPosition;
				itsBody.localPosition = aVector;		
			} else {
				itsBodyPosition = -0.98f;
				Vector3 aVector = itsBody.localPosition;
				aVector.y = itsBodyPosition;
				itsBody.localPosition = aVector;		
				itsPhase = 2;
			}
			yield return null;
		}
		
		// Checks the target's distance once per second.
		while ((theTarget.position - itsTransform.position).magnitude < 4)
			yield return new WaitForSeconds(1);
		
		itsPhase = 3;
		// If the target is already beyond 10, the position snaps to 0 and the next pass ends the
		// raise at once. Otherwise the body rises at 1 per second, taking about 0.98 seconds.
		if ((theTarget.position - itsTransform.position).magnitude > 10)
			itsBodyPosition = 0f;
		
		while (itsPhase == 3){
			itsBodyPosition += Time.deltaTime;
			if (itsBodyPosition <= 0){
				Vector3 aVector = itsBody.localPosition;
				aVector.y = itsBodyPosition;
				itsBody.localPosition = aVector;		
			} else {
				itsBodyPosition = 0f;
				Vector3 aVector = itsBody.localPosition;
				aVector.y = itsBodyPosition;
				itsBody.localPosition = aVector;		
				itsPhase = 4;
			}
			yield return null;
		}
		
		itsPhase = 0;
	}
	
	// member variables
	Transform itsTransform;
	Transform itsBody;
	
	float itsBodyPosition;
	int itsPhase;
}
