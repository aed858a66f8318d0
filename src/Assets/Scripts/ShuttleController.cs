/*
 * Drives a shuttle platform and its door through a scripted trip between a base position and a far
 * stop, carrying the player along, in step with a lever switch. The switch reports each finished
 * throw through SwitchAction, which starts the outbound or return coroutine only from the matching
 * resting phase. When a trip ends, the coroutine calls SwitchReady so the lever can be thrown
 * again. itsPhase is 0 at base, 1 going out, 2 at the far stop and 3 returning.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShuttleController : MonoBehaviour {
	public Transform itsDoor;
	public ShuttleSwController itsSwitch;
	public Transform itsPlayer;
	private Transform itsTransform;
	/// <summary>
	/// Captured in Awake; every placement is an offset from it.
	/// </summary>
	private Vector3 itsBasePosition;
	/// <summary>
	/// Lift runs 0 to 0.05; H runs 0 to 140 and is applied to both x (negated) and z, so the track
	/// is diagonal.
	/// </summary>
	private float itsPositionY;
	private float itsPositionH;
	/// <summary>
	/// -90 degrees at rest, 0 while the shuttle moves.
	/// </summary>
	private float itsDoorAngle;
	private int itsPhase;

	public void Awake(){
		itsTransform = transform;
		itsBasePosition = itsTransform.position;
		itsPhase = 0;
	}

	public void Start(){
		itsPositionY = 0;
		itsPositionH = 0;
		itsDoorAngle = -90;
		itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
		itsSwitch.SetOwner(this);
	}

	/// <summary>
	/// thePhase is the switch's phase after a throw: 2 going out, 5 going back. Throws in the wrong
	/// shuttle phase are ignored.
	/// </summary>
	public void SwitchAction(int thePhase){
		switch(thePhase){
			case 2:
				if(itsPhase == 0){
					itsPhase = 1;
					StartCoroutine(ShuttleGoSequence());
				}
				break;
			case 5:
				if(itsPhase == 2){
					itsPhase = 3;
					StartCoroutine(ShuttleReturnSequence());
				}
				break;
		}
	}

	/// <summary>
	/// Each stage steps once per frame, then clamps and moves once more, so every end point is
	/// exact despite frame-time overshoot.
	/// </summary>
	public IEnumerator ShuttleGoSequence(){
		float theSpeedH;
		while(true){
			itsDoorAngle += 90 * Time.deltaTime;
			if(itsDoorAngle > 0){
				itsDoorAngle = 0;
				itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
				break;
			}
			itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		while(true){
			itsPositionY += 0.05f * Time.deltaTime;
			if(itsPositionY > 0.05f){
				itsPositionY = 0.05f;
				ShuttleMove();
				break;
			}
			ShuttleMove();
			yield return null;
		}
		yield return new WaitForSeconds (0.5f);
		// Speed ramps at 1 per second for 5 s, covering about 12.5 units.
		theSpeedH = 0;
		while(true){
			theSpeedH += Time.deltaTime;
			if(theSpeedH > 5){
				break;
			}else{
				itsPositionH += theSpeedH * Time.deltaTime;
				ShuttleMove();
				yield return null;
			}
		}
		// Cruise until H passes 126.5; the deceleration adds about 12.5 more, leaving roughly 1
		// unit of 0.1/s creep to the clamp at 140.
		while(true){
			itsPositionH += 5 * Time.deltaTime;
			if(itsPositionH > 126.5f){
				break;
			}else{
				ShuttleMove();
				yield return null;
			}
		}
		theSpeedH = 5;
		while(true){
			theSpeedH -= Time.deltaTime;
			if(theSpeedH < 0.1f){
				break;
			}else{
				itsPositionH += theSpeedH * Time.deltaTime;
				ShuttleMove();
				yield return null;
			}
		}
		while(true){
			itsPositionH += 0.1f * Time.deltaTime;
			if(itsPositionH > 140){
				itsPositionH = 140;
				ShuttleMove();
				break;
			}
			ShuttleMove();
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		while(true){
			itsPositionY -= 0.05f * Time.deltaTime;
			if(itsPositionY < 0){
				itsPositionY = 0;
				ShuttleMove();
				break;
			}
			ShuttleMove();
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		while(true){
			itsDoorAngle -= 90 * Time.deltaTime;
			if(itsDoorAngle < -90){
				itsDoorAngle = -90;
				itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
				break;
			}
			itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
			yield return null;
		}
		yield return null;
		// Phase 2 lets a return throw start; SwitchReady makes the lever clickable again.
		itsPhase = 2;
		itsSwitch.SwitchReady();
	}

	/// <summary>
	/// Mirrors the outbound trip with H decreasing: about 127.5 after accelerating, cruise below
	/// 13.5, about 1 after braking, then creep to 0.
	/// </summary>
	public IEnumerator ShuttleReturnSequence(){
		float theSpeedH;
		while(true){
			itsDoorAngle += 90 * Time.deltaTime;
			if(itsDoorAngle > 0){
				itsDoorAngle = 0;
				itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
				break;
			}
			itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		while(true){
			itsPositionY += 0.05f * Time.deltaTime;
			if(itsPositionY > 0.05f){
				itsPositionY = 0.05f;
				ShuttleMove();
				break;
			}
			ShuttleMove();
			yield return null;
		}
		yield return new WaitForSeconds (0.5f);
		theSpeedH = 0;
		while(true){
			theSpeedH += Time.deltaTime;
			if(theSpeedH > 5){
				break;
			}else{
				itsPositionH -= theSpeedH * Time.deltaTime;
				ShuttleMove();
				yield return null;
			}
		}
		while(true){
			itsPositionH -= 5 * Time.deltaTime;
			if(itsPositionH < 13.5f){
				break;
			}else{
				ShuttleMove();
				yield return null;
			}
		}
		theSpeedH = 5;
		while(true){
			theSpeedH -= Time.deltaTime;
			if(theSpeedH < 0.1f){
				break;
			}else{
				itsPositionH -= theSpeedH * Time.deltaTime;
				ShuttleMove();
				yield return null;
			}
		}
		while(true){
			itsPositionH -= 0.1f * Time.deltaTime;
			if(itsPositionH < 0){
				itsPositionH = 0;
				ShuttleMove();
				break;
			}
			ShuttleMove();
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		while(true){
			itsPositionY -= 0.05f * Time.deltaTime;
			if(itsPositionY < 0){
				itsPositionY = 0;
				ShuttleMove();
				break;
			}
			ShuttleMove();
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		while(true){
			itsDoorAngle -= 90 * Time.deltaTime;
			if(itsDoorAngle < -90){
				itsDoorAngle = -90;
				itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
				break;
			}
			itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
			yield return null;
		}
		yield return null;
		itsPhase = 0;
		itsSwitch.SwitchReady();
	}

	/// <summary>
	/// The player is translated by the same world-space delta before the shuttle moves, so a player
	/// on board rides along. Example: H = 140 and Y = 0 give base + (-140, 0, 140).
	/// </summary>
	private void ShuttleMove(){
		Vector3 theNewPosition = itsBasePosition + 
			new Vector3(-itsPositionH, itsPositionY, itsPositionH);
		Vector3 theDifferencial = theNewPosition - itsTransform.position;
		itsPlayer.Translate(theDifferencial, Space.World);
		itsTransform.position = theNewPosition;
	}

	/// <summary>
	/// Farther than 100 from (-100, 0, 340) snaps to base in phase 0; otherwise snaps to the far
	/// stop in phase 2, with the switch set to match. Mid-trip (phase 1 or 3), lift and door reset
	/// as well. The player is not carried.
	/// </summary>
	public void PlayerMoved(){
		if((itsPlayer.position - 
			new Vector3(-100, 0, 340)).magnitude > 100){
			if(itsPhase != 0){
				if(itsPhase != 2){
					itsPositionY = 0;
					itsDoorAngle = -90;
					itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
				}
				itsPositionH = 0;
				itsTransform.position = itsBasePosition; 
				itsSwitch.SetPhase(0);
				itsPhase = 0;
			}
		}else{
			if(itsPhase != 2){
				if(itsPhase != 0){
					itsPositionY = 0;
					itsDoorAngle = -90;
					itsDoor.localEulerAngles = new Vector3(itsDoor.localEulerAngles.x, itsDoorAngle, itsDoor.localEulerAngles.z);
				}
				itsPositionH = 140;
				itsTransform.position = itsBasePosition + 
					new Vector3(-140, 0, 140);
				itsSwitch.SetPhase(3);
				itsPhase = 2;
			}
		}
	}

	/// <summary>
	/// Position, door and phase stay where they stopped, so throws are ignored until PlayerMoved
	/// places the shuttle at an end.
	/// </summary>
	public void FieldDeadend(){
		switch(itsPhase){
			case 1:
			case 3:
				StopAllCoroutines();
				break;
		}
	}
}
