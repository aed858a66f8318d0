/*
 * Runs the main statue switch. A click is accepted only when the view point is within 2 local
 * units, the switch is idle and the statue's GetReady check passes. The button then sinks, and
 * ButtonHold starts the statue's StartMove coroutine and waits until the statue is no longer busy.
 * After that the button rises back to rest. PlayerMoved resets the button at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatueSwController : MonoBehaviour {	//石像のコントローラのスイッチ
    public StatueController itsStatueController = null;

    private Transform  itsTransform;
    private int  itsPhase;			// ステートマシンを切り替えるステート
    private float itsButtonPosition;		//スイッチの現在位置

    public virtual void  Awake () {
        itsTransform = transform;
        itsPhase = 0;
        itsButtonPosition = 0;
    }

    public virtual void  Update () {
        switch (itsPhase) {			// 状態による場合分け
            case 1 :			// 押された直後　位置を小さくするだけの状態
                itsButtonPosition -= 0.1F* Time.deltaTime;
                if (itsButtonPosition < -0.02F) {
                    itsButtonPosition = -0.02F;
                    itsPhase = 2;
                    // Starting the coroutine by name lets PlayerMoved stop exactly this coroutine
                    // with StopCoroutine and the same name.
                    StartCoroutine("ButtonHold");		// ボタンを保持
                }
                itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
                break;

                case 3 :			// 戻り中 押し込まれた位置から元に戻す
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
        yield return new WaitForSeconds(0.2f);                            // 0.2秒間待ってから
        // The statue's coroutine is started on this switch's MonoBehaviour, so it runs on this
        // object rather than on the statue.
        StartCoroutine(itsStatueController.StartMove());		// 石像の動作開始を命令　動作が終わるまで待つ
        yield return new WaitForSeconds(0.45f);			    // 0.45秒間は無条件で待ち
        // The statue stays busy while it waits for the gate, so the button stays down until the
        // gate has reached its phase 2, plus the statue's 0.2 seconds.
        while (itsStatueController.GetBusy()) {	// 石像の動作中フラグがオンの間は
            yield return new WaitForSeconds(0.1f);	// 0.1秒待つ
        }
        yield return new WaitForSeconds( 0.2f );			// 0.2秒間無条件で待って
        itsPhase = 3;	// 状態 戻り中に遷移
    }

    public virtual void OnMouseDown () {
        Vector3 viewP;			//視点から2メートル以内だったら
        viewP = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);//視点の座標をボタンのローカル座標系に
        // GetReady is checked only at the click; the statue's own phase check in StartMove is the
        // only guard after that.
        if ((viewP.magnitude < 2) && (itsPhase == 0) && itsStatueController.GetReady()) {
            itsPhase = 1;	// ボタンが押された状態に遷移
        }
    }

    public virtual void PlayerMoved () {//移動したら押された状態を解除する
        if (0 < itsPhase) {
            // Only ButtonHold is stopped. The statue's StartMove coroutine, also running on this
            // object, keeps going, so the gate keeps opening.
            StopCoroutine("ButtonHold");
            itsButtonPosition = 0;
            itsTransform.localPosition = new Vector3(itsTransform.localPosition.x, itsButtonPosition, itsTransform.localPosition.z);
            itsPhase = 0;	    // 状態 待機中に遷移
        }
    }
}
