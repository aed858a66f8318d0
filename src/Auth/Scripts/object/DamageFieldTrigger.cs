/*
 * Each physics step that a Player-tagged collider stays inside this trigger, its AddDamage is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class DamageFieldTrigger : MonoBehaviour{
	
	public virtual void OnTriggerStay (Collider theTarget){
		if (theTarget.tag == "Player") {
			theTarget.GetComponent<GamePlayerController>().AddDamage();
		}
	}
}
