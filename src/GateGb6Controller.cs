/*
 * Runs a two-leaf sliding gate. The two leaves are child transforms that slide apart along local
 * X. TriggerAction starts a coroutine that opens the leaves, hides them and turns off the blocking
 * collider. It then waits until the given target is at least 5 units away before closing the gate
 * and re-arming the trigger sphere. DoorUnlock and DoorLock set the same collider, renderers and
 * trigger straight away, so a switch can hold the gate open or shut.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateGb6Controller : MonoBehaviour{

	// Awake
	Transform itsTransform;
	Collider itsCollider;


	// Start
	Transform itsDoorR;
	Transform itsDoorL;
	Collider itsTrigger;


	// 初期化
	public void Awake(){

		itsTransform=transform;
		itsCollider=GetComponent<Collider>();
		}


	// スタート
	public void Start(){

		itsDoorR=itsTransform.Find("GateGb6CloseR");
		itsDoorL=itsTransform.Find("GateGb6CloseL");
		// Start needs child objects with these exact names, because Find returns null when a name
		// is missing.
		itsTrigger=itsTransform.Find("TriggerSphere").GetComponent<Collider>();
		}


	// ロック解除
	public void DoorUnlock(){
		
		// Unlocking leaves the leaf positions as they are and hides them, so the gate looks and
		// acts open.
		itsCollider.enabled=false;
		itsDoorR.GetComponent<Renderer>().enabled=false;
		itsDoorL.GetComponent<Renderer>().enabled=false;
		itsTrigger.enabled=false;
		}


	// ロック再設定
	public void DoorLock(){
		
		itsCollider.enabled=true;
		// Locking puts both leaves back at X 0, which is the closed position.
		itsDoorR.localPosition=new Vector3(0,itsDoorR.localPosition.y,itsDoorR.localPosition.z);
		itsDoorL.localPosition=new Vector3(0,itsDoorL.localPosition.y,itsDoorL.localPosition.z);
		itsDoorR.GetComponent<Renderer>().enabled=true;
		itsDoorL.GetComponent<Renderer>().enabled=true;
		itsTrigger.enabled=true;
		}


	// ゲートを開く処理を開始する
	public void TriggerAction(Transform theTarget){

		// Turning the trigger off first stops another TriggerAction from starting a second open
		// sequence while this one runs.
		itsTrigger.enabled=false;
		StartCoroutine(DoorOpenSequence(theTarget));
		}


	// ゲートを開いて、しばらくしたら閉まる
	IEnumerator DoorOpenSequence(Transform theTarget){
		
		// ゲートを開く
		float theDoorPosition=0;
		while(true){
			// At 1.4 units per second the leaves reach 0.7 in about half a second. The last step
			// past 0.7 is not applied, so they stop just short of it.
			theDoorPosition=theDoorPosition+1.4f*Time.deltaTime;
			if(theDoorPosition>0.7f){
				break;
				}

			itsDoorR.localPosition=new Vector3(theDoorPosition,itsDoorR.localPosition.y,itsDoorR.localPosition.z);
			itsDoorL.localPosition=new Vector3(-theDoorPosition,itsDoorL.localPosition.y,itsDoorL.localPosition.z);
				
			yield return null;
			}

		// セットアップ
		itsCollider.enabled=false;
		itsDoorR.GetComponent<Renderer>().enabled=false;
		itsDoorL.GetComponent<Renderer>().enabled=false;

		// ゲートの位置でしばらく待機
		yield return new WaitForSeconds(1);
		
		// プレイヤーが離れるまで待機
		while(true){
			// Polling every 0.2 seconds, the gate stays open while the target is within 5 units of
			// the gate origin.
			if((theTarget.position-itsTransform.position).magnitude>=5){
				break;
				}
			yield return new WaitForSeconds(0.2f);
			}

		// 表示を元に戻す
		itsDoorR.GetComponent<Renderer>().enabled=true;
		itsDoorL.GetComponent<Renderer>().enabled=true;
				
		// ゲートを閉じる
		theDoorPosition=0.7f;
		while(true){
			theDoorPosition=theDoorPosition-1.4f*Time.deltaTime;
			if(theDoorPosition<0){
				break;
				}

			itsDoorR.localPosition=new Vector3(theDoorPosition,itsDoorR.localPosition.y,itsDoorR.localPosition.z);
			itsDoorL.localPosition=new Vector3(-theDoorPosition,itsDoorL.localPosition.y,itsDoorL.localPosition.z);
				
			yield return null;
			}
		
		// セットアップ
		itsCollider.enabled=true;
		// The closing loop breaks before writing a negative value, so the leaves are snapped to
		// exactly 0 here.
		itsDoorR.localPosition=new Vector3(0,itsDoorR.localPosition.y,itsDoorR.localPosition.z);
		itsDoorL.localPosition=new Vector3(0,itsDoorL.localPosition.y,itsDoorL.localPosition.z);

		itsTrigger.enabled=true;
		}
	}
