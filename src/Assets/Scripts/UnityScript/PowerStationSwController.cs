/*
 * Runs a button-pressing minigame whose progress is shown as a bar. Update starts a coroutine that
 * waits for the camera to come near, then lights one random button at a time. Each press fills the
 * bar through ButtonTrigger, and Update drains it over time. A full bar switches to a hold phase
 * that sends GoUp and GoDown to the host. All coroutines coordinate only through itsPhase, which
 * ButtonTrigger and SetStatus change from outside to end their waits.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PowerStationSwController : MonoBehaviour
{
    public GameObject itsHostObject;
    public PowerStationSwButtonController[] itsButtons;

    private Transform itsTransform;
    private Material itsBarMaterial;
    /// <summary>
    /// Fill from 0 (empty) to 1 (full), drawn by moving the bar texture's x offset from 0.5 (empty)
    /// down to 0 (full).
    /// </summary>
    private float itsBarLevel;

    /// <summary>
    /// 0 idle, 1 waiting for the viewer, 2 between rounds, 3 awaiting a press, 4 entering hold, 5
    /// holding, 6 hold released.
    /// </summary>
    private int itsPhase;

    public void Awake()
    {
        itsTransform = transform;
        itsBarLevel = 0;
        itsPhase = 0;
    }

    public void Start()
    {
        int i;
        itsBarMaterial = transform.Find("PowerStationSwBar").GetComponent<Renderer>().material;
        for (i = 0; i < itsButtons.Length; i++)
        {
            // Each button gets its array index along with this owner.
            itsButtons[i].SetOwner(this, i);
            itsButtons[i].ButtonReset();
        }
    }

    public void Update()
    {
        switch (itsPhase)
        {
            case 0:
                itsPhase = 1;
                StartCoroutine(PlayerTestSequence());
                break;
            case 2:
            case 3:
                if (0 < itsBarLevel)
                {
                    // Drains 0.02 per second, so a full bar empties in 50 s. At level 0.4 the
                    // offset is (1 - 0.4) * 0.5 = 0.3.
                    itsBarLevel = Mathf.Max(itsBarLevel - 0.02f*Time.deltaTime, 0);
                    Vector2 theOffset = itsBarMaterial.mainTextureOffset;
                    theOffset.x = Mathf.Clamp01(1 - itsBarLevel)*0.5f;
                    itsBarMaterial.mainTextureOffset = theOffset;
                }
                break;
        }
    }

    private IEnumerator PlayerTestSequence()
    {
        foreach (PowerStationSwButtonController theButton in itsButtons)
        {
            theButton.ButtonReset();
        }
        while (7 < (CameraViewController.itsViewPoint - itsTransform.position).magnitude) yield return new WaitForSeconds(5);
        itsPhase = 2;
        StartCoroutine(ButtonMoveSequence());
    }

    private IEnumerator ButtonMoveSequence()
    {
        int theActiveButton;
        itsBarLevel = 0;
        Vector2 theOffset = itsBarMaterial.mainTextureOffset;
        theOffset.x = 0.5f;
        itsBarMaterial.mainTextureOffset = theOffset;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            // The integer Range excludes its upper bound, so this picks index 0 to 9.
            theActiveButton = UnityEngine.Random.Range(0, 10);
            itsButtons[theActiveButton].ButtonStart(true);
            itsPhase = 3;
            while (itsPhase == 3) yield return null;
            yield return new WaitForSeconds(0.1f);
            itsButtons[theActiveButton].ButtonReset();
            if (1 <= itsBarLevel)
            {
                itsPhase = 4;
                StartCoroutine(ButtonHoldSequence());
                break;
            }
            // If the bar has drained back to exactly 0, phase 0 makes Update restart from the
            // viewer check.
            if (0 == itsBarLevel)
            {
                itsPhase = 0;
                break;
            }
        }
    }

    private IEnumerator ButtonHoldSequence()
    {
        foreach (PowerStationSwButtonController theButton in itsButtons)
        {
            theButton.ButtonStart(false);
        }
        itsPhase = 5;
        itsHostObject.SendMessage("GoUp");
        while (itsPhase == 5) yield return null;
        itsHostObject.SendMessage("GoDown");
        yield return new WaitForSeconds(0.1f);
        foreach (PowerStationSwButtonController theButton in itsButtons)
        {
            theButton.ButtonReset();
        }
        yield return new WaitForSeconds(0.1f);
        itsPhase = 0;
    }

    /// <summary>
    /// Entered only from SetStatus. It calls ButtonHold instead of ButtonStart and sends no GoUp,
    /// yet still sends GoDown when released.
    /// </summary>
    private IEnumerator ButtonHoldSequenceHalf()
    {
        foreach (PowerStationSwButtonController theButton in itsButtons)
        {
            theButton.ButtonHold();
        }
        itsPhase = 5;
        while (itsPhase == 5) yield return null;
        itsHostObject.SendMessage("GoDown");
        yield return new WaitForSeconds(0.1f);
        foreach (PowerStationSwButtonController theButton in itsButtons)
        {
            theButton.ButtonReset();
        }
        yield return new WaitForSeconds(0.1f);
        itsPhase = 0;
    }

    public void ButtonTrigger(float theRemainTime)
    {
        Vector2 theOffset;
        switch (itsPhase)
        {
            case 3:
                // Only counts while a button is awaited. A remaining time of 2 adds 0.2, so
                // presses with time left fill the bar faster.
                itsBarLevel += theRemainTime*0.1f;
                theOffset = itsBarMaterial.mainTextureOffset;
                theOffset.x = Mathf.Clamp01(1 - itsBarLevel)*0.5f;
                itsBarMaterial.mainTextureOffset = theOffset;
                itsPhase = 2;
                break;
            case 5:
                itsBarLevel = 0;
                theOffset = itsBarMaterial.mainTextureOffset;
                theOffset.x = 0.5f;
                itsBarMaterial.mainTextureOffset = theOffset;
                // Phase 6 ends the wait in either hold sequence.
                itsPhase = 6;
                break;
        }
    }

    public bool GetStatus()
    {
        // True only while holding, not during the transition phase 4.
        return itsPhase == 5;
    }

    public void SetStatus(bool theValue)
    {
        if (theValue)
        {
            if (itsPhase != 5)
            {
                // Cancels whichever sequence is running so it cannot overwrite the phase set here.
                StopAllCoroutines();
                itsBarLevel = 1;
                Vector2 theOffset = itsBarMaterial.mainTextureOffset;
                theOffset.x = 0;
                itsBarMaterial.mainTextureOffset = theOffset;
                itsPhase = 4;
                StartCoroutine(ButtonHoldSequenceHalf());
            }
        }
        else
        {
            // A reset is skipped while the viewer check is pending. That coroutine keeps running.
            if (itsPhase != 1)
            {
                StopAllCoroutines();
                itsBarLevel = 0;
                Vector2 theOffset = itsBarMaterial.mainTextureOffset;
                theOffset.x = 0.5f;
                itsBarMaterial.mainTextureOffset = theOffset;
                itsPhase = 0;
            }
        }
    }
}
