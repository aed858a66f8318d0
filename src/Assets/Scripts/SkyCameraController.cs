/*
 * Turns off this object's camera 1.5 seconds after it starts.
 */
using UnityEngine;

[System.Serializable]
public class SkyCameraController : MonoBehaviour
{
	public virtual System.Collections.IEnumerator Start()
	{
		yield return new WaitForSeconds(1.5f);
		GetComponent<Camera>().enabled = false;
	}
}
