/*
 * Starts the owner's trap door sequence when a collider tagged "Player" enters this trigger, and
 * passes that collider's transform as the target.
 */
using UnityEngine;

[System.Serializable]
public class TrapDoorTrigger : MonoBehaviour
{
	public TrapDoorController itsOwner;
	public virtual void OnTriggerEnter(Collider theTarget)
	{
		if (theTarget.tag == "Player")
			itsOwner.TriggerAction(theTarget.transform);
	}
}
