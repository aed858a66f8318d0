/*
 * Forwards player entries to the RespawnController on the parent object, ignoring entries during
 * the first 0.8 s after Start.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RespawnTrigger : MonoBehaviour
{
	private RespawnController itsHost;

	private bool isActive;

	public virtual IEnumerator Start()
	{
		isActive = false;
		itsHost = transform.parent.GetComponent<RespawnController>();
		yield return new WaitForSeconds(0.8f);
		isActive = true;
	}

	public virtual void OnTriggerEnter(Collider theTarget)
	{
		if (isActive && theTarget.tag == "Player")
		{
			itsHost.PlayerIn(theTarget);
		}
	}
}
