/*
 * Turns a statue's two eye shafts about their local Z axes in linked steps, the right eye by 40
 * degrees and the left by -80 degrees per step, and stores the finished step count in slot 0 of
 * the FieldStatusManager. StartMove begins a step only when idle. Update completes the step in
 * half a second, because the rate advances at twice the frame time. RevertFieldStatus sets both
 * eyes from the stored count and returns to idle.
 */
using UnityEngine;

[System.Serializable]
public class StatueEyeController : MonoBehaviour {	//目の部分のコントローラ
    private Transform  itsEyeR;			//右目の Transform
    private Transform  itsEyeL;			//左目の Transform
    private FieldStatusManager   itsFieldStatusManager;	    // フィールドの状態管理オブジェクト
    private int itsCurrentPosition;		//現在座標値
    private float itsTransitionRate;		//目が回転している最中の経過時間測定用
    private int itsPhase;

    public virtual void  Awake () {
        itsFieldStatusManager = GetComponent<FieldStatusManager>();
        itsCurrentPosition = 0;
        itsTransitionRate = 0;
        itsPhase = 0;
    }

    public virtual void  Start () {
        itsEyeR = transform.Find("StatueEyeShaftR");// 右目の Transform を見つける
        itsEyeR.localEulerAngles  = Vector3.zero;// 右目を回転させ向き 0 度に
        itsEyeL = transform.Find("StatueEyeShaftL");// 左目の Transform を見つける
        itsEyeL.localEulerAngles  = Vector3.zero;// 左目を回転させ向き 0 度に
        itsPhase = 1;				// 状態: アイドル状態に遷移
    }

    public virtual void  Update () {    				// 毎フレーム処理
        if (itsPhase == 2) {            // 移動中 目の回転角度計算
            // Doubling the elapsed time makes the rate reach 1 after 0.5 seconds instead of 1.
            itsTransitionRate += 2* Time.deltaTime;
            if (itsTransitionRate < 1) {
                itsEyeR.localEulerAngles  = new Vector3(0,0,(itsCurrentPosition + itsTransitionRate) * 40);
                // The left eye turns twice as far in the opposite direction: at position 2 and
                // rate 0.5 the right eye is at 100 degrees and the left at -200.
                itsEyeL.localEulerAngles  = new Vector3(0,0,(itsCurrentPosition + itsTransitionRate) * -80);
            } else { // 移動完了 現在座標を加算し 360度を超えたらゼロに
                // Nine steps of 40 degrees make one full turn for the right eye, and nine steps of
                // -80 make two turns for the left, so index 0 is the same pose for both eyes.
                itsCurrentPosition = (itsCurrentPosition + 1 ) % 9;
                itsEyeR.localEulerAngles  = new Vector3(0,0,itsCurrentPosition*40);// 右目の向き
                itsEyeL.localEulerAngles = new Vector3(0,0,itsCurrentPosition*-80);// 左目の向き
                itsPhase = 1;		// アイドル状態に遷移
                itsFieldStatusManager.SetData(0,itsCurrentPosition);	// フィールドの状態管理者に通知
            }
        }
    }

    public virtual void StartMove () {
        if (itsPhase == 1) {
            itsTransitionRate = 0;	// 移動経過時間をゼロにセット
            itsPhase = 2;		// 動作中状態に遷移
        }
    }

    public virtual bool GetBusy () {
        return !(itsPhase == 1);
    }

    public virtual int RefPosition () {
        return itsCurrentPosition;
    }

    public virtual void RevertFieldStatus () {		// フィールドの状態を復元する
        if (itsFieldStatusManager) {			// フィールドの状態管理オブジェクトへの参照が null でなかったら
            itsCurrentPosition = itsFieldStatusManager.GetData(0);	// 現在位置をフィールドの状態管理オブジェクトから取得
        } else {					// nullだった場合は暫定処置で0を設定
            itsCurrentPosition = 0;
        }
        itsEyeR.localEulerAngles  = new Vector3(0,0,itsCurrentPosition*40);	// 右目の向き更新
        itsEyeL.localEulerAngles  = new Vector3(0,0,itsCurrentPosition* -80);	    // 左目の向き更新
        itsPhase = 1;				// フィールドの状態を復元したのでアイドル状態に遷移
    }
}
