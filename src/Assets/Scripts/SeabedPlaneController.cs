/*
 * Hides this renderer while the view point is high and shows it again when the view point drops
 * back. Different thresholds, above 1 to hide and below 0.75 to show, keep it from flickering near
 * the boundary. The view point is polled rather than checked every frame, and the polling is
 * slower while the renderer is shown.
 */
using UnityEngine;

[System.Serializable]
public class SeabedPlaneController : MonoBehaviour
{
	public virtual System.Collections.IEnumerator Start()
	{
		Renderer theRenderer = null;
		float theViewPointY;
		float theWaitTime;
		bool isActive;
		theRenderer = GetComponent<Renderer>();
		isActive = true;
		yield return new WaitForSeconds(5);
		for (;;)
		{
			theViewPointY = CameraViewController.itsViewPoint.y;
			if (isActive)
			{
				if (1f < theViewPointY)
				{
					isActive = false;
					theRenderer.enabled = false;
					theWaitTime = 0.15f;
				}
				else 
				{
					theWaitTime = 5;
				}
			}
			else 
			{
				if (theViewPointY < 0.75f)
				{
					isActive = true;
					theRenderer.enabled = true;
					theWaitTime = 5;
				}
				else 
				{
					// While hidden, the wait shrinks as the view point gets lower. For example, y
					// = 2.5 gives sqrt(2)/5 ≈ 0.28 s, and any y below 1 gives sqrt(0.5)/5 ≈ 0.14
					// s.
					theWaitTime = Mathf.Sqrt(Mathf.Max(theViewPointY - 0.5f, 0.5f)) / 5f;
				}
			}
			yield return new WaitForSeconds(theWaitTime);
		}
	}
}
