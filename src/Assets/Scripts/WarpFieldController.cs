/*
 * Runs a pair of linked warp fields that move the camera rig from one field to its partner. A
 * coroutine polls the view point distances through TestCameraPosition, and LateUpdate uses the
 * same values to turn the field toward the viewer and open it up as the viewer nears. itsPhase
 * holds the state: 0 is idle and hidden, 1 means visible near the viewer, 2 means the viewer has
 * just warped out, and 3 means the viewer has just arrived. Stepping within 0.25 units
 * horizontally calls the link's WarpIn, which moves the camera rig while keeping its offset and
 * broadcasts "PlayerMoved" through the scene root. An arrival must be walked out of before the
 * field can warp again.
 */
using UnityEngine;

[System.Serializable]
public class WarpFieldController : MonoBehaviour
{
	public WarpFieldController itsWarpLink;
	
	[System.NonSerialized]
	private static GameObject itsEnvironmentRoot;
	private Transform itsTransform;
	private Transform itsTransformL;
	private Transform itsTransformR;
	private Renderer itsRendererC;
	private Renderer itsRendererL;
	private Renderer itsRendererR;
	private Vector3 itsPosition;
	private Vector3 itsCameraPoint;
	/// <summary>
	/// The view point moved to this field's height, so that horizontal distance and LookAt ignore
	/// height.
	/// </summary>
	private Vector3 itsCameraPointH;
	private float itsCameraDistance;
	private float itsCameraDistanceH;
	private int itsPhase;
	public virtual System.Collections.IEnumerator Start()
	{
		if (!itsEnvironmentRoot)
			itsEnvironmentRoot = transform.root.gameObject;
		itsTransform = transform;
		itsRendererC = itsTransform.Find("WarpFieldC").GetComponent<Renderer>();
		itsTransformL = itsTransform.Find("WarpFieldL");
		itsRendererL = itsTransformL.GetComponent<Renderer>();
		itsTransformR = itsTransform.Find("WarpFieldR");
		itsRendererR = itsTransformR.GetComponent<Renderer>();
		itsPosition = itsTransform.position;
		itsPhase = 0;
		itsRendererC.enabled = false;
		itsRendererL.enabled = false;
		itsRendererR.enabled = false;
		yield return new WaitForSeconds(10);
		for (;;)
		{
			// While idle, the distance is polled every 0.1 s, and the field appears once the view
			// point is within 10 units.
			while (itsPhase == 0)
			{
				TestCameraPosition();
				if (itsCameraDistance < 10)
				{
					itsPhase = 1;
					itsRendererC.enabled = true;
					itsRendererL.enabled = true;
					itsRendererR.enabled = true;
				}
				yield return new WaitForSeconds(0.1f);
			}
			// After an arrival or a departure, the viewer must first move 0.25 units or more
			// horizontally away, so an arrival does not send the viewer straight back.
			if (1 < itsPhase)
			{
				yield return null;
				while (itsCameraDistanceH < 0.25f)
				{
					yield return null;
					TestCameraPosition();
				}
				yield return null;
				itsPhase = 1;
			}
			else 
			{
				yield return new WaitForSeconds(0.4f);
			}
			while (0 < itsPhase)
			{
				TestCameraPosition();
				// Checked every frame: coming within 0.25 units horizontally warps to the link,
				// and going more than 10 units away hides the field and resets its scale and
				// rotation.
				if (itsCameraDistanceH < 0.25f)
				{
					itsPhase = 2;
					itsWarpLink.WarpIn();
				}
				else 
				{
					if (10 < itsCameraDistance)
					{
						itsPhase = 0;
						itsRendererC.enabled = false;
						itsRendererL.enabled = false;
						itsRendererR.enabled = false;
						itsTransform.localScale = Vector3.one;
						itsTransform.localRotation = Quaternion.identity;
					}
				}
				yield return null;
			}
			yield return new WaitForSeconds(0.4f);
		}
	}
	public virtual void LateUpdate()
	{
		float theScale;
		float theAngle;
		if (0 < itsPhase)
		{
			// The 0.01 guard avoids calling LookAt at the field's own position. Aiming at the
			// height-matched point turns the field only about y.
			if (0.01f < itsCameraDistance)
				itsTransform.LookAt(itsCameraPointH);
			if (itsCameraDistance < 1.25f)
			{
				// The scale grows as the viewer nears horizontally, capped at 160. For example,
				// 1.0 units gives 4^1 = 4, 0.5 gives 4^3 = 64, and 0.25 gives 4^4 = 256, which is
				// capped to 160.
				theScale = Mathf.Min(Mathf.Pow(4, ((1.25f - itsCameraDistanceH) * 4)), 160);
				// The side pieces open to 84.2 degrees at 0.25 units ((cos 0 + 1) * 42.1) and
				// close to 0 at 1.25 units (cos π + 1 = 0).
				theAngle = ((Mathf.Cos(Mathf.Clamp01(itsCameraDistanceH - 0.25f) * Mathf.PI) + 1) * 42.1f);
			}
			else 
			{
				theScale = 1;
				theAngle = 0;
			}
			itsTransform.localScale = new Vector3(theScale, 1, theScale);
			itsTransformL.localEulerAngles = new Vector3(0, -theAngle, 0);
			itsTransformR.localEulerAngles = new Vector3(0, theAngle, 0);
		}
	}
	private void TestCameraPosition()
	{
		itsCameraPoint = CameraViewController.itsViewPoint;
		itsCameraPointH = new Vector3(itsCameraPoint.x, itsPosition.y, itsCameraPoint.z);
		itsCameraDistance = (itsCameraPoint - itsPosition).magnitude;
		itsCameraDistanceH = (itsCameraPointH - itsPosition).magnitude;
	}
	public virtual void WarpIn()
	{
		Vector3 theOffset;
		// Only an idle field accepts a warp, so calls that arrive while it is already active are
		// ignored.
		if (itsPhase == 0)
		{
			if (Application.isEditor)
				print("Warp into " + itsTransform.name);
			itsPhase = 3;
			itsRendererC.enabled = true;
			itsRendererL.enabled = true;
			itsRendererR.enabled = true;
			theOffset = (CameraViewController.itsRootTransform.position - itsWarpLink.transform.position);
			// The rig keeps its offset from the source field, so the viewer lands in the same
			// relative spot. Offsets above 0.36 are logged and replaced by zero, which lands the
			// rig on the field's centre.
			if (0.36f < theOffset.magnitude)
			{
				print("warp error " + theOffset.magnitude);
				theOffset = Vector3.zero;
			}
			CameraViewController.itsRootTransform.position = (itsTransform.position + theOffset);
			CameraViewController.CameraMoved();
			// Fresh distances are taken here so the coroutine's arrival check starts from the new
			// position and not the old one.
			TestCameraPosition();
			// Components anywhere under the scene root that have a PlayerMoved method, such as the
			// gate and the switch panel, reset themselves.
			itsEnvironmentRoot.BroadcastMessage("PlayerMoved");
		}
	}
}
