/*
 * Stores each player slot's data in PlayerPrefs under keys "UserPrefs_<slot>_<key>", with slot 0
 * holding only the current slot number. The static prefix set by Awake or SetCurrentEntry decides
 * which slot every static Get, Set and Delete call touches. The setters do not save, so callers
 * use SaveEntries to write to disk.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[Serializable]
public class UserPrefsManager : MonoBehaviour {
	private static int itsCurrentEntry;
	private static string itsCurrentPrefix = "UserPrefs_undefined_";

	public virtual void Awake() {
		// The default 10 is out of range, so a missing or bad stored value becomes slot 1 and is
		// written back.
		itsCurrentEntry = PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry", 10);
		if (itsCurrentEntry < 1 || 9 < itsCurrentEntry) {
			itsCurrentEntry = 1;
			PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
		}
		itsCurrentPrefix = "UserPrefs_" + itsCurrentEntry.ToString("D") + "_";
		return;
	}

	public virtual void SetCurrentEntry(int theEntry) {
		// Out-of-range or unchanged slots are ignored; a real change is saved at once.
		if (0 < theEntry && theEntry < 10 && theEntry != itsCurrentEntry) {
			itsCurrentEntry = theEntry;
			itsCurrentPrefix = "UserPrefs_" + itsCurrentEntry.ToString("D") + "_";
			PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
			PlayerPrefs.Save();
		}
		return;
	}

	public virtual int GetCurrentEntry() {
		return itsCurrentEntry;
	}

	/// <summary>
	/// Reads any slot without changing the current one, returning "" if absent.
	/// </summary>
	public virtual string GetStringIndexed(int theIndex, string theKey) {
		return PlayerPrefs.GetString("UserPrefs_" + theIndex.ToString("D") + "_" + theKey, "");
	}

	public static void SaveEntries() {
		PlayerPrefs.Save();
		return;
	}

	public static bool HasEntry(string theKey) {
		return PlayerPrefs.HasKey(itsCurrentPrefix + theKey);
	}

	public static void DeleteEntry(string theKey) {
		PlayerPrefs.DeleteKey(itsCurrentPrefix + theKey);
		return;
	}

	public static int GetIntEntry(string theKey, int theDefaultValue) {
		return PlayerPrefs.GetInt(itsCurrentPrefix + theKey, theDefaultValue);
	}

	public static float GetFloatEntry(string theKey, float theDefaultValue) {
		return PlayerPrefs.GetFloat(itsCurrentPrefix + theKey, theDefaultValue);
	}

	public static string GetStringEntry(string theKey, string theDefaultValue) {
		return PlayerPrefs.GetString(itsCurrentPrefix + theKey, theDefaultValue);
	}

	public static void SetIntEntry(string theKey, int theValue) {
		PlayerPrefs.SetInt(itsCurrentPrefix + theKey, theValue);
		return;
	}

	public static void SetFloatEntry(string theKey, float theValue) {
		PlayerPrefs.SetFloat(itsCurrentPrefix + theKey, theValue);
		return;
	}

	public static void SetStringEntry(string theKey, string theValue) {
		PlayerPrefs.SetString(itsCurrentPrefix + theKey, theValue);
		return;
	}

	public static int[] GetIntTable(string theKey) {
		string theString;
		string[] theItems;
		int[] theTable;
		
		theString = GetStringEntry(theKey, "");
		
		if (0 < theString.Length) {
			// Split() with no arguments splits on whitespace, so "3 -1 7" becomes {3, -1, 7}; a
			// missing value returns null and a non-numeric item makes Convert.ToInt32 throw.
			theItems = theString.Split();
			theTable = new int[theItems.Length];
			
			for (var i = 0; i < theItems.Length; i++) {
				theTable[i] = Convert.ToInt32(theItems[i]);
			}
		} else theTable = null;
		return theTable;
	}

	public static void SetIntTable(string theKey, int[] theTable) {
		string theString;
		string[] theItems;
		int i;
		theString = "";
		
		if (theTable != null && 0 < theTable.Length) {
			theItems = new string[theTable.Length];
			
			for (i = 0; i < theTable.Length; i++) {
				theItems[i] = theTable[i].ToString("D");
			}
			// A null or empty table is stored as "", which GetIntTable reads back as null.
			theString = String.Join(" ", theItems);
		}
		SetStringEntry(theKey, theString);
	}
}
