/*
 * Runs the push switch that turns the statue's eyes one step per press. A click from within 2
 * local units while idle starts the press. Update lowers the button, ButtonHold calls the eye
 * controller's StartMove and waits for it to become idle, and Update then raises the button again.
 * PlayerMoved stops every coroutine on this object and puts the button back at rest in phase 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatueSwEyeController : MonoBehaviour {
    public StatueEyeController itsStatueEyeController;

    private Transform itsTransform;
    private int  itsPhase;	//ステートマシンを切り替えるステート
    private float itsButtonPosition;	//スイッチの位置

    public virtual void  Awake () {
        itsTransform = transform;		// 自分の Transform を保持
        itsPhase = 0;
        itsButtonPosition = 0;
    }

    public virtual void  Update () {
        switch (itsPhase) {			// 状態による場合分け
            case 1 :			//押された直後　位置を小さくするだけの状態
                itsButtonPosition -= 0.1F* Time.deltaTime;
                if (itsButtonPosition < -0.02F) {
                    itsButtonPosition = -0.02F;
                    itsPhase = 2;
                    // Entering phase 2 here means the coroutine is started once, and Update does
                    // nothing further until the coroutine sets phase 3.
                    StartCoroutine(ButtonHold());	// ボタンを保持
                }
                itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
            break;

                case 3 :			// 戻り中　押し込まれた位置から元に戻す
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
        itsStatueEyeController.StartMove();
        // The eye step takes about 0.5 seconds, so after this wait the loop below usually polls
        // only briefly.
        yield return new WaitForSeconds(0.45f);
        while (itsStatueEyeController.GetBusy()) {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.2f);
        itsPhase = 3;
    }

    public virtual void OnMouseDown () {
        Vector3 viewP;			//自分から2メートル以内だったら
        viewP = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);//プレイヤーの位置をこのスイッチのローカル座標系に
        // Only phase 0 accepts a click, so a second click during a press is ignored.
        if ((viewP.magnitude < 2) && (itsPhase == 0)) {
            itsPhase = 1;				// ボタンが押された状態に遷移
        }
    }

    public virtual void  PlayerMoved () {
        if (0 < itsPhase) {
            // Stops ButtonHold, but an eye step already started still finishes in the eye
            // controller.
            StopAllCoroutines();
            itsButtonPosition = 0;
            itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
            itsPhase = 0;				// 状態: 待機中に遷移

        }
    }
}
