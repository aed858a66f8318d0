/*
 * Turns a clickable button into a shared on/off switch for a list of GateGb6Controller gates. A
 * click within 1.5 units of CameraViewController.itsViewPoint starts a press or release animation
 * on local Y. The sequence then unlocks or locks every listed gate and stores the resulting phase
 * in slot 0 of a FieldStatusManager on the same object. RevertFieldStatus reads that slot back to
 * restore both the button height and the gate state.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateGb6SwButtonController : MonoBehaviour{


	// 設定データ
	public GateGb6Controller[] itsGateControllers;


	// Awake
	Transform itsTransform;
	Collider itsCollider;
	FieldStatusManager itsFieldStatusManager;

	float itsButtonPosition;
	int itsPhase;


	// ゲームスタート　
	public void Awake(){
		
		itsTransform=transform;
		itsCollider=GetComponent<Collider>();
		itsFieldStatusManager=GetComponent<FieldStatusManager>();
		
		itsButtonPosition=0;
		itsPhase=0;
		}
	

	// マウスクリックスイッチ
	public void OnMouseDown(){

		// Clicks count only when the camera view point is closer than 1.5 units to the button.
		if((CameraViewController.itsViewPoint-itsTransform.position).magnitude>=1.5f){
			return;
			}

		// Phase 0 is up and 2 is down. Phases 1 and 3 mark a running animation, so clicks during
		// them fall through and are ignored.
		switch(itsPhase){
		
		// 投下スイッチON
		case 0:
			itsPhase=1;
			StartCoroutine(SwitchOnSequence());
			break;

		// 投下スイッチOFF
		case 2:
			itsPhase=3;
			StartCoroutine(SwitchOffSequence());
			break;
			}
		}
		

	// 投下スイッチON一連の処理
	IEnumerator SwitchOnSequence(){
		
		while(true){
			// Moving down at 0.8 per second, the button reaches -0.07 in under 0.09 seconds. It is
			// then clamped there exactly.
			itsButtonPosition=itsButtonPosition-0.8f*Time.deltaTime;
			if(itsButtonPosition<-0.07f){
				break;
				}
			itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsButtonPosition,itsTransform.localPosition.z);
			yield return null;
			}
		itsButtonPosition=-0.07f;
		itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsButtonPosition,itsTransform.localPosition.z);

		yield return new WaitForSeconds(0.05f);
		
		// The small rebound to -0.068 is the resting pressed height that RevertFieldStatus also
		// restores.
		itsButtonPosition=-0.068f;
		itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsButtonPosition,itsTransform.localPosition.z);

		foreach(GateGb6Controller theGateController in itsGateControllers){
			theGateController.DoorUnlock();
			}

		yield return new WaitForSeconds(0.1f);

		itsPhase=2;
		// Phase 2 goes to slot 0 only after the gates are unlocked and the short wait ends.
		itsFieldStatusManager.SetData(0,itsPhase);
		}


	// 投下スイッチOFF一連の処理
	IEnumerator SwitchOffSequence(){
		
		// スイッチが跳ね返る
		while(true){
			// Rising at 1.2 per second from -0.068, the button passes 0 in about 0.06 seconds and
			// is clamped to 0.
			itsButtonPosition=itsButtonPosition+1.2f*Time.deltaTime;
			if(itsButtonPosition>0){
				break;
				}
			itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsButtonPosition,itsTransform.localPosition.z);
			yield return null;
			}
		itsButtonPosition=0;
		itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsButtonPosition,itsTransform.localPosition.z);

		foreach(GateGb6Controller theGateController in itsGateControllers){
			theGateController.DoorLock();
			}

		yield return new WaitForSeconds(0.1f);

		itsPhase=0;
		itsFieldStatusManager.SetData(0,itsPhase);
		}


	// シーン再開
	public void RevertFieldStatus(){

		// シーンステータスを読み出し、ドアとスイッチを前回の状況に戻す
		if(itsFieldStatusManager){
			// Only a stored value of exactly 2 restores the pressed state. Any other value, or no
			// FieldStatusManager, gives the released state.
			if(itsFieldStatusManager.GetData(0)==2){
				itsPhase=2;
				itsButtonPosition=-0.068f;
				}
			else{
				itsPhase=0;
				itsButtonPosition=0;
				}
			}
		else{
			itsPhase=0;
			itsButtonPosition=0;
			}

		itsTransform.localPosition=new Vector3(itsTransform.localPosition.x,itsButtonPosition,itsTransform.localPosition.z);
		// The gates are set straight to match the restored phase, without running any animation.
		if(itsPhase==0){
			foreach(GateGb6Controller theGateController in itsGateControllers){
				theGateController.DoorLock();
				}
			}
		else{
			foreach(GateGb6Controller theGateController in itsGateControllers){
				theGateController.DoorUnlock();
				}
			}
		}
	}
