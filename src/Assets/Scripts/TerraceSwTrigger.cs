/*
 * Passes a mouse click on this collider to the owning switch panel as a toggle of the knob at
 * itsIndex.
 */
using UnityEngine;

[System.Serializable]
public class TerraceSwTrigger : MonoBehaviour
{
	public TerraceSwController itsOwner;
	public int itsIndex;
	public virtual void OnMouseDown()
	{
		itsOwner.ToggleKnob(itsIndex);
	}
}
