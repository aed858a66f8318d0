/*
 * Keeps an int table saved under the key "B" plus a six-digit entry key. Slot 0 holds the access
 * key and slots 1 onward hold values whose defaults come from itsInitialTable. RevertStatus loads
 * or resets the table and then sends RevertFieldStatus. RecordStatus sends RecordFieldStatus and
 * saves the table only if SetData has changed it. RevertStatus must run before GetData or SetData,
 * because the table is null until then.
 */
using UnityEngine;

[System.Serializable]
public class FieldStatusManager : MonoBehaviour{
	
	public int itsEntryKey;
	public int itsAccessKey;
	public int[] itsInitialTable;
	private string itsKeyString;
	private int[] itsStatusTable;
	private int itsInitialLength;
	private bool itsDirtyFlag;
	
	
	public virtual void Awake (){
		// Example: an entry key of 42 gives "B000042".
		this.itsKeyString = "B" + this.itsEntryKey.ToString("D6");
		this.itsStatusTable = null;
		// The extra slot holds the access key.
		this.itsInitialLength = this.itsInitialTable.Length + 1;
		this.itsDirtyFlag = false;
	}
	
	public virtual void RevertStatus (bool theInitializeFlag){
		if (Application.isEditor) print((!theInitializeFlag ? "revert Status " : "initialize status ") + this.name + " (B" + this.itsEntryKey.ToString("D6") + ")");
		if (theInitializeFlag) {
			this.itsStatusTable = this.MakeInitialTable(1);
		} else {
			this.itsStatusTable = UserPrefsManager.GetIntTable(this.itsKeyString);
			if (this.itsStatusTable != null) {
				int tableLength = this.itsStatusTable.Length;
				// A stored access key that does not match discards every stored value.
				if (this.itsStatusTable[0] != this.itsAccessKey) {
					if (Application.isEditor) print("Ivariod AccessKey " + this.itsStatusTable[0] + "/" + this.itsAccessKey + " at " + this.itsEntryKey);
					this.itsStatusTable = this.MakeInitialTable(1);
				} else if (tableLength != this.itsInitialLength) {
					this.itsStatusTable = this.MakeInitialTable(tableLength);
				}
			} else {
				this.itsStatusTable = this.MakeInitialTable(1);
			}
		}
		this.itsDirtyFlag = false;
		this.gameObject.SendMessage("RevertFieldStatus");
	}
	
	private int[] MakeInitialTable (int theOldLength){
		int[] tempStatusTable = null;
		int i;
		tempStatusTable = new int[this.itsInitialLength];
		tempStatusTable[0] = this.itsAccessKey;
		if (1 < this.itsInitialLength) {
			for (i = 1; i < this.itsInitialLength; i++) {
				// Example: with a stored length of 3 and an initial length of 5, slots 1 and 2 are
				// kept, and slots 3 and 4 take itsInitialTable[2] and [3].
				tempStatusTable[i] = theOldLength <= i ? this.itsInitialTable[i - 1] : this.itsStatusTable[i];
			}
		}
		return tempStatusTable;
	}
	
	public virtual void RecordStatus (){
		if (Application.isEditor) print("Record Status " + this.name);
		this.gameObject.SendMessage("RecordFieldStatus", SendMessageOptions.DontRequireReceiver);
		if (this.itsStatusTable != null && this.itsDirtyFlag) {
			if (Application.isEditor) print("Record!");
			UserPrefsManager.SetIntTable(this.itsKeyString, this.itsStatusTable);
		}
	}
	
	public virtual int GetData (int theIndex){
		int tempData;
		// Index 0 maps to slot 1, and any out-of-range index returns 0.
		if (0 <= theIndex && theIndex < this.itsInitialLength - 1) {
			tempData = this.itsStatusTable[theIndex + 1];
		} else {
			tempData = 0;
		}
		return tempData;
	}
	
	public virtual void SetData (int theIndex, int theValue){
		if (Application.isEditor) print("SetData " + theValue + " at " + theIndex + " (" + this.name + ")");
		// An out-of-range write is ignored and leaves the dirty flag unchanged.
		if (0 <= theIndex && theIndex < this.itsInitialLength - 1) {
			this.itsStatusTable[theIndex + 1] = theValue;
			this.itsDirtyFlag = true;
		}
	}
	
	public virtual bool RefDirty (){
		return this.itsDirtyFlag;
	}
}
