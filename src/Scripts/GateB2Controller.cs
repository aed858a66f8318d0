/*
 * Opens a gate by lowering its child fence from local Y 0 (closed) to -0.85 (open), and closes it
 * by raising the fence back. The phase numbers follow the comment below. Update moves the fence
 * only in phases 1 and 3, at 1 unit per second, so a full travel takes about 0.85 seconds.
 */
using UnityEngine;

[System.Serializable]
public class GateB2Controller : MonoBehaviour {
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		itsFenceTransform = itsTransform.Find("GateB2Fence");
		
		itsGatePhase = 0;
		itsFencePos = 0;
	}
		
	// Update is called once per frame
	public virtual void Update () {
		switch (itsGatePhase){
		case 1:
			// going down
			itsFencePos -= Time.deltaTime;
			// Once the fence passes -0.85 it is clamped there and the gate counts as open.
			if (itsFencePos > -0.85f){
				Vector3 aVector = itsFenceTransform.localPosition;
				aVector.y = itsFencePos;
				itsFenceTransform.localPosition = aVector;		
			} else {
				itsFencePos = -0.85f;
				Vector3 aVector = itsFenceTransform.localPosition;
				aVector.y = itsFencePos;
				itsFenceTransform.localPosition = aVector;		
				itsGatePhase = 2;
			}
			
			break;
		case 3:
			// going up
			itsFencePos += Time.deltaTime;
			if (itsFencePos < 0f){
				Vector3 aVector = itsFenceTransform.localPosition;
				aVector.y = itsFencePos;
				itsFenceTransform.localPosition = aVector;		
			} else {
				itsFencePos = 0f;
				Vector3 aVector = itsFenceTransform.localPosition;
				aVector.y = itsFencePos;
				itsFenceTransform.localPosition = aVector;		
				itsGatePhase = 0;
			}
			break;
		}
	}
	
	/*
	gatephase
	0 closed
	1 opening (fence going down)
	2 open
	3 closing (fence going up)
	*/
	
	public virtual void OpenGate () {
		// Opening starts only from closed, and closing only from open. Calls made mid-motion are
		// ignored: CloseGate while opening does nothing, and the opening completes.
		if (itsGatePhase == 0)
			itsGatePhase = 1;
	}
	
	public virtual void CloseGate () {
		if (itsGatePhase == 2)
			itsGatePhase = 3;
	}
	
	/// <summary>
	/// Snaps to open from any other phase, including mid-motion. Update animates only phases 1 and
	/// 3, so setting 2 ends any movement.
	/// </summary>
	public virtual void OpenGateImmediate () {
		if (itsGatePhase != 2){
			itsFencePos = -0.85f;
			Vector3 aVector = itsFenceTransform.localPosition;
			aVector.y = itsFencePos;
			itsFenceTransform.localPosition = aVector;		
			itsGatePhase = 2;
		}
	}
	
	public virtual void CloseGateImmediate () {
		// Snaps to closed from any other phase, which also stops an opening in progress.
		if (itsGatePhase != 0){
			itsFencePos = 0f;
			Vector3 aVector = itsFenceTransform.localPosition;
			aVector.y = itsFencePos;
			itsFenceTransform.localPosition = aVector;		
			itsGatePhase = 0;
		}
	}
	
	/// <summary>
	/// Returns the raw phase number, 0 to 3 as listed above.
	/// </summary>
	public virtual int RefPhase () {
		return itsGatePhase;
	}
	
	// member variables
	Transform itsTransform;
	Transform itsFenceTransform;
	
	int itsGatePhase;
	float itsFencePos;
}
