/*
 * Opens a trap door when triggered and closes it again later. TriggerAction restarts the sequence
 * each time, so a new trigger while it runs starts over with the door open. The sequence sets the
 * shaft to -92 degrees after 0.1 s, keeps it open for 10 s, and then waits until the target is at
 * least 3 units away. It then turns the shaft back at 90 degrees per second, about 1 s, and
 * settles it at 0 half a second later.
 */
using UnityEngine;

[System.Serializable]
public class TrapDoorController : MonoBehaviour
{
	private Transform itsTransform;
	private Transform itsShaftTransform;
	public virtual void Awake()
	{
		itsTransform = transform;
	}
	public virtual void Start()
	{
		// The child "TrapDoorShaft" must exist, because DoorSequence writes to its angles.
		itsShaftTransform = transform.Find("TrapDoorShaft");
	}
	public virtual void TriggerAction(Transform theTarget)
	{
		StopAllCoroutines();
		StartCoroutine(DoorSequence(theTarget));
	}
	private System.Collections.IEnumerator DoorSequence(Transform theTarget)
	{
		float theDoorAngle;
		Vector3 theAngles;
		yield return new WaitForSeconds(0.1f);
		theAngles = itsShaftTransform.localEulerAngles;
		theAngles.x = -92;
		itsShaftTransform.localEulerAngles = theAngles;
		yield return new WaitForSeconds(10);
		// The door does not close while the target is within 3 units, and the distance is checked
		// every 0.2 s.
		while ((theTarget.position - itsTransform.position).magnitude < 3)
			yield return new WaitForSeconds(0.2f);
		theDoorAngle = (-92);
		for (;;)
		{
			theDoorAngle += (90 * Time.deltaTime);
			// The swing stops just short of closed and is then set to exactly -1, whatever the
			// last frame's overshoot was.
			if (-1 < theDoorAngle)
			{
				break;
			}
			theAngles = itsShaftTransform.localEulerAngles;
			theAngles.x = theDoorAngle;
			itsShaftTransform.localEulerAngles = theAngles;
			yield return null;
		}
		theDoorAngle = -1;
		theAngles = itsShaftTransform.localEulerAngles;
		theAngles.x = theDoorAngle;
		itsShaftTransform.localEulerAngles = theAngles;
		yield return new WaitForSeconds(0.5f);
		theAngles = itsShaftTransform.localEulerAngles;
		theAngles.x = 0;
		itsShaftTransform.localEulerAngles = theAngles;
	}
}
