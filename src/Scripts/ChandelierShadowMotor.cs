/*
 * Shows this renderer only while the target's Y is above zero, and slides it along Z in proportion
 * to that height. The target is polled from a coroutine that Start launches after half a second
 * and that FieldDeadend launches again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChandelierShadowMotor : MonoBehaviour {
	// public member variables
	public Transform itsTarget;
	
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		itsRenderer = GetComponent<Renderer>();
		
		itsBasePosZ = itsTransform.position.z;
	}
	
	// Use this for initialization
	public virtual IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(TargetMonitorSequence());
	}
	
	// target monitor sequence
	IEnumerator TargetMonitorSequence () {
		float theTargetPosY = 0;
		
		while (true){
			itsRenderer.enabled = false;
			yield return null;
			
			// Polls once per second, so the shadow can reappear up to a second after the target
			// rises.
			while (itsTarget.position.y < 0)
				yield return new WaitForSeconds(1);
			
			itsRenderer.enabled = true;
			
			while (true){
				theTargetPosY = itsTarget.position.y;
				// For example, a target at Y 10 puts this object 2.6 past its base Z. At Y zero or
				// below, break returns to the outer loop, which hides the renderer again.
				if (0 < theTargetPosY){
					Vector3 aVector = itsTransform.position;
					aVector.z = itsBasePosZ + theTargetPosY * 0.26f;
					itsTransform.position = aVector;		
				} else {
					break;
				}
				
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	public virtual IEnumerator FieldDeadend () {
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(TargetMonitorSequence());
	}
	
	// member variables
	Transform itsTransform;
	Renderer itsRenderer;
	float itsBasePosZ;
}
