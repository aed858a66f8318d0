/*
 * Swings a door open about its local Y axis when the view point comes within 2.5 units of a spot 4
 * units along world Z from the door, and closes it once the view point is more than 4 units away.
 * Phases are 0 closed, 1 opening, 2 open, 3 closing. The gap between 2.5 and 4 keeps the door from
 * flickering at the edge.
 */
using UnityEngine;

[System.Serializable]
public class SummitDoorController : MonoBehaviour {
    private Transform  itsTransform;
    private int  itsDoorPhase;
    private float  itsDoorPos;

    public virtual void  Awake () {
        itsTransform = transform;
        itsDoorPhase = 0;
        itsDoorPos = 0;
    }

    public virtual void  Update () {
        switch (itsDoorPhase) {			// 状態による場合分け
            case 0 ://ドアが閉まった状態
                if ( (CameraViewController.itsViewPoint- (itsTransform.position + new Vector3(0,0,4))).magnitude < 2.5) {
                    itsDoorPhase = 1;
                }
            break;

            case 2: // ドアが開いた状態
                // Phases 1 and 3 check no distance, so the door finishes opening even if the
                // viewer leaves, and it does not reopen while closing.
                if ( 4 < (CameraViewController.itsViewPoint- (itsTransform.position + new Vector3(0,0,4))).magnitude) {
                    itsDoorPhase = 3;
                }
            break;
            case 1 :					// ドアが開き中
                // Opens at 30 degrees per second and stops at 32 degrees, which takes just over a
                // second.
                itsDoorPos = itsDoorPos + 30* Time.deltaTime;
                if (32 < itsDoorPos) {
                    itsDoorPos = 32;
                    itsDoorPhase = 2;
                }
                itsTransform.localEulerAngles = new Vector3(itsTransform.localEulerAngles.x,itsDoorPos,itsTransform.localEulerAngles.z);
            break;

            case 3 :					// ドアが閉まり中
                // Closes at 30 degrees per second until the angle drops below 1.5 degrees, then
                // slows to 3, so the last part takes about half a second.
                itsDoorPos = itsDoorPos - ((itsDoorPos >= 1.5F)? 30: 3) * Time.deltaTime;
                if (itsDoorPos < 0) {
                    itsDoorPos = 0;
                    itsDoorPhase = 0;
                }
                itsTransform.localEulerAngles = new Vector3(itsTransform.localEulerAngles.x,itsDoorPos,itsTransform.localEulerAngles.z);
            break;
        }
    }
}
