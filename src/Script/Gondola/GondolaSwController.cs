/*
 * Links a three-button switch panel to a GondolaController; Start gives each button its id and
 * registers the panel with the gondola. A click is accepted only while the gondola has enabled the
 * panel, no press is pending, and the camera's view point is within 0.4 units. The old button then
 * rises, and once the new one is fully down the move starts.
 */
using System;
using UnityEngine;

[Serializable]
public class GondolaSwController : MonoBehaviour
{
    public GondolaSwButtonController[] itsButtons;
    public GondolaController itsGondola;
    private Transform itsTransform;
    private int itsActiveButton;
    private bool itsActiveFlag;
    private bool itsBusyFlag;

    // Use this for initialization
    public virtual void Awake()
    {
        itsTransform = transform;

        itsActiveButton = -1;
        itsActiveFlag = false;
        itsBusyFlag = false;
    }

    public virtual void Start()
    {
        itsButtons[0].SetOwner(this, 0);
        itsButtons[1].SetOwner(this, 1);
        itsButtons[2].SetOwner(this, 2);
        itsGondola.SetSwitchController(this);
    }

    public virtual bool ButtonAction(int theId)
    {
        float theDistance;
        bool theValue;

        theValue = false;
        if (itsActiveFlag && !itsBusyFlag)
        {
            theDistance = (CameraViewController.itsViewPoint - itsTransform.position).magnitude;
            if (theDistance < 0.4f)
            {
                itsBusyFlag = true;
                // Relies on itsActiveButton already holding 0–2, set by SetActiveButton or by an
                // earlier accepted press.
                itsButtons[itsActiveButton].ButtonReset();
                itsActiveButton = theId;
                theValue = true;
            }
        }

        return theValue;
    }

    public virtual void ButtonStop()
    {
        // GondolaMove disables the panel synchronously, so clearing busy here lets no press
        // through until the move ends.
        itsGondola.GondolaMove(itsActiveButton);
        itsBusyFlag = false;
    }

    public virtual void SetActiveButton(int theButton)
    {
        itsActiveButton = theButton;

        // Shows the given button pressed and the other two up; an id outside 0–2 leaves all three
        // up.
        itsButtons[0].SetPhase((theButton == 0) ? 2 : 0);
        itsButtons[1].SetPhase((theButton == 1) ? 2 : 0);
        itsButtons[2].SetPhase((theButton == 2) ? 2 : 0);
    }

    public virtual void SetActiveFlag(bool theValue)
    {
        itsActiveFlag = theValue;
    }
}
