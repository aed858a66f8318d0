/*
 * One digit of a base-5 counter, shown as a bar raised 0.05 units along local y per step. CountUp
 * adds one and rises at 2 steps per second. On reaching 5, the value wraps to 0, the bar slides
 * down at 10 steps per second, and the carry goes to itsNextBar. Phase 0 is idle, 1 rising, 2
 * resetting.
 */
using UnityEngine;

[System.Serializable]
public class GlobalTimerBarMotor : MonoBehaviour
{
    public GlobalTimerBarMotor itsNextBar;
    private Transform itsTransform;
    private int itsValue;
    private float itsPosition;
    private int itsPhase;

    // Use this for initialization
    void Awake() {
		itsTransform = this.transform;
        itsValue = 0;
        itsPosition = 0;
        itsPhase = 0;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 theLocalPosition;
        switch(itsPhase){
            case 0:
            break;
            case 1: // Count Up Start
                itsPosition += 2 * Time.deltaTime;
                // Example: rising from 4 to 5, the position passes 5 and is clamped. The value
                // then becomes 0, the next bar counts up, and the bar drops from a height of 0.25.
                if(itsValue < itsPosition){
                    itsPosition = itsValue;
                    if(itsValue >= 5){
                        itsValue = 0;
                        itsPhase = 2;
                        if(itsNextBar) itsNextBar.CountUp();
                    }else{
                        itsPhase = 0;
                    }
                }
                theLocalPosition = itsTransform.localPosition;
                theLocalPosition.y = itsPosition * 0.05f;
                itsTransform.localPosition = theLocalPosition;
            break;
            case 2: // Reset Start
                itsPosition -= 10 * Time.deltaTime;
                if(0 > itsPosition){
                    itsPosition = 0;
                    itsPhase = 0;
                }
                theLocalPosition = itsTransform.localPosition;
                theLocalPosition.y = itsPosition * 0.05f;
                itsTransform.localPosition = theLocalPosition;
            break;
        }
	}

    /// <summary>
    /// Acts only while idle, so calls made during an animation have no effect.
    /// </summary>
    public void CountUp(){
        if(itsPhase == 0){
            itsValue++;
            itsPhase = 1;
        }
    }

    /// <summary>
    /// Places the bar at once without animating and leaves the phase as it is. A value of 2 puts it
    /// at y = 0.1.
    /// </summary>
    public void SetValue(int theValue){
        itsValue = theValue;
        itsPosition = itsValue;
        Vector3 theLocalPosition = itsTransform.localPosition;
        theLocalPosition.y = itsPosition * 0.05f;
        itsTransform.localPosition = theLocalPosition;
    }
}
