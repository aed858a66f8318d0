/*
 * Makes the object turn about its y axis to follow the view point while the view point is near,
 * and then swing back to its rest angle. A coroutine cycles through three steps: wait (polling
 * every 0.5 s) until the view point is within 10 units, track it every frame while it stays within
 * 15, then return to a local y angle of 0. Distances are measured from the position captured at
 * start.
 */
using UnityEngine;

[System.Serializable]
public class TalismanController : MonoBehaviour
{
	public virtual System.Collections.IEnumerator Start()
	{
		Transform theTransform = null;
		Vector3 thePosition;
		Vector3 theTargetDirection;
		float theTargetAngle;
		theTransform = transform;
		thePosition = theTransform.position;
		for (;;)
		{
			while (10 < (CameraViewController.itsViewPoint - thePosition).magnitude)
				yield return new WaitForSeconds(0.5f);
			while ((CameraViewController.itsViewPoint - thePosition).magnitude < 15)
			{
				// The direction to the view point is negated, so tracking turns the local negative
				// z axis toward the view point.
				theTargetDirection = (theTransform.InverseTransformPoint(CameraViewController.itsViewPoint) * (-1));
				theTargetAngle = (Vector2.Angle(new Vector2(theTargetDirection.x, theTargetDirection.z), Vector2.up) * Mathf.Sign(theTargetDirection.x));
				// The turn rate is proportional to the remaining angle, clamped to 72 degrees per
				// second, so the motion slows as it lines up.
				theTransform.Rotate(new Vector3(0, (Mathf.Clamp(theTargetAngle, -72, 72) * Time.deltaTime), 0));
				yield return null;
			}
			// Maps the local y angle into the range -180 to 180. For example, 350 gives
			// Repeat(890,360) = 170, so the error is |170 - 180| = 10, and the next line turns it
			// by +10 scaled by time, up to 60 degrees per second.
			while (1 < Mathf.Abs(Mathf.Repeat((theTransform.localEulerAngles.y + 540), 360) - 180))
			{
				theTargetAngle = (180 - Mathf.Repeat((theTransform.localEulerAngles.y + 540), 360));
				theTransform.Rotate(new Vector3(0, (Mathf.Clamp(theTargetAngle, -60, 60) * Time.deltaTime), 0));
				yield return null;
			}
		}
	}
}
