/*
 * Each physics step a player stays inside this collider, it reports this trigger's index and the
 * player's distance to the ElevatorController given by SetOwner; SetActive turns detection on or
 * off by enabling the collider.
 */
using UnityEngine;

[System.Serializable]
public class ElevatorTrigger : MonoBehaviour {
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		itsCollider = GetComponent<Collider>();
	}
	
	public virtual void OnTriggerStay (Collider theTarget) {
		if (theTarget.tag == "Player" && itsOwner){
			// Distance is measured between transform origins, so a player 3 units from this
			// object's pivot passes 3.
			itsOwner.TriggerAction(itsIndex, (theTarget.transform.position - itsTransform.position).magnitude);
		}
	}
	
	public virtual void SetOwner (ElevatorController theOwner, int theIndex) {
		itsOwner = theOwner;
		itsIndex = theIndex;
	}
	
	public virtual void SetActive (bool theValue) {
		isActive = theValue;
		itsCollider.enabled = isActive;
	}
	
	// member variables
	Transform itsTransform;
	Collider itsCollider;
	
	ElevatorController itsOwner;
	int itsIndex;
	bool isActive;
}
