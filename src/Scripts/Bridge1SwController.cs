/*
 * Drives a switch shaft that raises and lowers a bascule bridge through a phase machine advanced
 * each frame in Update. A click from close behind the switch head at rest starts a fast swing from
 * 30 to -20 degrees, which calls CloseBascule. The switch then waits for the bridge to report
 * phase 2 before settling at -30 and storing phase 4 in the FieldStatusManager. From phase 4 the
 * reverse run swings to 20, calls OpenBascule, waits for bridge phase 0 and settles at 30 with
 * phase 0 stored. RevertFieldStatus restores either rest pose from stored data and resyncs the
 * bridge.
 */
using System;
using UnityEngine;

[Serializable]
public class Bridge1SwController : MonoBehaviour
{
    public Bridge1Controller itsBridge1Controller;
    private Transform itsShaftTransform;
    private Transform itsHeadTransform;
    private FieldStatusManager itsFieldStatusManager;
    /// <summary>
    /// Phases: 0 rest at 30 degrees, 1 fast swing down, 2 waiting for the bridge to close, 3 slow
    /// settle, 4 rest at -30, 5 fast swing up, 6 waiting for the bridge to open, 7 slow settle.
    /// Only 0 and 4 accept clicks.
    /// </summary>
    private int itsPhase;
    /// <summary>
    /// Tilt is tracked here rather than read back from localEulerAngles, because Unity returns
    /// euler angles normalised to 0..360, so -20 would read as 340 and defeat the threshold tests
    /// below.
    /// </summary>
    private float itsLocalEulerX;
    private int[] itsStatusTable;

    public virtual void Awake()
    {
        itsFieldStatusManager = GetComponent<FieldStatusManager>();
        itsPhase = 0;
        itsLocalEulerX = 30f;
    }

    public virtual void Start()
    {
        itsShaftTransform = this.transform.parent;
        // The head is the shaft's grandparent; OnMouseDown measures the viewer's position in its
        // local frame.
        itsHeadTransform = itsShaftTransform.parent.parent;
        var localEulerAngles = itsShaftTransform.localEulerAngles;
        localEulerAngles.x = itsLocalEulerX;
        itsShaftTransform.localEulerAngles = localEulerAngles;
        // Passes true only when the phase is already 4 before the first frame, as after
        // RevertFieldStatus has run.
        itsBridge1Controller.StartBascule(itsPhase == 4);
    }

    public virtual void Update()
    {
        switch (itsPhase)
        {
            case 1:
                // At 180 degrees per second, the 50-degree swing from 30 to -20 takes about 0.28
                // s.
                itsLocalEulerX -= 180.0f * Time.deltaTime;
                // The overshoot is clamped so the shaft lands exactly on -20. The phase then moves
                // on, so CloseBascule is called once per swing.
                if (-20f >= itsLocalEulerX)
                {
                    itsLocalEulerX = -20f;
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.x = itsLocalEulerX;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                    itsBridge1Controller.CloseBascule();
                    itsPhase = 2;
                }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.x = itsLocalEulerX;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
                case 2:
                    // Holds the switch still until the bridge controller's own phase reads 2.
                    if (itsBridge1Controller.RefPhase() == 2) itsPhase = 3;
                    break;
                case 3:
                    // At 60 degrees per second, settling from -20 to -30 takes about 0.17 s.
                    itsLocalEulerX -= 60.0f * Time.deltaTime;
                    if (-30f >= itsLocalEulerX)
                    {
                        itsLocalEulerX = -30f;
                        var localEulerAngles = itsShaftTransform.localEulerAngles;
                        localEulerAngles.x = itsLocalEulerX;
                        itsShaftTransform.localEulerAngles = localEulerAngles;
                        itsPhase = 4;
                        // In this class slot 0 is only written with the rest values 0 or 4.
                        itsFieldStatusManager.SetData(0, itsPhase);
                    }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.x = itsLocalEulerX;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
                case 5:
                    // Mirrors phase 1 upward: 50 degrees from -30 to 20 before OpenBascule is
                    // called.
                    itsLocalEulerX += 180.0f * Time.deltaTime;
                    if (itsLocalEulerX >= 20f)
                    {
                        itsLocalEulerX = 20f;
                        var localEulerAngles = itsShaftTransform.localEulerAngles;
                        localEulerAngles.x = itsLocalEulerX;
                        itsShaftTransform.localEulerAngles = localEulerAngles;
                        itsBridge1Controller.OpenBascule();
                        itsPhase = 6;
                    }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.x = itsLocalEulerX;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
                case 6:
                    if (itsBridge1Controller.RefPhase() == 0) itsPhase = 7;
                    break;
                case 7:
                    itsLocalEulerX += 60.0f * Time.deltaTime;
                    if (itsLocalEulerX >= 30f)
                    {
                        itsLocalEulerX = 30f;
                        var localEulerAngles = itsShaftTransform.localEulerAngles;
                        localEulerAngles.x = itsLocalEulerX;
                        itsShaftTransform.localEulerAngles = localEulerAngles;
                        itsPhase = 0;
                        itsFieldStatusManager.SetData(0, itsPhase);
                    }
                else
                {
                    var localEulerAngles = itsShaftTransform.localEulerAngles;
                    localEulerAngles.x = itsLocalEulerX;
                    itsShaftTransform.localEulerAngles = localEulerAngles;
                }
                    break;
        }
    }

    public virtual void OnMouseDown()
    {
        // The viewer point is moved into head space, and a click counts only within 2 units and
        // more than 135 degrees from the head's forward axis. For example, local (0, 0, -1.5) is
        // 1.5 away at 180 degrees and is accepted, while (0, 0, 1) is at 0 degrees and is ignored.
        var thePosition = itsHeadTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
        if (thePosition.magnitude < 2f && 135 < Vector3.Angle(thePosition, Vector3.forward))
        {
            // Clicks in the moving and waiting phases fall through, so a swing cannot be reversed
            // midway.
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
    /// Restores a rest pose without animation. A saved value of 4 gives phase 4 at -30; any other
    /// value, or no manager, gives phase 0 at 30. The shaft transform is assigned in Start, so this
    /// method needs Start to have run.
    /// </summary>
    public virtual void RevertFieldStatus()
    {
        if (itsFieldStatusManager)
            if (itsFieldStatusManager.GetData(0) == 4)
            {
                itsPhase = 4;
                itsLocalEulerX = -30f;
            }
            else
            {
                itsPhase = 0;
                itsLocalEulerX = 30f;
            }
        else
        {
            itsPhase = 0;
            itsLocalEulerX = 30f;
        }

        var localEulerAngles = itsShaftTransform.localEulerAngles;
        localEulerAngles.x = itsLocalEulerX;
        itsShaftTransform.localEulerAngles = localEulerAngles;
        itsBridge1Controller.StartBascule(itsPhase == 4);
    }
}
