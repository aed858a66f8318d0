/*
 * Rotates a statue's left arm shaft about its local X axis in 30-degree steps, one step per
 * StartMove call, and reports each finished step to the FieldStatusManager on the same object
 * under slot 2. Phase 0 lasts until Start runs, phase 1 is idle and phase 2 is turning. Update
 * animates only in phase 2 and returns to phase 1 when the step ends. RevertFieldStatus reloads
 * the stored position and snaps the shaft to it.
 */
using UnityEngine;

[System.Serializable]
public class StatueArmLtController : MonoBehaviour {
    private Transform  itsArm;              //腕下部への参照
    private FieldStatusManager   itsFieldStatusManager;     //フィールドの状態管理オブジェクト
    private int itsCurrentPosition;//現在座標値
    private float itsTransitionRate;//腕が回転している最中の経過時間測定用
    private int itsPhase;

    public virtual void  Awake () {
        itsFieldStatusManager = GetComponent<FieldStatusManager>();//フィールドの状態管理オブジェクト
        itsCurrentPosition = 0;//現在座標値
        itsTransitionRate = 0;
        itsPhase = 0;

    }

    public virtual void  Start () {
        itsArm = transform.Find("StatueArmShaftL");            // 腕下部 の Transform を見つける
        itsArm.localEulerAngles  = Vector3.zero;              // 腕下部を回転 0 °に
        itsPhase = 1;
    }

    public virtual void  Update () {
        if (itsPhase == 2) {                                    // 移動中だったら 腕を回転させる
            itsTransitionRate = itsTransitionRate + Time.deltaTime;
            if (itsTransitionRate < 1) {
                // Interpolates linearly over one second: at position 4 and rate 0.5 the angle is
                // (4 + 0.5) * 30 = 135 degrees.
                itsArm.localEulerAngles = new Vector3((itsCurrentPosition + itsTransitionRate) * 30,0,0);
            } else {
                itsCurrentPosition = (itsCurrentPosition + 1 ) % 12;// 移動完了　現在座標を加算　2πを超えたらゼロに
                // Snapping to the exact step angle removes any overshoot left by the last frame's
                // rate, which can end above 1.
                itsArm.localEulerAngles = new Vector3(itsCurrentPosition * 30,0,0);
                itsPhase = 1;	    // アイドル状態に遷移
                itsFieldStatusManager.SetData(2,itsCurrentPosition);// フィールドの状態管理者に通知　
            }
        }
    }

    public virtual void StartMove () {
        // A call made while the arm is turning is ignored, so repeated presses cannot restart or
        // stack a step.
        if (itsPhase == 1) {        // 動いてなかったら
            itsTransitionRate = 0;	// 移動経過時間をゼロにセット
            itsPhase = 2;	    // 腕部 回転中に遷移
        }
    }

    public virtual bool GetBusy () {
        // Also reports busy in phase 0, that is, before Start has run.
        return !(itsPhase == 1);
    }

    public virtual int RefPosition () {
        return itsCurrentPosition;
    }

    public virtual void RevertFieldStatus () {
        if (itsFieldStatusManager) {
            itsCurrentPosition = itsFieldStatusManager.GetData(2);	    // フィールドの状態管理オブジェクトから座標値を取得
        } else {
            itsCurrentPosition = 0;	// nullだった場合は暫定処置で0を設定
        }
        itsArm.localEulerAngles = new Vector3(itsCurrentPosition * 30, 0, 0);		// 腕下部の向き計算
        itsPhase = 1;	// フィールドの状態を復元したのでアイドル状態に遷移
    }
}
