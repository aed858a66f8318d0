/*
 * Slides the ChandelierPole under ChandelierLink between local y -1 and 0 at 1 unit per second,
 * and ties its PowerStationTerminalProbe to the raised state. GoUp and GoDown act only from the
 * matching rest phase. The terminal is switched on when the pole reaches the top and off as soon
 * as lowering starts. SetStatus snaps to either rest state without calling the terminal. The
 * power-station beam start and stop handlers pass through to the ChandelierMotor as LiftUp and
 * LiftDown.
 */
using System;
using UnityEngine;

[Serializable]
public class ChandelierController : MonoBehaviour
{
    private Transform itsTransform;
    private ChandelierMotor itsChandelierMotor;
    private Transform itsPoleTransform;
    private PowerStationTerminalProbe itsBeamTerminal;
    private float itsPolePosition;
    /// <summary>
    /// Phases: 0 down at -1, 1 rising, 2 up at 0, 3 lowering.
    /// </summary>
    private int itsPhase;

    public virtual void Awake()
    {
        itsTransform = this.transform;
        itsChandelierMotor = GetComponent<ChandelierMotor>();
        itsPolePosition = -1f;
        itsPhase = 0;
    }

    public virtual void Start()
    {
        itsPoleTransform = itsTransform.Find("ChandelierLink").Find("ChandelierPole");
        itsBeamTerminal = itsPoleTransform.GetComponent<PowerStationTerminalProbe>();
        var localPosition = itsPoleTransform.localPosition;
        localPosition.y = -1f;
        // The pole is put at its lowered height to match phase 0 and itsPolePosition from Awake.
        itsPoleTransform.localPosition = localPosition;
    }

    public virtual void Update()
    {
        switch (itsPhase)
        {
            case 1:
                // At 1 unit per second, the rise from -1 to 0 takes about 1 s.
                itsPolePosition += Time.deltaTime;
                if (itsPolePosition > 0f)
                {
                    // The terminal is enabled only on the frame the pole arrives at the top, not
                    // while it is moving.
                    itsBeamTerminal.SetTerminalStatus(true);
                    itsPolePosition = 0f;
                    itsPhase = 2;
                }
                var upPosition = itsPoleTransform.localPosition;
                upPosition.y = itsPolePosition;
                itsPoleTransform.localPosition = upPosition;
                break;
            case 3:
                itsPolePosition -= Time.deltaTime;
                if (-1f > itsPolePosition)
                {
                    itsPolePosition = -1f;
                    itsPhase = 0;
                }
                var downPosition = itsPoleTransform.localPosition;
                downPosition.y = itsPolePosition;
                itsPoleTransform.localPosition = downPosition;
                break;
        }
    }

    public virtual void GoUp()
    {
        if (itsPhase == 0) itsPhase = 1;
    }

    public virtual void GoDown()
    {
        if (itsPhase == 2)
        {
            // The terminal goes off as the pole starts down, not when it arrives.
            itsBeamTerminal.SetTerminalStatus(false);
            itsPhase = 3;
        }
    }

    /// <summary>
    /// Snaps the pole with no animation and no terminal call. The phase checks skip the write when
    /// the pole is already at the requested rest state, but a pole mid-move is snapped too.
    /// </summary>
    public virtual void SetStatus(bool theValue)
    {
        if (theValue)
        {
            if (itsPhase != 2)
            {
                itsPolePosition = 0f;
                var localPosition = itsPoleTransform.localPosition;
                localPosition.y = itsPolePosition;
                itsPoleTransform.localPosition = localPosition;
                itsPhase = 2;
            }
        }
        else if (itsPhase != 0)
        {
            itsPolePosition = -1f;
            var localPosition = itsPoleTransform.localPosition;
            localPosition.y = itsPolePosition;
            itsPoleTransform.localPosition = localPosition;
            itsPhase = 0;
        }
    }

    public virtual void PowerStationBeamStart()
    {
        itsChandelierMotor.LiftUp();
    }

    public virtual void PowerStationBeamStop()
    {
        itsChandelierMotor.LiftDown();
    }
}
