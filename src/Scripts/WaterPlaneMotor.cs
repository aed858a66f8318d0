/*
 * Keeps a water plane under the target's horizontal position and bobs it vertically by a sine of
 * time. Start slowly raises the wave amplitude that Update reads each frame.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaterPlaneMotor : MonoBehaviour
{
	public Transform itsTarget;

	private Transform itsTransform;

	private float itsWaveHeight;

	public virtual IEnumerator Start()
	{
		this.itsTransform = this.transform;
		this.itsWaveHeight = 0f;
		yield return new WaitForSeconds(0.5f);
		// The amplitude grows by 0.0005 every 0.1 seconds, reaching 0.025 after 50 steps, about 5
		// seconds.
		while (this.itsWaveHeight < 0.025f)
		{
			this.itsWaveHeight += 0.0005f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Update()
	{
		Vector3 theTargetPosition = this.itsTarget.position;
		
		// Once the target's x reaches 5000 or more, the plane stops moving.
		if (theTargetPosition.x < 5000f)
		{
			Vector3 theWaterPosition = this.itsTransform.position;
			theWaterPosition.y = Mathf.Sin(Time.time) * this.itsWaveHeight;
			theWaterPosition.x = theTargetPosition.x;
			theWaterPosition.z = theTargetPosition.z;
			this.itsTransform.position = theWaterPosition;
		}
	}
}
