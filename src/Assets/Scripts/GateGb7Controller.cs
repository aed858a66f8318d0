/*
 * Raises and lowers the GateGb7Guide child on button presses and stores the settled state in slot
 * 0 of a FieldStatusManager so it can be restored. The phase goes 0 down, 1 rising, 2 top reached,
 * 3 up, 4 lowering, 5 bottom reached, then back to 0. ButtonAction starts a move only from phase 0
 * or 3, so presses during motion do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateGb7Controller : MonoBehaviour
{
    private Transform itsGate;
    private FieldStatusManager itsFieldStatusManager;
    private float itsGatePosition;
    private int itsPhase;

    // Use this for initialization
    void Awake() {
		itsFieldStatusManager = this.GetComponent<FieldStatusManager>();
        itsGatePosition = 0;
        itsPhase = 0;
	}
	// Use this for initialization
	void Start () {
		itsGate = this.transform.Find("GateGb7Guide");
	}
    
    public void ButtonAction(){
        switch(itsPhase){
            case 0:
               itsPhase = 1;
               StartCoroutine(GateUpSequence());
            break;
            case 3:
               itsPhase = 4;
               StartCoroutine(GateDownSequence());
            break;
        }
    }

    private IEnumerator GateUpSequence(){
        yield return new WaitForSeconds(0.1f);
        while(itsPhase == 1){
            // At one unit per second the 1.85 rise takes about 1.85 s plus the two 0.1 s pauses.
            itsGatePosition += Time.deltaTime;
            if(1.85f < itsGatePosition){
                itsGatePosition = 1.85f;
                itsPhase = 2;
            }
            Vector3 thePosition = itsGate.localPosition;
            thePosition.y = itsGatePosition;
            itsGate.localPosition = thePosition;
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        itsPhase = 3;
		// Only settled values are stored, 3 here and 0 after lowering, which RevertFieldStatus
		// reads back.
		itsFieldStatusManager.SetData(0, itsPhase);
    }

    private IEnumerator GateDownSequence(){
        yield return new WaitForSeconds(0.1f);
        while(itsPhase == 4){
            itsGatePosition -= Time.deltaTime;
            if(0 > itsGatePosition){
                itsGatePosition = 0;
                itsPhase = 5;
            }
            Vector3 thePosition = itsGate.localPosition;
            thePosition.y = itsGatePosition;
            itsGate.localPosition = thePosition;
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        itsPhase = 0;
		itsFieldStatusManager.SetData(0, itsPhase);
    }
    
    public void RevertFieldStatus(){
        // Stopping coroutines first keeps a running sequence from moving the gate after it is
        // snapped.
        StopAllCoroutines();
        if(itsFieldStatusManager){
            if(itsFieldStatusManager.GetData(0) == 3){
                itsPhase = 3;
                itsGatePosition = 1.85f;
            }else{
                itsPhase = 0;
                itsGatePosition = 0;
            }
        }else{
            // With no status manager the gate falls back to down.
            itsPhase = 0;
            itsGatePosition = 0;
        }
        Vector3 thePosition = itsGate.localPosition;
        thePosition.y = itsGatePosition;
        itsGate.localPosition = thePosition;
    }
}
