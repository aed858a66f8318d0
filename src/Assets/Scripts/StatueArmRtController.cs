/*
 * Drives a statue's right arm shaft through a 16-step swing, using a table of angles that rise
 * from 0 to 210 degrees and fall back to -30, and reports each finished step to the
 * FieldStatusManager under slot 1. StartMove begins a one-second step only while idle (phase 1).
 * Update interpolates from one table entry toward the next and returns to idle at the end.
 * RevertFieldStatus reloads the stored index and sets the angle directly.
 */
using UnityEngine;

[System.Serializable]
public class StatueArmRtController : MonoBehaviour {
    private Transform  itsArm;			// 腕下部への参照
    private FieldStatusManager   itsFieldStatusManager;
    private int itsCurrentPosition;//現在座標値
    private float itsTransitionRate;//腕が回転している最中の経過時間測定用

    private int[]   itsPositionTable;	// 16個の要素で、腕下部の回転角度の一覧
    private int[]   itsTransitionTable;	// 16個の要素で、前記の回転角度から次の回転角度へ変えるには何度足せば良いか、という一覧

    private int itsPhase;

    public virtual void  Awake () {
        itsFieldStatusManager = GetComponent<FieldStatusManager>();
        itsCurrentPosition = 0;
        itsTransitionRate = 0;
        itsPositionTable = new int[16] {0,30,60,90,120,150,180,210,180,150,120,90,60,30,0,-30};	// 回転角度テーブル
        // Each entry equals the next angle minus this one. For example, index 7 goes from 210 to
        // 180 with -30, and index 15 goes from -30 back to 0 with +30, so the two tables must be
        // changed together.
        itsTransitionTable = new int[16] {30,30,30,30,30,30,30,-30,-30,-30,-30,-30,-30,-30,-30,30};
        itsPhase = 0;
    }

    public virtual void  Start () {
        itsArm = transform.Find("StatueArmShaftR");			// 腕下部の Transform を見つける
        itsArm.localEulerAngles  = Vector3.zero;	// 腕を回転させて向きを 0度に
        itsPhase = 1;	// アイドル状態に遷移
    }

    public virtual void  Update () {
        if (itsPhase == 2) {							// 腕が回転中だったら回転させる
            itsTransitionRate = itsTransitionRate + Time.deltaTime;
            if (itsTransitionRate < 1) {
                // At index 8 with rate 0.25 the angle is 180 + 0.25 * -30 = 172.5 degrees.
                itsArm.localEulerAngles = new Vector3(itsPositionTable[itsCurrentPosition] + itsTransitionRate * itsTransitionTable[itsCurrentPosition], 0, 0);
            } else {	// 回転完了
                itsCurrentPosition = (itsCurrentPosition + 1) % 16;    // 移動完了　現在座標を加算　16を超えたら0
                itsArm.localEulerAngles = new Vector3(itsPositionTable[itsCurrentPosition], 0, 0);	    // 腕の方向を確定
                itsPhase = 1;	                // アイドル状態に遷移
                itsFieldStatusManager.SetData(1,itsCurrentPosition);	// フィールドに状態を通知
            }
        }
    }

    public virtual void StartMove () {
        if (itsPhase == 1) {        // 動いてなかったら
            itsTransitionRate = 0;	// 移動経過時間をゼロにセット
            itsPhase = 2;	    // 腕部 回転中に遷移
        }
    }

    public virtual bool GetBusy () {
        return !(itsPhase == 1);
    }

    public virtual int RefPosition () {
        return itsCurrentPosition;
    }

    public virtual void RevertFieldStatus () {		// フィールドの状態を復元する
        if (itsFieldStatusManager) {
            itsCurrentPosition = itsFieldStatusManager.GetData(1);	// フィールドの状態管理オブジェクトから座標値を取得
        } else { 
            itsCurrentPosition = 0;	// nullだった場合は暫定処置で0を設定
        }
        // The stored value is used directly as a table index, so it must lie between 0 and 15.
        itsArm.localEulerAngles  = new Vector3(itsPositionTable[itsCurrentPosition], 0, 0);			// 腕の向き更新
        itsPhase = 1;	// フィールドの状態を復元したのでアイドル状態に遷移
    }
}
