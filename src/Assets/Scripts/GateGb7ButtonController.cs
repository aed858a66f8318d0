/*
 * Animates a clickable button that, once the camera view point is within 2 units and the button is
 * idle, slides along local x, asks the gate controller to act, then springs back after two
 * seconds. The phase field blocks new presses until the sequence sets it back to 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateGb7ButtonController : MonoBehaviour
{
    private Transform itsTransform;
    private GateGb7Controller itsHost;
    private float itsButtonPosition;
    private int itsPhase;

    // Use this for initialization
    void Awake() {
		itsTransform = this.transform;
        itsButtonPosition = 0;
        itsPhase = 0;
	}
    // Use this for initialization
    void Start() {
        // The gate controller must sit exactly three parents above this button.
        itsHost = itsTransform.parent.parent.parent.GetComponent<GateGb7Controller>();
    }

	void OnMouseDown() {
        if((CameraViewController.itsViewPoint - itsTransform.position).magnitude < 2 && itsPhase == 0){
           itsPhase = 1;
           StartCoroutine(ButtonSequence());
        }
	}

	private IEnumerator ButtonSequence() {
        Vector3 thePosition;
        while(itsPhase == 1){
            // At 0.24 units per second the 0.03 travel takes 0.125 s, clamped so it never
            // overshoots.
            itsButtonPosition -= 0.24f * Time.deltaTime;
            if(-0.03f > itsButtonPosition){
                itsButtonPosition = -0.03f;
                itsPhase = 2;
            }
            thePosition = itsTransform.localPosition;
            thePosition.x = itsButtonPosition;
            itsTransform.localPosition = thePosition;
            yield return null;
        }
        itsHost.ButtonAction();
        itsPhase = 3;
        // The button stays pressed, in phase 3, for these two seconds.
        yield return new WaitForSeconds(2);
        itsButtonPosition = 0;
        thePosition = itsTransform.localPosition;
        thePosition.x = itsButtonPosition;
        itsTransform.localPosition = thePosition;
        itsPhase = 0;
	}
}
