/*
 * Animates a lid on a child shaft through one open, hold and close cycle. The lid turns around
 * local x from 0 to 88 degrees at 90 degrees per second. It waits one second, stays open while the
 * target is near, and then turns back to 0 at the same speed. The trigger collider is off for the
 * whole cycle, so no second cycle can start while one runs. Awake caches the transform before
 * Start looks up the children, so TriggerAction depends on Start having run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GateGb6SwController : MonoBehaviour
{
    private Transform itsTransform;
    private Transform itsLid;
    private Collider itsTrigger;

    // Use this for initialization
    void Awake() {
		itsTransform = this.transform;
	}
    // Use this for initialization
    void Start() {
        itsLid = itsTransform.Find("GateGb6SwShaft").Find("GateGb6SwLid");
        itsTrigger = itsTransform.Find("TriggerSphere").GetComponent<Collider>();
    }
	
	// Update is called once per frame
	void Update () {
	}
    
    /// <summary>
    /// Callers must run this with StartCoroutine. The nested sequence is started on this component.
    /// </summary>
    public IEnumerator TriggerAction(Transform theTarget){
        yield return StartCoroutine(LidOpenSequence(theTarget));
    }

	private IEnumerator LidOpenSequence(Transform theTarget){
        float theLidPosition = 0;
        Vector3 theAngles;
        itsTrigger.enabled = false;
        while(true){
            theLidPosition += 90 * Time.deltaTime;
            // The overshoot on the last frame is clamped to 88 and written before the loop breaks,
            // so the lid always ends at exactly 88.
            if(88 < theLidPosition){
                theLidPosition = 88;
                theAngles = itsLid.localEulerAngles;
                theAngles.x = theLidPosition;
                itsLid.localEulerAngles = theAngles;
                break;
            }else{
                theAngles = itsLid.localEulerAngles;
                theAngles.x = theLidPosition;
                itsLid.localEulerAngles = theAngles;
            }
            yield return null;
        }
        // After a one-second pause, the lid stays open while the target is within 3.5 units,
        // checked every 0.1 seconds.
        yield return new WaitForSeconds(1);

        while((theTarget.position - itsTransform.position).magnitude < 3.5f) yield return new WaitForSeconds(0.1f);

        while(true){
            theLidPosition -= 90 * Time.deltaTime;
            if(0 > theLidPosition){
                theLidPosition = 0;
                theAngles = itsLid.localEulerAngles;
                theAngles.x = theLidPosition;
                itsLid.localEulerAngles = theAngles;
                break;
            }else{
                theAngles = itsLid.localEulerAngles;
                theAngles.x = theLidPosition;
                itsLid.localEulerAngles = theAngles;
            }
            yield return null;
        }
        // The trigger comes back only after the lid is fully shut at 0.
        itsTrigger.enabled = true;
    }
}
