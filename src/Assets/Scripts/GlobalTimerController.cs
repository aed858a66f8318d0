/*
 * Counts five-second ticks once RevertFieldStatus sets phase 1. When the camera view point comes
 * within 6.5 units, the bars are set from the counter. In phase 2, each tick also counts up the
 * first bar, which carries down the chain. Beyond 10 units it returns to silent counting.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GlobalTimerController : MonoBehaviour
{
    public GlobalTimerBarMotor[] itsTimerBarMotor;
    public Transform itsDialTransform;
    private Transform itsTransform;
    private FieldStatusManager itsFieldStatusManager;
    private float itsTimerValue;
    private int itsCounterValue;
    private int itsPhase;

    // Use this for initialization
    void Awake() {
		itsTransform = this.transform;
		itsFieldStatusManager = this.GetComponent<FieldStatusManager>();
        itsTimerValue = 0;
        itsCounterValue = 0;
        itsPhase = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if(0 < itsPhase){
            itsTimerValue += Time.deltaTime;
            if(itsPhase == 2){
                Vector3 theDialAngles = itsDialTransform.localEulerAngles;
                // The dial turns 72 degrees per second, one full turn per five-second tick, offset
                // by 252.
                theDialAngles.y = itsTimerValue * 72 + 252;
                itsDialTransform.localEulerAngles = theDialAngles;
                if(5 < itsTimerValue){
                    itsCounterValue++;
                    // Subtracting 5 instead of zeroing keeps the leftover time for the next tick.
                    itsTimerValue -= 5;
                    itsTimerBarMotor[0].CountUp();
                }
            }else{
                if(5 < itsTimerValue){
                    itsCounterValue++;
                    if(976562499 < itsCounterValue) itsCounterValue = 0;
                    itsTimerValue -= 5;
                }
            }
        }
	}

    /// <summary>
    /// Writes the lowest ten base-5 digits of the counter, least significant into
    /// itsTimerBarMotor[0]. For example, 27 gives 2, 0, 1, then zeros. At least ten motors are
    /// needed.
    /// </summary>
    void SetBarPosition(){
        int theBuff = itsCounterValue;
        for(int theCount = 0; theCount < 10; theCount++){
            itsTimerBarMotor[theCount].SetValue(theBuff % 5);
            theBuff /= 5;
        }
    }

    public void RevertFieldStatus(){
		// Start and stop both use the string name, so this stop can end the run started here.
		this.StopCoroutine("PlayerMonitorSequence");
        itsTimerValue = 0;
        itsCounterValue = itsFieldStatusManager.GetData(0);
        itsPhase = 1;
		StartCoroutine("PlayerMonitorSequence");
    }

	/// <summary>
	/// Waits 30 seconds before the first check. The gap between 6.5 and 10 keeps small moves near
	/// one edge from toggling the display.
	/// </summary>
	private IEnumerator PlayerMonitorSequence() {
        yield return new WaitForSeconds(30);
        while(true){
            while(6.5f < (CameraViewController.itsViewPoint - itsTransform.position).magnitude) yield return new WaitForSeconds(0.5f);
            SetBarPosition();
            itsPhase = 2;
            while((CameraViewController.itsViewPoint - itsTransform.position).magnitude < 10) yield return new WaitForSeconds(1);
            itsPhase = 1;
        }
	}
    
    /// <summary>
    /// Only the tick count is saved. Time within the current tick is dropped, since revert resets
    /// it to 0.
    /// </summary>
    public void RecordFieldStatus(){
        itsFieldStatusManager.SetData(0, itsCounterValue);
    }
}
