/*
 * Coordinates five girders that drop and rise in a wave. GoDown and GoUp start a coroutine only
 * from the matching rest phase (0 for up, 2 for down). The centre girder moves first and the outer
 * pairs follow 0.2 s apart, and the bridge counts as done once the last-started girder reports its
 * rest phase. The Immediate variants cancel any running sequence and snap every girder, and the
 * bridge phase, to the end state.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Bridge3Controller : MonoBehaviour
{
    public Bridge3GirderController[] itsGirderController;
    /// <summary>
    /// Phases: 0 up, 1 lowering, 2 down, 3 raising. Switch scripts poll RefPhase to wait for 0 or
    /// 2.
    /// </summary>
    private int itsGirderPhase;

    public virtual void Awake()
    {
        itsGirderPhase = 0;
    }

    public virtual void GoDown()
    {
        if (itsGirderPhase == 0)
        {
            itsGirderPhase = 1;
            StartCoroutine(GoDownSequence());
        }
    }

    /// <summary>
    /// Girders start in the order index 2, then 1 and 3, then 0 and 4, so the array needs at least
    /// five entries. Completion is judged by girder 4 alone, polled every 0.5 s, and phase 2 is set
    /// a further 0.1 s later.
    /// </summary>
    private IEnumerator GoDownSequence()
    {
        itsGirderController[2].GoDown();
        yield return new WaitForSeconds(0.2f);
        itsGirderController[1].GoDown();
        itsGirderController[3].GoDown();
        yield return new WaitForSeconds(0.2f);
        itsGirderController[0].GoDown();
        itsGirderController[4].GoDown();
        while (itsGirderController[4].RefPhase() != 2)
            yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.1f);
        itsGirderPhase = 2;
    }

    public virtual void GoDownImmediate()
    {
        // Stopping the coroutines first prevents a running sequence from later overwriting the
        // phase set here.
        StopAllCoroutines();
        itsGirderPhase = 2;
        itsGirderController[0].GoDownImmediate();
        itsGirderController[1].GoDownImmediate();
        itsGirderController[2].GoDownImmediate();
        itsGirderController[3].GoDownImmediate();
        itsGirderController[4].GoDownImmediate();
    }

    public virtual void GoUp()
    {
        if (itsGirderPhase == 2)
        {
            itsGirderPhase = 3;
            StartCoroutine(GoUpSequence());
        }
    }

    /// <summary>
    /// Runs in reverse order, outer pairs first and centre last. Completion is judged by girder 2,
    /// which starts last.
    /// </summary>
    private IEnumerator GoUpSequence()
    {
        itsGirderController[0].GoUp();
        itsGirderController[4].GoUp();
        yield return new WaitForSeconds(0.2f);
        itsGirderController[1].GoUp();
        itsGirderController[3].GoUp();
        yield return new WaitForSeconds(0.2f);
        itsGirderController[2].GoUp();
        while (itsGirderController[2].RefPhase() != 0)
            yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.1f);
        itsGirderPhase = 0;
    }

    public virtual void GoUpImmediate()
    {
        StopAllCoroutines();
        itsGirderPhase = 0;
        itsGirderController[0].GoUpImmediate();
        itsGirderController[1].GoUpImmediate();
        itsGirderController[2].GoUpImmediate();
        itsGirderController[3].GoUpImmediate();
        itsGirderController[4].GoUpImmediate();
    }

    public virtual int RefPhase()
    {
        return itsGirderPhase;
    }
}
