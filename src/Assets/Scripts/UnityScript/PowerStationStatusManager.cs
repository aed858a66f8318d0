/*
 * Saves and restores a power station's two switch states through the FieldStatusManager: slot 0
 * holds the host switch and slot 1 the terminal switch, each stored as 0 or 1. RevertFieldStatus
 * reads both slots and pushes them to the switches, the station, the terminal controller and the
 * terminal motor. RecordFieldStatus reads the switches and writes only the slots that changed. The
 * cached fields hold the last value stored or restored, and that value decides what counts as a
 * change.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerStationStatusManager : MonoBehaviour
{
	public PowerStationSwController[] itsSwitch;

	public ChandelierController itsTerminalController;

	private PowerStationController itsHostController;

	private ChandelierMotor itsTerminalMotor;

	private FieldStatusManager itsFieldStatusManager;

	private bool itsHostStatus;

	private bool itsTerminalStatus;

	public virtual void Awake()
	{
		itsHostController = GetComponent<PowerStationController>();
		itsFieldStatusManager = GetComponent<FieldStatusManager>();
		itsHostStatus = false;
		itsTerminalStatus = false;
	}

	public virtual void Start()
	{
		itsTerminalMotor = itsTerminalController.GetComponent<ChandelierMotor>();
	}

	public virtual void RevertFieldStatus()
	{
		itsHostStatus = itsFieldStatusManager.GetData(0) != 0;
		itsTerminalStatus = itsFieldStatusManager.GetData(1) != 0;
		itsSwitch[0].SetStatus(itsHostStatus);
		itsSwitch[1].SetStatus(itsTerminalStatus);
		itsHostController.SetStatus(itsHostStatus, itsTerminalStatus);
		itsTerminalController.SetStatus(itsTerminalStatus);
		// The motor runs only when both host and terminal are on.
		itsTerminalMotor.SetStatus(itsHostStatus && itsTerminalStatus);
	}

	public virtual void RecordFieldStatus()
	{
		bool hostStatus;
		bool terminalStatus;
		hostStatus = itsSwitch[0].GetStatus();
		terminalStatus = itsSwitch[1].GetStatus();
		// Both cached values start false, so a recording made before any revert writes only the
		// switches that read true.
		if (hostStatus != itsHostStatus)
		{
			itsHostStatus = hostStatus;
			itsFieldStatusManager.SetData(0, (!itsHostStatus) ? 0 : 1);
		}
		if (terminalStatus != itsTerminalStatus)
		{
			itsTerminalStatus = terminalStatus;
			itsFieldStatusManager.SetData(1, (!itsTerminalStatus) ? 0 : 1);
		}
	}
}
