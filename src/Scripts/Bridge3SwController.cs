/*
 * Drives a switch shaft that tilts about its local Z axis to lower and raise the five-girder
 * bridge through Bridge3Controller, using a phase machine advanced each frame. A click near the
 * shaft in phase 0 swings it from -30 to 20 degrees and calls GoDown. It then waits for bridge
 * phase 2, settles at 30 and stores phase 4. From phase 4 the reverse swing calls GoUp, waits for
 * bridge phase 0 and settles at -30 with phase 0 stored. Start and RevertFieldStatus use the
 * Immediate calls, so the bridge matches the switch without animating.
 */
using System;
using UnityEngine;

[Serializable]
public class Bridge3SwController : MonoBehaviour
{
    public Bridge3Controller itsBridge3Controller;
    private Transform itsShaftTransform;
    private FieldStatusManager itsFieldStatusManager;
    /// <summary>
    /// Phases: 0 rest at -30 degrees, 1 fast swing, 2 waiting for the girders to go down, 3 slow
    /// settle, 4 rest at 30, 5 fast swing back, 6 waiting for the girders to rise, 7 slow settle.
    /// </summary>
    private int itsPhase;
    /// <summary>
    /// Tilt is tracked here because Unity reports euler angles in 0..360, so -30 would read back as
    /// 330.
    /// </summary>
    private float itsLocalEulerZ;
    private int[] itsStatusTable;

    public virtual void Awake()
    {
        itsFieldStatusManager = GetComponent<FieldStatusManager>();
        itsPhase = 0;
        itsLocalEulerZ = -30f;
    }

    public virtual void Start()
    {
        itsShaftTransform = this.transform.parent;
        var localEulerAngles = itsShaftTransform.localEulerAngles;
        localEulerAngles.z = itsLocalEulerZ;
        itsShaftTransform.localEulerAngles = localEulerAngles;
        // Phase 0 means girders up; any other phase snaps them down.
        if (itsPhase == 0) itsBridge3Controller.GoUpImmediate(); else itsBridge3Controller.GoDownImmediate();
    }

    public virtual void Update()
    {
        switch (itsPhase)
        {
            case 1:
                // At 180 degrees per second, the 50-degree swing from -30 to 20 takes about 0.28
                // s.
                itsLocalEulerZ += 180.0f * Time.deltaTime;
                if (itsLocalEulerZ >= 20f)
                {
                    itsLocalEulerZ = 20f;
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.z = itsLocalEulerZ;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                    // Bridge3Controller acts on GoDown only from its phase 0; phase 2 here then
                    // waits for it to report 2.
                    itsBridge3Controller.GoDown();
                    itsPhase = 2;
                }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.z = itsLocalEulerZ;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
                case 2:
                    if (itsBridge3Controller.RefPhase() == 2) itsPhase = 3;
                    break;
                case 3:
                    // At 60 degrees per second, settling from 20 to 30 takes about 0.17 s.
                    itsLocalEulerZ += 60.0f * Time.deltaTime;
                    if (itsLocalEulerZ >= 30f)
                    {
                        itsLocalEulerZ = 30f;
                        var localEulerAngles = itsShaftTransform.localEulerAngles;
                        localEulerAngles.z = itsLocalEulerZ;
                        itsShaftTransform.localEulerAngles = localEulerAngles;
                        itsPhase = 4;
                        // In this class slot 0 is only written with the rest values 0 or 4.
                        itsFieldStatusManager.SetData(0, itsPhase);
                    }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.z = itsLocalEulerZ;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
                case 5:
                    // Mirrors phase 1 in the negative direction, from 30 down to -20, before GoUp
                    // is called.
                    itsLocalEulerZ -= 180.0f * Time.deltaTime;
                    if (-20f >= itsLocalEulerZ)
                    {
                        itsLocalEulerZ = -20f;
                        var localEulerAngles = itsShaftTransform.localEulerAngles;
                        localEulerAngles.z = itsLocalEulerZ;
                        itsShaftTransform.localEulerAngles = localEulerAngles;
                        itsBridge3Controller.GoUp();
                        itsPhase = 6;
                    }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.z = itsLocalEulerZ;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
                case 6:
                    // Holds until the bridge finishes its whole rise sequence and reports phase 0.
                    if (itsBridge3Controller.RefPhase() == 0) itsPhase = 7;
                    break;
                case 7:
                    itsLocalEulerZ -= 60.0f * Time.deltaTime;
                    if (-30f >= itsLocalEulerZ)
                    {
                        itsLocalEulerZ = -30f;
                        var localEulerAngles = itsShaftTransform.localEulerAngles;
                        localEulerAngles.z = itsLocalEulerZ;
                        itsShaftTransform.localEulerAngles = localEulerAngles;
                        itsPhase = 0;
                        itsFieldStatusManager.SetData(0, itsPhase);
                    }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.z = itsLocalEulerZ;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
        }
    }

    public virtual void OnMouseDown()
    {
        // The distance and angle test here uses the shaft itself as the reference frame: within 2
        // units and more than 135 degrees from its forward axis.
        var thePosition = itsShaftTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
        if (thePosition.magnitude < 2f && 135 < Vector3.Angle(thePosition, Vector3.forward))
        {
            // Only the two rest phases react; clicks during motion or waiting are ignored.
            switch (itsPhase)
            {
                case 0:
                    itsPhase = 1;
                    break;
                case 4:
                    itsPhase = 5;
                    break;
            }
        }
    }

    /// <summary>
    /// A saved value of 4 restores phase 4 at 30 degrees, any other saved value gives phase 0 at
    /// -30, and without a manager the state becomes phase 4 at 30. The shaft transform is assigned
    /// in Start, so Start must have run first.
    /// </summary>
    public virtual void RevertFieldStatus()
    {
        if (itsFieldStatusManager)
            if (itsFieldStatusManager.GetData(0) == 4)
            {
                itsPhase = 4;
                itsLocalEulerZ = 30f;
            }
            else
            {
                itsPhase = 0;
                itsLocalEulerZ = -30f;
            }
        else
        {
            itsPhase = 4;
            itsLocalEulerZ = 30f;
        }

        var localEulerAngles = itsShaftTransform.localEulerAngles;
        localEulerAngles.z = itsLocalEulerZ;
        itsShaftTransform.localEulerAngles = localEulerAngles;
        // The Immediate calls stop any running bridge sequence, so it cannot later override this
        // pose.
        if (itsPhase == 0) itsBridge3Controller.GoUpImmediate(); else itsBridge3Controller.GoDownImmediate();
    }
}
