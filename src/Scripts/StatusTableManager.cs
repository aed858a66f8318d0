/*
 * Loads an integer table from UserPrefsManager under itsKeyString when the object awakes. If
 * nothing is stored, it seeds the table from itsInitialData; if the stored table is shorter, it
 * pads it with the trailing initial entries. RevertData reloads the stored table and SaveData
 * writes the in-memory one back.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StatusTableManager : MonoBehaviour
{
	public string itsKeyString;

	public int[] itsInitialData;

	private int[] itsStatusTable;

	public virtual void Awake()
	{
		print("StatusTableManager " + this.name + " " + this.itsKeyString);
		this.itsStatusTable = UserPrefsManager.GetIntTable(this.itsKeyString);
		if (this.itsStatusTable != null)
		{
			// For example, with 3 stored and 5 initial entries, entries 0 to 2 are kept, entries 3
			// and 4 come from itsInitialData, and the result is saved; a longer stored table is
			// kept unchanged.
			if (this.itsStatusTable.Length < this.itsInitialData.Length)
			{
				int[] stored = this.itsStatusTable;
				this.itsStatusTable = new int[this.itsInitialData.Length];
				for (int i = 0; i < stored.Length; i++)
				{
					this.itsStatusTable[i] = stored[i];
				}
				for (int i = stored.Length; i < this.itsInitialData.Length; i++)
				{
					this.itsStatusTable[i] = this.itsInitialData[i];
				}
				UserPrefsManager.SetIntTable(this.itsKeyString, this.itsStatusTable);
			}
		}
		else
		{
			this.itsStatusTable = new int[this.itsInitialData.Length];
			for (int i = 0; i < this.itsInitialData.Length; i++)
			{
				this.itsStatusTable[i] = this.itsInitialData[i];
			}
			UserPrefsManager.SetIntTable(this.itsKeyString, this.itsStatusTable);
		}
	}

	public virtual void RevertData()
	{
		this.itsStatusTable = UserPrefsManager.GetIntTable(this.itsKeyString);
	}

	public virtual void SaveData()
	{
		UserPrefsManager.SetIntTable(this.itsKeyString, this.itsStatusTable);
	}
}
