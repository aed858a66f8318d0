/*
 * Moves one girder vertically between local y 0 and -2.1 at 1 unit per second, following a phase
 * that callers set and Update advances. GoDown and GoUp are accepted only from the opposite rest
 * phase, while the Immediate methods snap position and phase at once.
 */
using System;
using UnityEngine;

[Serializable]
public class Bridge3GirderController : MonoBehaviour
{
    private Transform itsTransform;
    private float itsPositionY;
    /// <summary>
    /// Phases: 0 up at y 0, 1 lowering, 2 down at -2.1, 3 raising.
    /// </summary>
    private int itsPhase;

    public virtual void Awake()
    {
        itsTransform = this.transform;
        itsPositionY = 0f;
        itsPhase = 0;
    }

    public virtual void Update()
    {
        switch (itsPhase)
        {
            case 1:
                // At 1 unit per second, the full 2.1 drop takes about 2.1 s.
                itsPositionY -= Time.deltaTime;
                // The overshoot is clamped before the position is written, so phase 2 is reported
                // only once the girder sits exactly at -2.1.
                if (-2.1f > itsPositionY)
                {
                    itsPositionY = -2.1f;
                    itsPhase = 2;
                }
                var downPosition = itsTransform.localPosition;
                downPosition.y = itsPositionY;
                itsTransform.localPosition = downPosition;
                break;
            case 3:
                itsPositionY += Time.deltaTime;
                if (itsPositionY > 0f)
                {
                    itsPositionY = 0f;
                    itsPhase = 0;
                }
                var upPosition = itsTransform.localPosition;
                upPosition.y = itsPositionY;
                itsTransform.localPosition = upPosition;
                break;
        }
    }

    public virtual void GoDown()
    {
        if (itsPhase == 0) itsPhase = 1;
    }

    public virtual void GoUp()
    {
        if (itsPhase == 2) itsPhase = 3;
    }

    public virtual void GoDownImmediate()
    {
        // Skipped when already resting down; any other phase, including one mid-move, jumps
        // straight to -2.1.
        if (itsPhase != 2)
        {
            itsPhase = 2;
            itsPositionY = -2.1f;
            var localPosition = itsTransform.localPosition;
            localPosition.y = itsPositionY;
            itsTransform.localPosition = localPosition;
        }
    }

    public virtual void GoUpImmediate()
    {
        // Skipped when already resting up; any other phase, including one mid-move, jumps straight
        // to y 0.
        if (itsPhase != 0)
        {
            itsPhase = 0;
            itsPositionY = 0f;
            var localPosition = itsTransform.localPosition;
            localPosition.y = itsPositionY;
            itsTransform.localPosition = localPosition;
        }
    }

    public virtual int RefPhase()
    {
        return itsPhase;
    }
}
