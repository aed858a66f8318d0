/*
 * Runs a push switch for the statue's left arm. A mouse click within 2 local units of the view
 * point sinks the button 0.02 units; a coroutine then starts one arm step, waits for the arm to
 * finish, and lets the button rise again. Phases run 0 idle, 1 sinking, 2 held, 3 rising, then
 * back to 0. PlayerMoved aborts any press in progress and snaps the button back up.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatueSwArmLtController : MonoBehaviour {
    public  StatueArmLtController itsStatueArmLtController;

    private Transform  itsTransform;
    private int  itsPhase;			// ステート・マシンの状態
    private float itsButtonPosition;	//スイッチの現在位置

    public virtual void  Awake () {
        itsTransform = transform;
        itsPhase = 0;
        itsButtonPosition = 0;
    }

    public virtual void  Update () {
        switch (itsPhase) {			// 状態による場合分け
            case 1 :			// 押し込み中の処理
                // Sinks at 0.1 units per second, so reaching -0.02 takes about 0.2 seconds.
                itsButtonPosition -= 0.1F* Time.deltaTime;
                if (itsButtonPosition < -0.02F) {
                    itsButtonPosition = -0.02F;
                    itsPhase = 2;
                    // The coroutine starts only once per press, because the phase leaves 1 right
                    // here.
                    StartCoroutine(ButtonHold());
                }
                itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
            break;

                case 3 :			// 戻り中の処理
                itsButtonPosition += 0.1F* Time.deltaTime;
                if (0 < itsButtonPosition) {
                    itsButtonPosition = 0;
                    itsPhase = 0;
                }
                itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
            break;
        }
    }

    private IEnumerator  ButtonHold () {
        yield return new WaitForSeconds(0.2f);
        itsStatueArmLtController.StartMove();
        // If StartMove was ignored because the arm was already turning, the poll below still waits
        // for that turn to end before the button rises.
        yield return new WaitForSeconds(0.45f);
        while (itsStatueArmLtController.GetBusy()) {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.2f);
        itsPhase = 3;
    }

    public virtual void OnMouseDown () {
        Vector3 viewP;
        // The view point is converted into the switch's local space, so the 2-unit limit is scaled
        // by the switch's transform.
        viewP = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
        if ((viewP.magnitude < 2) && (itsPhase == 0)) {
            itsPhase = 1;				// 状態: 押し込み中に遷移
        }
    }

    public virtual void  PlayerMoved () {
        if (0 < itsPhase) {
            // Stopping the coroutine does not undo a StartMove already sent, so the arm can finish
            // its step after the button resets.
            StopAllCoroutines();
            itsButtonPosition = 0;
            itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
            itsPhase = 0;				// 状態: 待機中に遷移

        }
    }
}
