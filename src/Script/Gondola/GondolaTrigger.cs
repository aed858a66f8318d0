/*
 * Sends the player's entry into this volume to the gondola as a quick move to stop itsId. It does
 * so only between PlayerMoved, which arms the trigger, and FieldDeadend, which disarms it.
 */
using System;
using UnityEngine;

[Serializable]
public class GondolaTrigger : MonoBehaviour
{
    public GondolaController itsGondola;
    public int itsId;
    private bool isActive;

    // Use this for initialization
    public virtual void Awake()
    {
        isActive = false;
    }

    public virtual void OnTriggerEnter(Collider theTarget)
    {
        if (isActive && theTarget.tag == "Player")
            itsGondola.TriggerAction(itsId);
    }

    public virtual void PlayerMoved()
    {
        isActive = true;
    }

    public virtual void FieldDeadend()
    {
        isActive = false;
    }
}
