/*
 * Starts the parent's lid cycle when an object tagged Player enters this trigger, but only while
 * the chandelier's world y is above 0.
 */
using UnityEngine;

[System.Serializable]
public class GateGb6SwTrigger : MonoBehaviour
{
    public Transform itsChandelier;
	private GateGb6SwController itsHost;

	// Use this for initialization
	void Start () {
		itsHost = this.transform.parent.GetComponent<GateGb6SwController>();
	}
	
	void OnTriggerEnter(Collider theTarget) {
		if(theTarget.tag == "Player"){
            if(0 < itsChandelier.position.y){
				StartCoroutine(itsHost.TriggerAction(theTarget.transform));
            }
		}
	}
}
