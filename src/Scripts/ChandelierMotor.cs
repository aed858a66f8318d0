/*
 * Moves this object up and down between the Y it has at Awake and a top height of 10, with eased
 * speed. LiftUp and LiftDown pick a phase, Update advances it each frame, and SetStatus jumps
 * straight to either end. The phases are 0 resting at base, 1 rising, 2 resting at top and 3
 * descending.
 */
using UnityEngine;

[System.Serializable]
public class ChandelierMotor : MonoBehaviour {
	// Use this for initialization
	public virtual void Awake () {
		itsTransform = transform;
		// Descent stops and clamps at this recorded base height.
		itsPosY = itsTransform.position.y;
		itsBaseY = itsPosY;
		
		itsSpeedY = 0f;
		
		itsPhase = 0;
	}
	
	// Update is called once per frame
	public virtual void Update () {	
		switch (itsPhase){
		case 1:
			// Below 8 the speed builds by 0.5 per second up to about 2. From 8 it is braked by 1
			// per second down to about 0.1, so the last stretch to 10 is slow.
			if (itsPosY < 8f){
				if (itsSpeedY < 2f)
					itsSpeedY += (0.5f) * Time.deltaTime;
			} else if (itsSpeedY > 0.1f)
				itsSpeedY -= Time.deltaTime;
			
			itsPosY += itsSpeedY * Time.deltaTime;
			if (itsPosY > 10f){
				itsPosY = 10f;
				itsPhase++;
			}
			Vector3 aVectorUp = (itsTransform.position);
			aVectorUp.y = itsPosY;
			itsTransform.position = aVectorUp;		
			break;
		case 3:
			// Descent mirrors the rise: above 5 the speed grows downward by 2 per second to about
			// -2, then eases by 0.5 per second toward -0.7 until the base is reached.
			if (itsPosY > 5f){
				if (itsSpeedY > -2f)
					itsSpeedY -= 2f * Time.deltaTime;
			} else if (itsSpeedY < -0.7f)
				itsSpeedY += (0.5f) * Time.deltaTime;
			
			itsPosY += itsSpeedY * Time.deltaTime;
			if (itsPosY < itsBaseY){
				itsPosY = itsBaseY;
				itsPhase = 0;
			}
			Vector3 aVectorDown = (itsTransform.position);
			aVectorDown.y = itsPosY;
			itsTransform.position = aVectorDown;		
			break;
		}
	}
	
	public virtual void LiftUp () {
		// Calling this again while already rising resets the speed to zero, so the ramp starts
		// over.
		if (itsPhase != 2){
			itsSpeedY = 0f;
			itsPhase = 1;
		}
	}
	
	public virtual void LiftDown () {
		if (itsPhase != 0){
			itsSpeedY = 0f;
			itsPhase = 3;
		}
	}
	
	public virtual void SetStatus (bool theValue) {
		if (theValue){
			if (itsPhase != 2){
				itsPosY = 10f;
				Vector3 aVectorUp = itsTransform.position;
				aVectorUp.y = itsPosY;
				itsTransform.position = aVectorUp;		
				itsPhase = 2;
			}
		} else {
			if (itsPhase != 0){
				itsPosY = itsBaseY;
				Vector3 aVectorDown = itsTransform.position;
				aVectorDown.y = itsPosY;
				itsTransform.position = aVectorDown;		
				itsPhase = 0;
			}
		}
	}
	
	// member variables
	Transform itsTransform;
	float itsPosY;
	float itsBaseY;

	float itsSpeedY;
	
	int itsPhase;
}
