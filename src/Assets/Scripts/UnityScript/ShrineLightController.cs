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
		((Behaviour)itsLight).enabled = false;
		while (true)
		{
			yield return new WaitForSeconds(2f);
			if (12 <= (CameraViewController.itsViewPoint - itsTransform.position).magnitude)
			{
				if (((Behaviour)itsLight).enabled)
				{
					((Behaviour)itsLight).enabled = false;
				}
			}
			else if (!((Behaviour)itsLight).enabled)
			{
				((Behaviour)itsLight).enabled = true;
			}
		}
	}

	public virtual void PlayerMoved()
	{
		((Behaviour)itsLight).enabled = false;
	}

	public virtual void Main()
	{
	}
}
