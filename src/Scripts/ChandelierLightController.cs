/*
 * Pulses the red emission of this object's material between 0.15 and 0.35 over a 2-second cycle,
 * but only while the object sits above world y -1. A coroutine rechecks that height every 10 s
 * while lit and every 1 s while dark. FieldDeadend restarts that check from scratch.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ChandelierLightController : MonoBehaviour
{
    private Transform itsTransform;
    private Material itsMaterial;
    private float itsLightPhase;
    private Color itsColor;
    private bool isActive;

    public virtual void Awake()
    {
        itsTransform = this.transform;
        itsMaterial = GetComponent<Renderer>().material;
        itsLightPhase = 0f;
        itsColor = new Color(0.25f, 0f, 0f);
        isActive = false;
    }

    public virtual void Start()
    {
        StartCoroutine(LightBlinkSequence());
    }

    public virtual void Update()
    {
        if (isActive)
        {
            // Repeat wraps the phase into 0..2, so sin(phase * pi) runs one full cycle. At phase
            // 0.5, red is 0.25 + 0.1 = 0.35; at 1.5 it is 0.15.
            itsLightPhase = Mathf.Repeat(itsLightPhase + Time.deltaTime, 2f);
            itsColor.r = 0.25f + Mathf.Sin(itsLightPhase * Mathf.PI) * 0.1f;
            itsMaterial.SetColor("_Emission", itsColor);
        }
    }

    private IEnumerator LightBlinkSequence()
    {
        yield return new WaitForSeconds(0.5f);
        for (; ; )
        {
            isActive = -1 < itsTransform.position.y;
            // The shorter wait while inactive lets the light start pulsing within about a second
            // of rising above -1.
            yield return new WaitForSeconds(isActive ? 10.0f : 1.0f);
        }
    }

    public virtual void FieldDeadend()
    {
        // Restarting brings back the initial 0.5 s delay before the height is checked again.
        StopAllCoroutines();
        StartCoroutine(LightBlinkSequence());
    }
}
