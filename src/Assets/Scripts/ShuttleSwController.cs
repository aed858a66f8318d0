/*
 * Runs the shuttle's lever: a click swings the shaft between 30 and -30 degrees about z, then
 * reports the finished throw to the owner. itsPhase cycles 0 (rest at 30), 1 (swinging), 2
 * (awaiting trip), 3 (rest at -30), 4 and 5. Clicks count only in 0 and 3, and SwitchReady
 * advances 2 to 3 and 5 to 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShuttleSwController : MonoBehaviour {
	private ShuttleController itsOwner;
	private Transform itsShaft;
	private float itsShaftAngle;
	private int itsPhase;

	public void Awake(){
		itsShaftAngle = 30;
		itsPhase = 0;
	}

	public void Start(){
		itsShaft = transform.parent;
		itsShaft.localEulerAngles = new Vector3(itsShaft.localEulerAngles.x, itsShaft.localEulerAngles.y, itsShaftAngle);
	}

	public void OnMouseDown(){
		switch(itsPhase){
			case 0:
				itsPhase = 1;
				StartCoroutine(SwitchRtSequence());
				break;
			case 3:
				itsPhase = 4;
				StartCoroutine(SwitchLtSequence());
				break;
		}
	}

	/// <summary>
	/// At 240 degrees per second the 60-degree swing takes 0.25 s. Reaching the clamp ends the loop
	/// after one more frame, and phase 2 goes to the owner.
	/// </summary>
	private IEnumerator SwitchRtSequence(){
		while(itsPhase == 1){
			itsShaftAngle -= 240 * Time.deltaTime;
			if(itsShaftAngle < -30){
				itsShaftAngle = -30;
				itsPhase = 2;
			}
			itsShaft.localEulerAngles = new Vector3(itsShaft.localEulerAngles.x, itsShaft.localEulerAngles.y, itsShaftAngle);
			yield return null;
		}
		itsOwner.SwitchAction(itsPhase);
	}

	private IEnumerator SwitchLtSequence(){
		while(itsPhase == 4){
			itsShaftAngle += 240 * Time.deltaTime;
			if(itsShaftAngle > 30){
				itsShaftAngle = 30;
				itsPhase = 5;
			}
			itsShaft.localEulerAngles = new Vector3(itsShaft.localEulerAngles.x, itsShaft.localEulerAngles.y, itsShaftAngle);
			yield return null;
		}
		itsOwner.SwitchAction(itsPhase);
	}

	public void SetOwner(ShuttleController theOwner){
		itsOwner = theOwner;
	}

	public void SwitchReady(){
		switch(itsPhase){
			case 2:
				itsPhase = 3;
				break;
			case 5:
				itsPhase = 0;
				break;
		}
	}

	/// <summary>
	/// Halts any swing and snaps to rest; other values keep phase and angle and only reapply the
	/// angle.
	/// </summary>
	public void SetPhase(int thePhase){
		StopAllCoroutines();
		switch(thePhase){
			case 0:
				itsPhase = 0;
				itsShaftAngle = 30;
				break;
			case 3:
				itsPhase = 3;
				itsShaftAngle = -30;
				break;
		}
		itsShaft.localEulerAngles = new Vector3(itsShaft.localEulerAngles.x, itsShaft.localEulerAngles.y, itsShaftAngle);
	}
}
