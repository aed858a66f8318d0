/*
 * Raises the child ChandelierAccessConsole from its starting world height to y 0 when the viewer
 * comes within 5 units, and lowers it again once the viewer is 7 or more units away. One endless
 * coroutine does all the work. It checks every 10 s while the viewer is over 25 units off, then
 * polls once a second, and goes back to the slow checks beyond 30 units. Heights are world-space
 * y, and the raise loop climbs only while the height is at or below 0.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ChandelierAccessController : MonoBehaviour
{
    private Transform itsTransform;
    private Transform itsConsoleTransform;
    private float itsConsoleBasePosY;
    private float itsConsolePosY;
    private int itsPhase;

    public virtual void Awake()
    {
        itsTransform = this.transform;
        itsPhase = 0;
    }

    /// <summary>
    /// The base height is captured once here, before MainSequence ever moves the console; the
    /// single yield delays the sequence by one frame.
    /// </summary>
    public virtual IEnumerator Start()
    {
        itsConsoleTransform = itsTransform.Find("ChandelierAccessConsole");
        itsConsoleBasePosY = itsConsoleTransform.position.y;
        itsConsolePosY = itsConsoleBasePosY;
        yield return null;
        StartCoroutine(MainSequence());
    }

    public virtual IEnumerator MainSequence()
    {
        float thePlayerDistance = 0;
        for (; ; )
        {
            // This is the coarse idle check, so a viewer who approaches quickly may wait up to 10
            // s before polling begins.
            while (25f < (CameraViewController.itsViewPoint - itsTransform.position).magnitude)
                yield return new WaitForSeconds(10f);
            for (; ; )
            {
                thePlayerDistance = (CameraViewController.itsViewPoint - itsTransform.position).magnitude;
                if (thePlayerDistance < 5f)
                {
                    for (; ;)
                    {
                        // Rises 0.5 units per second, one step per frame; from a base of -1 it
                        // reaches 0 in 2 s.
                        itsConsolePosY += 0.5f * Time.deltaTime;
                        if (0 >= itsConsolePosY)
                        {
                            var position = itsConsoleTransform.position;
                            position.y = itsConsolePosY;
                            itsConsoleTransform.position = position;
                            yield return null;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Snaps to exactly 0 because the last step overshot above it.
                    itsConsolePosY = 0f;
                    var raisedPosition = itsConsoleTransform.position;
                    raisedPosition.y = itsConsolePosY;
                    itsConsoleTransform.position = raisedPosition;
                    // Because the console rises under 5 units but waits until 7 to lower, it does
                    // not bounce up and down while the viewer stands near either edge.
                    while ((CameraViewController.itsViewPoint - itsTransform.position).magnitude < 7f)
                        yield return new WaitForSeconds(0.1f);
                    for (; ; )
                    {
                        // Descends at the same 0.5 units per second until it passes below the base
                        // height, then snaps to the base.
                        itsConsolePosY -= 0.5f * Time.deltaTime;
                        if (itsConsolePosY >= itsConsoleBasePosY)
                        {
                            var position = itsConsoleTransform.position;
                            position.y = itsConsolePosY;
                            itsConsoleTransform.position = position;
                            yield return null;
                        }
                        else
                        {
                            break;
                        }
                    }
                    itsConsolePosY = itsConsoleBasePosY;
                    var loweredPosition = itsConsoleTransform.position;
                    loweredPosition.y = itsConsolePosY;
                    itsConsoleTransform.position = loweredPosition;
                }
                else if (30f < thePlayerDistance)
                {
                    // Beyond 30 units the inner loop ends and control returns to the 10-second
                    // idle checks; between 5 and 30 it keeps polling every second.
                    break;
                }
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
