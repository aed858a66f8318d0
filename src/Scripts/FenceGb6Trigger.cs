/*
 * Passes the transform of a player who enters this trigger to the assigned FenceGb6Controller.
 */
using UnityEngine;

[System.Serializable]
public class FenceGb6Trigger : MonoBehaviour {
	// public member variables
	public FenceGb6Controller itsOwner;

	public virtual void OnTriggerEnter (Collider theTarget) {
		if (theTarget.tag == "Player"){
			itsOwner.TriggerAction(theTarget.transform);
		}
	}
}
