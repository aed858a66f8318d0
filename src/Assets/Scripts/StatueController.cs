/*
 * Coordinates a statue's eye, left arm and right arm with a gate. GetReady is true only when the
 * eye sits at position 3, the left arm at 5, the right arm at 1 or 13, and the gate reports phase
 * 0. StartMove is a coroutine that tells the gate to open and keeps this statue busy until the
 * gate reaches phase 2, plus another 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StatueController : MonoBehaviour {
    public GateC1Controller  itsGateController = null;	// 石像が繋がっている門を動かすオブジェクトへの参照

    private StatueEyeController  itsEyeController = null;	// 目の部分への参照
    private StatueArmRtController itsArmRtController = null;	// 右腕への参照
    private StatueArmLtController itsArmLtController = null;	// 左腕への参照
    private int  itsPhase;				// ステートマシンの状態

    public virtual void  Awake () {
        itsEyeController = GetComponent<StatueEyeController>();// GetComponent目の部分
        itsArmRtController = GetComponent<StatueArmRtController>();// GetComponet右腕
        itsArmLtController = GetComponent<StatueArmLtController>();// GetComponet左腕
        itsPhase = 0;					// ステートマシンの状態初期化
    }

    public virtual void  Start () {
        itsPhase = 1;					// アイドル状態に遷移
    }

    public virtual bool GetReady () {			// 他のオブジェクトから使われる関数の宣言
        bool result;
        result = false;

        // 石像が動かせる状態かどうか調べる
        // 石像が動かせる状態だったら 戻り値を true，そうでなかったら false
        if ((itsEyeController.RefPosition() == 3) && (itsArmLtController.RefPosition() == 5)) {
            // Right-arm indices 1 and 13 both map to 30 degrees in that arm's angle table, so
            // either pose passes.
            if ((itsArmRtController.RefPosition() == 1) || (itsArmRtController.RefPosition() == 13)) {
                if (itsGateController.RefPhase() == 0) {
                    result = true;
                }
            }
        }
        return result;
    }

    public virtual IEnumerator  StartMove () {
        // A call made outside idle ends the coroutine at once without touching the gate.
        if (itsPhase == 1) {
            itsGateController.OpenGate();	// 門を動かすオブジェクトに命令を送る
            itsPhase = 2;		// 動作中の状態に遷移
            // Polls every 0.1 seconds; if the gate never reaches phase 2, this statue stays busy.
            while (itsGateController.RefPhase() != 2) {
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds (0.2f);
            itsPhase = 1;		// アイドル状態に遷移
        }
    }

    public virtual bool GetBusy () {
        return !(itsPhase == 1);
    }
}
