/*
 * Every 2 s, switches the light on only while the camera view point is within 12 units. A
 * broadcast PlayerMoved turns it off until the next check.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ShrineLightController : MonoBehaviour
{
	private Transform itsTransform;

	private Light itsLight;

	public virtual IEnumerator Start()
	{
		itsTransform = transform;
		itsLight = GetComponent<Light>();
		itsLight.enabled = false;
		while (true)
		{
			yield return new WaitForSeconds(2f);
			if (12 <= (CameraViewController.itsViewPoint - itsTransform.position).magnitude)
			{
				if (itsLight.enabled)
				{
					itsLight.enabled = false;
				}
			}
			else if (!itsLight.enabled)
			{
				itsLight.enabled = true;
			}
		}
	}

	public virtual void PlayerMoved()
	{
		itsLight.enabled = false;
	}
}
