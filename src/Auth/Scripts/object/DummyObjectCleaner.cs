/*
 * Destroys its own GameObject at a random delay of 0.2 to 0.5 seconds.
 */
using UnityEngine;

[System.Serializable]
public class DummyObjectCleaner : MonoBehaviour{
	
	public virtual void Start (){
		Object.Destroy(this.gameObject, Random.Range(0.2f, 0.5f));
	}
}
