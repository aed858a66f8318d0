/*
 * A lever switch whose knob sensor forwards clicks here. A click counts only when the camera view
 * point is within 1 unit of the switch. The phase cycles through 0 off, 1 turning on, 2 on and 3
 * turning off, and clicks during 1 or 3 are ignored. When an animation ends, the host given to
 * SetHost receives its message with true or false. RecordFieldStatus saves the phase in slot 0 of
 * the FieldStatusManager, and RevertFieldStatus restores it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GeneralSwitchController : MonoBehaviour
{
    private GameObject itsHostObject;
    private string itsHostMessage;
    private FieldStatusManager itsFieldStatusManager;
    private Transform itsKnob;
    private int itsPhase;
    private float itsKnobPosition;
    private Vector3 itsPosition;

    // Use this for initialization
    void Awake() {
        itsPhase = 0;
        itsKnobPosition = 0;
        itsPosition = this.transform.position;
    }
	
	// Use this for initialization
	void Start () {
        itsFieldStatusManager = GetComponent<FieldStatusManager>();
		itsKnob = transform.Find("GeneralSwitchShaft");
		itsKnob.Find("GeneralSwitchKnob").GetComponent<GeneralSwitchSensor>().SetOwner(this);
	}
    
    public void KnobClicked(){
        if((CameraViewController.itsViewPoint - itsPosition).magnitude < 1){
            switch(itsPhase){
                case 0:
                    itsPhase = 1;
                    StartCoroutine(SwitchOnSequence());
                break;
                case 2:
                    itsPhase = 3;
                    StartCoroutine(SwitchOffSequence());
                break;
            }
        }
    }
    /// <summary>
    /// Waits one frame, then raises the knob at 75 degrees per second until it passes 7. From -7,
    /// the 14 degrees take about 0.19 s.
    /// </summary>
    IEnumerator SwitchOnSequence(){ 
        yield return null;
        while(itsPhase == 1){
            itsKnobPosition += 75 * Time.deltaTime;
            if(7 < itsKnobPosition){
                itsKnobPosition = 7;
                itsPhase = 2;
            }
            Vector3 theAngles = itsKnob.localEulerAngles;
            theAngles.x = itsKnobPosition;
            itsKnob.localEulerAngles = theAngles;
            yield return null;
        }
        // The message name comes from SetHost. With no host set, nothing is sent.
        if(itsHostObject) itsHostObject.SendMessage(itsHostMessage, true);
    }
    /// <summary>
    /// Same as switching on, but the knob falls at 85 degrees per second to -7 and the host gets
    /// false.
    /// </summary>
    IEnumerator SwitchOffSequence(){ 
        yield return null;
        while(itsPhase == 3){
            itsKnobPosition -= 85 * Time.deltaTime;
            if(-7 > itsKnobPosition){
                itsKnobPosition = -7;
                itsPhase = 0;
            }
            Vector3 theAngles = itsKnob.localEulerAngles;
            theAngles.x = itsKnobPosition;
            itsKnob.localEulerAngles = theAngles;
            yield return null;
        }
        if(itsHostObject) itsHostObject.SendMessage(itsHostMessage, false);
    }

    public void SetHost(GameObject theHostObject, string theHostMessage){
        itsHostObject = theHostObject;
        itsHostMessage = theHostMessage;
    }

    /// <summary>
    /// Stops any running animation first, so no late message follows. Stored phases 1 and 2 snap to
    /// on at 7, and 3 and 0 snap to off at -7. Either way the host is told at once. Without a
    /// FieldStatusManager the switch reverts to off. Any other stored value leaves the knob
    /// untouched.
    /// </summary>
    public void RevertFieldStatus(){
        StopAllCoroutines();
        if(itsFieldStatusManager){
            itsPhase = itsFieldStatusManager.GetData(0);
        }else{
            itsPhase = 0;
        }
        Vector3 theAngles;
        switch(itsPhase){
            case 1:
            case 2:
                itsPhase = 2;
                itsKnobPosition = 7;
                theAngles = itsKnob.localEulerAngles;
                theAngles.x = itsKnobPosition;
                itsKnob.localEulerAngles = theAngles;
                if(itsHostObject) itsHostObject.SendMessage(itsHostMessage, true);
            break;
            case 3:
            case 0:
                itsPhase = 0;
                itsKnobPosition = -7;
                theAngles = itsKnob.localEulerAngles;
                theAngles.x = itsKnobPosition;
                itsKnob.localEulerAngles = theAngles;
                if(itsHostObject) itsHostObject.SendMessage(itsHostMessage, false);
            break;
        }
    }

    /// <summary>
    /// A phase caught mid-animation (1 or 3) is saved as is and resolved when it is reverted.
    /// </summary>
    public void RecordFieldStatus(){
        itsFieldStatusManager.SetData(0, itsPhase);
    }
}
