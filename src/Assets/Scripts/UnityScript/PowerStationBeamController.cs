/*
 * Draws a line-renderer beam from just above this object through the fixed beam points to a
 * terminal, and forwards terminal status to the host object. Awake registers this controller with
 * the terminal's probe and builds the whole path once. While the beam is active, Update moves only
 * the last vertex, following the terminal. BeamOn and BeamOff act only on a real change, so the
 * probe sees one start for each stop.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerStationBeamController : MonoBehaviour
{
	public GameObject itsHostObject;

	public Transform itsTerminal;

	public Transform[] itsBeamPoints;

	private PowerStationTerminalProbe itsTerminalProbe;

	private LineRenderer itsRenderer;

	private bool isActive;

	public virtual void Awake()
	{
		Transform theTransform = transform;
		Vector3[] positions;
		int i;
		itsTerminalProbe = itsTerminal.GetComponent<PowerStationTerminalProbe>();
		itsTerminalProbe.SetOwner(this);
		// One slot for the start, one per beam point and one for the terminal: with 3 beam points
		// there are 5 positions and the terminal sits at index 4.
		positions = new Vector3[itsBeamPoints.Length + 2];
		positions[0] = theTransform.position + Vector3.up * 0.05f;
		for (i = 0; i < itsBeamPoints.Length; i++)
		{
			positions[i + 1] = itsBeamPoints[i].position;
		}
		positions[positions.Length - 1] = itsTerminal.position;
		itsRenderer = theTransform.Find("PowerStationBeam").GetComponent<LineRenderer>();
		itsRenderer.positionCount = positions.Length;
		itsRenderer.SetPositions(positions);
		isActive = false;
	}

	public virtual void Update()
	{
		if (isActive)
		{
			// Index itsBeamPoints.Length + 1 is the last vertex, the terminal's.
			itsRenderer.SetPosition(itsBeamPoints.Length + 1, itsTerminal.position);
		}
	}

	public virtual void SetTerminalStatus(bool theStatus)
	{
		// SendMessage calls SetTerminalStatus on every component of the host object.
		itsHostObject.SendMessage("SetTerminalStatus", theStatus);
	}

	public virtual void BeamOn()
	{
		if (!isActive)
		{
			isActive = true;
			itsRenderer.SetPosition(itsBeamPoints.Length + 1, itsTerminal.position);
			itsRenderer.enabled = true;
			itsTerminalProbe.BeamStart();
		}
	}

	public virtual void BeamOff()
	{
		if (isActive)
		{
			isActive = false;
			itsRenderer.enabled = false;
			itsTerminalProbe.BeamStop();
		}
	}
}
