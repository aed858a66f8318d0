/*
 * Relays mouse clicks on the knob's collider to the controller. The controller registers itself in
 * its Start, and until then clicks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class GeneralSwitchSensor : MonoBehaviour
{
    GeneralSwitchController itsOwner;

	public void SetOwner(GeneralSwitchController theOwner){
		itsOwner = theOwner;
	}

	void OnMouseDown() {
        if(itsOwner) itsOwner.KnobClicked();
	}
}
