/*
 * Animates one switch-panel button that sinks when clicked and rises when its owner
 * GondolaSwController resets it. itsPhase holds its state: 0 up, 1 sinking, 2 down, 3 rising. A
 * click sinks the button only if the owner accepts it, and the owner is told once the button is
 * fully down.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GondolaSwButtonController : MonoBehaviour
{
    private Transform itsTransform;
    private GondolaSwController itsOwner;
    private int itsButtonId;
    private int itsPhase;

    // Use this for initialization
    public virtual void Awake()
    {
        itsTransform = transform;

        itsPhase = 0;
    }

    public virtual void OnMouseDown()
    {
        // ButtonAction may refuse the press, in which case the button stays still.
        if (itsPhase == 0 && itsOwner.ButtonAction(itsButtonId))
        {
            itsPhase = 1;
            StartCoroutine(ButtonDownSequence());
        }
    }

    private IEnumerator ButtonDownSequence()
    {
        float theButtonPosition;

        theButtonPosition = 0;
        // Sinks 0.3 units per second along local z to a depth of 0.03, which takes about 0.1
        // seconds. The loop also ends if SetPhase changes itsPhase.
        while (itsPhase == 1)
        {
            theButtonPosition += 0.3f * Time.deltaTime;

            if (0.03f < theButtonPosition)
            {
                theButtonPosition = 0.03f;
                itsPhase = 2;
            }

            Vector3 aV = itsTransform.localPosition;
            aV.z = theButtonPosition;
            itsTransform.localPosition = aV;
            yield return null;
        }

        // The owner then asks the gondola to move to this button's stop.
        itsOwner.ButtonStop();
    }

    public virtual void SetOwner(GondolaSwController theOwner, int theId)
    {
        itsOwner = theOwner;
        itsButtonId = theId;
    }

    public virtual void ButtonReset()
    {
        // Only a fully pressed button rises; a button that is sinking or idle ignores the reset.
        if (itsPhase == 2)
        {
            itsPhase = 3;
            StartCoroutine(ButtonUpSequence());
        }
    }

    private IEnumerator ButtonUpSequence()
    {
        float theButtonPosition;

        theButtonPosition = 0.03f;
        while (itsPhase == 3)
        {
            // Rises 0.5 units per second, returning to 0 in about 0.06 seconds.
            theButtonPosition -= 0.5f * Time.deltaTime;

            if (theButtonPosition < 0)
            {
                theButtonPosition = 0;
                itsPhase = 0;
            }

            Vector3 aV = itsTransform.localPosition;
            aV.z = theButtonPosition;
            itsTransform.localPosition = aV;
            yield return null;
        }
    }

    /// <summary>
    /// Snaps the button to its depth without animation: 0.03 for phase 2, 0 otherwise. A running
    /// loop sees the changed phase and stops.
    /// </summary>
    public virtual void SetPhase(int theValue)
    {
        if (theValue != itsPhase)
        {
            itsPhase = theValue;

            float theButtonPosition = (itsPhase == 2) ? 0.03f : 0;
            Vector3 aV = itsTransform.localPosition;
            aV.z = theButtonPosition;
            itsTransform.localPosition = aV;
        }
    }
}
