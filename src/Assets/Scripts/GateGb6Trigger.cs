/*
 * Passes the transform of a Player-tagged object that enters this trigger to the GateGb6Controller
 * on the immediate parent.
 */
using UnityEngine;

[System.Serializable]
public class GateGb6Trigger : MonoBehaviour
{
	private GateGb6Controller itsHost;

	// Use this for initialization
	void Start () {
		itsHost = this.transform.parent.GetComponent<GateGb6Controller>();
	}
	
	void OnTriggerEnter(Collider theTarget) {
		if(theTarget.tag == "Player"){
            itsHost.TriggerAction(theTarget.transform);
		}
	}
}
