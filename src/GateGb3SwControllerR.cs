/*
 * Drives one rotating ring of a multi-ring switch: TurnStart spins it about its local up axis for
 * one second by a whole number of steps, then SetRingPosition snaps it to the exact step angle.
 * The per-ring step count comes from itsRingIndex in Awake, and itsPhase lets other code poll for
 * completion or cancel a pending snap.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateGb3SwControllerR : MonoBehaviour{

	// 設定データ
		public int itsRingIndex;

	// Awake
	Transform itsTransform;
	GateGb3SwController itsOwner;


	// 作業用
	int itsPhase;				// 制御状態
	int itsRingPosition;			// リング位置
	int itsNextPosition;			// リング位置
	int itsRingStep;			// リングの単位分割数
	Vector3 itsRingSpeed;		// リングの回転速度


	// 初期化
	public void Awake(){

		itsTransform=transform;
		itsPhase=0;
		itsRingPosition=0;
		itsNextPosition=0;

		// Ring 0, 1 and 2 get 8, 10 and 12 steps, giving 45, 36 and 30 degrees per step with
		// integer division.
		switch(itsRingIndex){
			case 0: itsRingStep=8; break;
			case 1: itsRingStep=10; break;
			case 2: itsRingStep=12; break;
			}
		}


	// アップデート
	public void Update(){

		// Rotation only runs while a target differs from the current step, so a turn by a whole
		// multiple of itsRingStep gives no spin.
		if(itsNextPosition!=itsRingPosition){
			itsTransform.Rotate(itsRingSpeed*Time.deltaTime);
			}
		}
	

	// リング動作開始
	public IEnumerator TurnStart(int theValue){
		itsPhase=1;

		// The speed covers theValue steps in one second, e.g. 8 steps, position 6, value 3 gives
		// target 1 at 135 degrees per second.
		itsNextPosition=(itsRingPosition+theValue)%itsRingStep;
		itsRingSpeed=Vector3.up*(360/itsRingStep)*theValue;
			
		yield return new WaitForSeconds(1);
			
		// ForceRingPosition resets itsPhase to 0 during the wait, which makes this check skip the
		// snap.
		if(0<itsPhase){
			SetRingPosition();
			}
		}
		

	// リング位置を強制補正
	public void ForceRingPosition(int thePosition){
		
		itsNextPosition=thePosition;

		SetRingPosition();
		}


	// リング位置設定
	void SetRingPosition(){
		
		itsRingPosition=itsNextPosition;
			
		itsRingSpeed=Vector3.zero;
			
		// The snap sets the exact angle, undoing drift from frame-rate rotation; step 0 sits at
		// 270 degrees.
		itsTransform.localEulerAngles=Vector3.up*(360/itsRingStep*itsRingPosition+270);
		
		itsPhase=0;
		}


	// 現在リング位置参照
	public int RefRingPosition(){
		return itsRingPosition;
		}


	// リングの単位分割数参照
	public int RefRingStep(){
		return itsRingStep;
		}


	// 動作完了確認
	public bool GetRingReady(){
		return (itsPhase==0);
		}


	// オーナーの登録
	public void SetOwner(GateGb3SwController theOwner){
		itsOwner=theOwner;
		}

	}
