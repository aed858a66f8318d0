/*
 * Drives a three-ring gate puzzle. A pressed switch calls ButtonTest, which turns a fixed set of
 * rings. A coroutine then waits for every ring and then the switch to settle, and TestRingStatus
 * maps the final ring positions to light materials and a gate lock status. itsPhase allows only
 * one press sequence at a time. Ring positions are saved to and restored from a FieldStatusManager
 * on the same object.
 */
using UnityEngine;
using System;
using System.Collections;

	
[Serializable]
public class GateGb3SwController :MonoBehaviour{

	// 設定データ	
	public GateGb3Controller itsGateController;			// 開閉ゲート
	/// <summary>
	/// The code reads indices 0 to 2 of this array, itsPointRenderers and itsButtons, so each needs
	/// at least three entries.
	/// </summary>
	public GateGb3SwControllerR[] itsRings;             	// リング
	public Renderer[] itsPointRenderers;                    // リングの位置表示ライト
	public GateGb3SwControllerB[] itsButtons;           	// スイッチ

	// コンポーネント
	public Material[] itsPointMaterial;                 	// ライトのマテリアル
	/// <summary>
	/// When absent, RevertFieldStatus falls back to all-zero ring positions.
	/// </summary>
	FieldStatusManager itsFieldStatusManager;           	// 進行状況の記録と復元

	// 状態
	int itsPhase;							// 進行状態
	/// <summary>
	/// Stays -1 until the first accepted press; afterwards holds the last switch index so
	/// RingWaitSequence can release that switch.
	/// </summary>
	int itsActiveButton;						// 動作スイッチ番号
	int[] itsPointPosition;						// リングの位置参照値
	/// <summary>
	/// Per ring: 2 at position zero, 1 at its half step, 0 elsewhere; starts at -1 so the first
	/// TestRingStatus differs from every case and assigns each material.
	/// </summary>
	int[] itsPointStatus;						// リング位置のステータス 
	/// <summary>
	/// Half of each ring's step count, the position that counts as the second alignment; e.g. a
	/// ring with 8 steps gives 4.
	/// </summary>
	int[] itsRingStepH;						// リング位置ステータスのオフセット値 
	/// <summary>
	/// Packs the three half steps as decimal digit pairs, e.g. halves 4, 4, 4 give 40404, for
	/// comparison with the packed current positions; this stays unambiguous only while each value
	/// is below 100.
	/// </summary>
	int itsRingStatusH;						// リングすべてステータスのオフセット値 
	/// <summary>
	/// Set by any accepted press; RecordFieldStatus writes nothing until it is set, and
	/// RevertFieldStatus clears it.
	/// </summary>
	bool itsDirtyFlag;


	// イニシャライズ
	public void Awake(){
		
		itsFieldStatusManager=GetComponent<FieldStatusManager>();
		
		itsPhase=0;
		itsActiveButton=-1;
		itsPointPosition=new int[3];
		itsPointPosition[0]=0;
		itsPointPosition[1]=0;
		itsPointPosition[2]=0;
		itsPointStatus=new int[3];
		itsPointStatus[0]=-1;
		itsPointStatus[1]=-1;
		itsPointStatus[2]=-1;
		itsRingStepH=new int[3];
		itsDirtyFlag=false;
		}

	
	// スタート
	public void Start(){
		
		itsRings[0].SetOwner(this);
		itsRingStepH[0]=(itsRings[0].RefRingStep()/2);

		itsRings[1].SetOwner(this);
		itsRingStepH[1]=(itsRings[1].RefRingStep()/2);

		itsRings[2].SetOwner(this);
		itsRingStepH[2]=(itsRings[2].RefRingStep()/2);
		
		itsButtons[0].SetOwner(this);
		itsButtons[1].SetOwner(this);
		itsButtons[2].SetOwner(this);
		
		itsRingStatusH=itsRingStepH[0]*10000+itsRingStepH[1]*100+itsRingStepH[2];

		// リング位置を確認してライト表示
		TestRingStatus(true);
		}

		
	// スイッチ操作
	public bool ButtonTest(int theIndex){

		// Presses are refused with false while an earlier sequence is in phase 1 or 2; the switch
		// uses the result to decide whether to animate.
		if(itsPhase==0){
			
			itsActiveButton=theIndex;
			itsPhase=1;
			
			// Switch 1 turns all three rings, switches 0 and 2 turn two each; any other index
			// turns no ring but still runs the wait sequence.
			switch(theIndex){
			case 0:	RingStart(0,2);RingStart(1,1); break;
			case 1: RingStart(0,1);RingStart(1,2);RingStart(2,1); break;
			case 2: RingStart(1,1);RingStart(2,2); break;
				}

			itsDirtyFlag=true;		
			StartCoroutine(RingWaitSequence());
			return true;
			}
		return false;
		}


	// リング動作開始
	void RingStart(int theRingId,int theTurnSpeed){
		
		StartCoroutine(itsRings[theRingId].TurnStart(theTurnSpeed));
			
		// Only a lit status (1 or 2) is dimmed to material 0 while the ring turns; the initial -1
		// is left alone.
		if(0<itsPointStatus[theRingId]){
			itsPointStatus[theRingId]=0;
			itsPointRenderers[theRingId].material=itsPointMaterial[0];
			}
		}


	// リング動作完了待ち
	IEnumerator RingWaitSequence(){

		yield return new WaitForSeconds(0.5f);


		// リング位置取得
		while(true){
			// Polls once per frame until all three rings report ready, then copies their
			// positions.
			if(itsRings[0].GetRingReady()&&itsRings[1].GetRingReady()&&itsRings[2].GetRingReady()){
				break;
				}
			yield return null;
			}

		for(int i=0;i<3;i++){
			itsPointPosition[i]=itsRings[i].RefRingPosition();
			}

		// リング位置確認してライト表示
		TestRingStatus(false);
		yield return new WaitForSeconds(0.1f);

		// スイッチ開放
		itsPhase=2;
		// The switch is released only after lights and gate are updated, and phase 0 returns only
		// once it reports ready, so a new press cannot overlap.
		itsButtons[itsActiveButton].ReleaseButton();
		yield return new WaitForSeconds(0.1f);

		// スイッチ開放待ち
		while(true){
			if(itsButtons[itsActiveButton].GetButtonReady()){
				break;
				}
			yield return null;
			}
		yield return new WaitForSeconds(0.1f);

		itsPhase=0;
		yield break;
		}


	// リング位置を確認してライト表示
	void TestRingStatus(bool theImmediateMode){
		
		// リングライトの設定
		for(int i=0;i<3;i++){
			int aRingPosition=itsPointPosition[i];
			
			if(aRingPosition==0){
				if(itsPointStatus[i]!=2){
					itsPointStatus[i]=2;
					itsPointRenderers[i].material=itsPointMaterial[2];
					}
				}
			else if(aRingPosition==itsRingStepH[i]){
				if(itsPointStatus[i]!=1){
					itsPointStatus[i]=1;
					itsPointRenderers[i].material=itsPointMaterial[1];
					}
				}
			else{
				if(itsPointStatus[i]!=0){
					itsPointStatus[i]=0;
					itsPointRenderers[i].material=itsPointMaterial[0];
					}
				}
			}

		// ゲートの開閉状態を設定する
		int thePositionValue=itsPointPosition[0]*10000+itsPointPosition[1]*100+itsPointPosition[2];
		// All rings at zero gives lock status 2, all at their half step gives 1, any other mix
		// gives 0.
		if(thePositionValue==0){ itsGateController.SetLockStatus(2,theImmediateMode); }
		else if(thePositionValue==itsRingStatusH){ itsGateController.SetLockStatus(1,theImmediateMode); }
		else{ itsGateController.SetLockStatus(0,theImmediateMode); }
		}
		

	// フィールド状態を戻す
	public void RevertFieldStatus(){
		
		StopCoroutine("RingWaitSequence");
		
		// Restores saved positions if a manager exists, else zeros, then forces the rings there
		// and redraws immediately.
		if(itsFieldStatusManager){
			itsPointPosition[0]=itsFieldStatusManager.GetData(0);
			itsPointPosition[1]=itsFieldStatusManager.GetData(1);
			itsPointPosition[2]=itsFieldStatusManager.GetData(2);
			}
		else{
			itsPointPosition[0]=0;
			itsPointPosition[1]=0;
			itsPointPosition[2]=0;
			}

		itsRings[0].ForceRingPosition(itsPointPosition[0]);
		itsRings[1].ForceRingPosition(itsPointPosition[1]);
		itsRings[2].ForceRingPosition(itsPointPosition[2]);

		itsDirtyFlag=false;
		itsPhase=0;
		TestRingStatus(true);
		}


	// フィールド状態を記録する
	public void RecordFieldStatus(){
		
		// Skips writing when no switch was pressed since the last revert, leaving stored data
		// untouched.
		if(itsDirtyFlag){
			itsFieldStatusManager.SetData(0,itsPointPosition[0]);
			itsFieldStatusManager.SetData(1,itsPointPosition[1]);
			itsFieldStatusManager.SetData(2,itsPointPosition[2]);
			}
		}
		
	}
