/*
 * Drives a gondola whose guide slides vertically between three stops and whose shaft turns about
 * its Y axis to close and open. A move requested from the switch panel (GondolaMove) holds the
 * player and parents them to the shaft. It then closes the shaft, travels, opens it and releases
 * the player. A move from a trigger volume (TriggerAction) snaps the shaft shut, travels faster
 * and opens it. itsPhase is shared by both paths: 0–2 name the stop the gondola rests at and 5–8
 * mark a move in progress. SetSwitchController must run before any move, and PlayerMoved places
 * the gondola at stop 1.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GondolaController : MonoBehaviour
{
    public Transform itsPlayerTransform;
    private GamePlayerController itsPlayerController;
    private Transform itsTransform;
    private Transform itsGuide;
    private Transform itsShaft;
    private GondolaSwController itsSwitchController;
    private float itsGuidePosition;
    private float itsShaftAngle;
    /// <summary>
    /// 0, 1 or 2 while resting at that stop; 5 quick down, 6 quick up, 7 slow down and 8 slow up
    /// while travelling. A check of itsPhase &lt; 5 therefore means the gondola is idle.
    /// </summary>
    private int itsPhase;
    private float[] itsGuidePositionTable;

    // Use this for initialization
    public virtual void Awake()
    {
        itsTransform = transform;

        itsGuidePosition = 0;
        itsShaftAngle = 0;
        itsPhase = 0;

        // Guide heights for stops 0, 1 and 2, indexed by the destination id the switch and
        // triggers pass in. The heights rise with the index, which the up/down choice depends on.
        itsGuidePositionTable = new float[3];
        itsGuidePositionTable[0] = 0;
        itsGuidePositionTable[1] = 14;
        itsGuidePositionTable[2] = 20;
    }

    public virtual void Start()
    {
        // itsPlayerTransform is assigned in the inspector and must carry a GamePlayerController.
        itsPlayerController = itsPlayerTransform.GetComponent<GamePlayerController>();
        itsGuide = itsTransform.Find("GondolaGuide");
        // The shaft is found under the guide, so moving the guide carries the shaft and anything
        // parented to it.
        itsShaft = itsGuide.Find("GondolaShaft");
    }

    public virtual void GondolaMove(int theDestination)
    {
        // Ignores requests while a move is running or when the gondola is already at the
        // destination.
        if (itsPhase < 5 && theDestination != itsPhase)
            StartCoroutine(GondolaMoveSequence(theDestination));
    }

    private IEnumerator GondolaMoveSequence(int theDestination)
    {
        // StartCoroutine runs this body up to its first yield at once, so the panel is disabled
        // before the caller, GondolaSwController.ButtonStop, returns.
        itsSwitchController.SetActiveFlag(false);
        itsPlayerController.HoldMove(false);

        // Parenting the player to the shaft makes them ride with the guide and turn with the
        // shaft; the parent is cleared after the doors reopen.
        itsPlayerTransform.parent = itsShaft;

        if (theDestination < itsPhase)
        {
            //move down
            itsPhase = 7;
            yield return StartCoroutine(MoveDownSequence(theDestination));
        }
        else
        {
            //move up
            itsPhase = 8;
            yield return StartCoroutine(MoveUpSequence(theDestination));
        }

        itsPlayerTransform.parent = null;
        itsPlayerController.ReleaseMove(false);

        // The phase becomes the destination only after opening finishes, so new requests stay
        // blocked for the whole sequence.
        itsPhase = theDestination;
        itsSwitchController.SetActiveFlag(true);
    }

    private IEnumerator MoveUpSequence(int theDestination)
    {
        yield return StartCoroutine(GondolaCloseSequence());
        yield return new WaitForSeconds(0.2f);

        // Climbs 2 units per second and clamps to the target on the step that would reach or pass
        // it. For example, going from stop 0 (height 0) to stop 2 (height 20) takes about 10
        // seconds.
        while (true)
        {
            itsGuidePosition += 2 * Time.deltaTime;
            if (itsGuidePosition < itsGuidePositionTable[theDestination])
            {
                Vector3 aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
            }
            else
            {
                itsGuidePosition = itsGuidePositionTable[theDestination];
                Vector3 aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(GondolaOpenSequence());
    }

    private IEnumerator MoveDownSequence(int theDestination)
    {
        yield return StartCoroutine(GondolaCloseSequence());
        yield return new WaitForSeconds(0.2f);

        while (true)
        {
            // Mirrors the upward loop: descends 2 units per second and lands exactly on the target
            // height.
            itsGuidePosition -= 2 * Time.deltaTime;
            if (itsGuidePositionTable[theDestination] < itsGuidePosition)
            {
                Vector3 aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
            }
            else
            {
                itsGuidePosition = itsGuidePositionTable[theDestination];
                Vector3 aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(GondolaOpenSequence());
    }

    /// <summary>
    /// Entry point for GondolaTrigger, with the same idle and same-stop guard as GondolaMove.
    /// </summary>
    public virtual void TriggerAction(int theId)
    {
        if (itsPhase < 5 && theId != itsPhase)
            StartCoroutine(GondolaQuickSequence(theId));
    }

    private IEnumerator GondolaQuickSequence(int theDestination)
    {
        itsSwitchController.SetActiveFlag(false);
        // Lights the destination's button at once, because no button press led to this move.
        itsSwitchController.SetActiveButton(theDestination);

        if (theDestination < itsPhase)
        {
            //move down
            itsPhase = 5;
            // Unlike GondolaMoveSequence, the player is neither held nor parented to the shaft
            // here.
            yield return StartCoroutine(QuickDownSequence(theDestination));
        }
        else
        {
            //move up
            itsPhase = 6;
            yield return StartCoroutine(QuickUpSequence(theDestination));
        }

        itsPhase = theDestination;
        itsSwitchController.SetActiveFlag(true);
    }

    private IEnumerator QuickUpSequence(int theDestination)
    {
        // Snaps the shaft to the closed 180° angle instead of turning it closed.
        itsShaftAngle = 180;
        Vector3 aV = itsShaft.localEulerAngles;
        aV.y = itsShaftAngle;
        itsShaft.localEulerAngles = aV;

        while (true)
        {
            // Travels 5 units per second, so stop 1 to stop 2 (height 14 to 20) takes about 1.2
            // seconds.
            itsGuidePosition += 5 * Time.deltaTime;
            if (itsGuidePosition < itsGuidePositionTable[theDestination])
            {
                aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
            }
            else
            {
                itsGuidePosition = itsGuidePositionTable[theDestination];
                aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(GondolaOpenSequence());
    }

    private IEnumerator QuickDownSequence(int theDestination)
    {
        itsShaftAngle = 180;
        Vector3 aV = itsShaft.localEulerAngles;
        aV.y = itsShaftAngle;
        itsShaft.localEulerAngles = aV;

        while (true)
        {
            itsGuidePosition -= 5 * Time.deltaTime;
            if (itsGuidePositionTable[theDestination] < itsGuidePosition)
            {
                aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
            }
            else
            {
                itsGuidePosition = itsGuidePositionTable[theDestination];
                aV = itsGuide.localPosition;
                aV.y = itsGuidePosition;
                itsGuide.localPosition = aV;
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(GondolaOpenSequence());
    }

    private IEnumerator GondolaCloseSequence()
    {
        while (true)
        {
            itsShaftAngle += 60 * Time.deltaTime;
            // Adding 450 keeps the wrapped value increasing across the turn. From open (0),
            // (0+450)%360 = 90, and turning continues until 180 gives 630%360 = 270. That takes
            // about 3 seconds at 60° per second, and the angle is then snapped to exactly 180.
            if ((itsShaftAngle + 450) % 360 < 270)
            {
                Vector3 aV = itsShaft.localEulerAngles;
                aV.y = itsShaftAngle;
                itsShaft.localEulerAngles = aV;
            }
            else
            {
                itsShaftAngle = 180;
                Vector3 aV = itsShaft.localEulerAngles;
                aV.y = itsShaftAngle;
                itsShaft.localEulerAngles = aV;
                break;
            }
            yield return null;
        }
    }

    private IEnumerator GondolaOpenSequence()
    {
        while (true)
        {
            itsShaftAngle -= 60 * Time.deltaTime;
            // Starting from 180, 630%360 = 270, so the shaft turns back until 0 gives 450%360 =
            // 90. The angle is then snapped to exactly 0.
            if (90 < (itsShaftAngle + 450) % 360)
            {
                Vector3 aV = itsShaft.localEulerAngles;
                aV.y = itsShaftAngle;
                itsShaft.localEulerAngles = aV;
            }
            else
            {
                itsShaftAngle = 0;
                Vector3 aV = itsShaft.localEulerAngles;
                aV.y = itsShaftAngle;
                itsShaft.localEulerAngles = aV;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Called from GondolaSwController.Start; every move sequence calls into this reference.
    /// </summary>
    public virtual void SetSwitchController(GondolaSwController theValue)
    {
        itsSwitchController = theValue;
    }

    /// <summary>
    /// Puts the gondola at rest at stop 1 (height 14) with the shaft open, without animation, and
    /// syncs the switch panel if one is registered.
    /// </summary>
    public virtual void PlayerMoved()
    {
        itsPhase = 1;

        itsGuidePosition = 14;
        Vector3 aV = itsGuide.localPosition;
        aV.y = itsGuidePosition;
        itsGuide.localPosition = aV;

        itsShaftAngle = 0;
        aV = itsShaft.localEulerAngles;
        aV.y = itsShaftAngle;
        itsShaft.localEulerAngles = aV;

        // Unity's implicit bool test is false until SetSwitchController has run, or once that
        // component is destroyed.
        if (itsSwitchController)
        {
            itsSwitchController.SetActiveButton(1);
            itsSwitchController.SetActiveFlag(true);
        }
    }
}
