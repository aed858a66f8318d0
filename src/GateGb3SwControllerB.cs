/*
 * Animates one gate switch and forwards clicks to its owning GateGb3SwController. itsPhase runs 0
 * idle, 1 pressing in, 2 held, 3 springing back. The owner moves it from 2 to 3 through
 * ReleaseButton and polls GetButtonReady for the return to 0.
 */
using UnityEngine;

[System.Serializable]
public class GateGb3SwControllerB : MonoBehaviour{

	// 設定データ
	public int itsButtonIndex;	// 制御スイッチ番号

	// Awake
	Transform itsTransform;
	GateGb3SwController itsOwner;
	
	
	// 作業用
	int itsPhase;			// 制御状態
	float itsButtonPosition;	// ボタンの位置
	

	// 初期化
	public void Awake(){
		
		itsTransform=transform;
		itsPhase=0;
		itsButtonPosition=0;
		}


	// アップデート
	public void Update(){

		switch(itsPhase){
		
		// ボタン押し操作
		case 1:
			// Sinks along local z at 0.1 per second to a 0.01 cap, taking about 0.1 seconds, then
			// holds in phase 2.
			itsButtonPosition=itsButtonPosition+0.1f*Time.deltaTime;
			if(itsButtonPosition>0.01f){
				itsButtonPosition=0.01f;
				itsPhase=2;
				}
			itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsTransform.localPosition.y,itsButtonPosition);
			break;

		// ボタン開放操作
		case 3:
			// Returns at half the press speed, about 0.2 seconds, clamping at zero and going idle.
			itsButtonPosition=itsButtonPosition-0.05f*Time.deltaTime;
			if(itsButtonPosition<0){
				itsButtonPosition=0;
				itsPhase=0;
				}
			itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsTransform.localPosition.y,itsButtonPosition);
			break;
			}
		}
			

	// ボタン操作検知
	public void OnMouseDown(){
		
		// A click counts only when diff.x is below minus |diff.z|, a 45-degree wedge on the
		// negative x side; e.g. a diff of (-2,0,1) passes, (-1,0,2) is rejected.
		Vector3 aPositionDiff=CameraViewController.itsViewPoint-itsTransform.position;
		
		if((aPositionDiff.x+Mathf.Abs(aPositionDiff.z))>=0){
			return;
			}		
		
		if(itsPhase==0){
			// The switch animates only if the owner accepted the press.
			if(itsOwner.ButtonTest(itsButtonIndex)){
				itsPhase=1;
				}
			}
		}

		
	// ボタン開放指示
	public void ReleaseButton(){
		
		if(itsPhase==2){
			itsPhase=3;
			}
		}


	// 動作完了確認
	public bool GetButtonReady(){
		return (itsPhase==0);
		}


	// オーナーの登録
	public void SetOwner(GateGb3SwController theOwner){
		itsOwner=theOwner;
		}

	}
