/*
 * Relays calls for a beam controller: terminal status goes to the owner, which SetOwner must set
 * first, and beam start and stop go to the host as messages.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerStationTerminalProbe : MonoBehaviour
{
    public GameObject itsHostObject;
    private PowerStationBeamController itsOwner;

    public void SetOwner(PowerStationBeamController theOwner)
    {
        itsOwner = theOwner;
    }

    public void SetTerminalStatus(bool theStatus)
    {
        itsOwner.SetTerminalStatus(theStatus);
    }

    public void BeamStart()
    {
        itsHostObject.SendMessage("PowerStationBeamStart");
    }

    public void BeamStop()
    {
        itsHostObject.SendMessage("PowerStationBeamStop");
    }
}
