using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WaterPlaneMotor : MonoBehaviour
{
	public Transform itsTarget;

	private Transform itsTransform;

	private float itsWavwHight;

	public virtual IEnumerator Start()
	{
		this.itsTransform = this.transform;
		this.itsWavwHight = 0f;
		yield return new WaitForSeconds(0.5f);
		while (this.itsWavwHight < 0.025f)
		{
			this.itsWavwHight += 0.0005f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public virtual void Update()
	{
		Vector3 position = this.itsTarget.position;
		
		if (position.x < 5000f)
		{
			Vector3 position2 = this.itsTransform.position;
			position2.y = Mathf.Sin(Time.time) * this.itsWavwHight;
			Vector3 vector = position2;
			this.itsTransform.position = vector;
			float x = position.x;
			Vector3 position3 = this.itsTransform.position;
			position3.x = x;
			Vector3 vector2 = position3;
			this.itsTransform.position = vector2;
			float z = position.z;
			Vector3 position4 = this.itsTransform.position;
			position4.z = z;
			Vector3 vector3 = position4;
			this.itsTransform.position = vector3;
		}
	}
}
