using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[Serializable]
public class UserPrefsManager : MonoBehaviour {
	private static int itsCurrentEntry;
	private static string itsCurrentPrefix = "UserPrefs_undefined_";

	public virtual void Awake() {
		itsCurrentEntry = PlayerPrefs.GetInt("UserPrefs_0_CurrentEntry", 10);
		if (itsCurrentEntry < 1 || 9 < itsCurrentEntry) {
			itsCurrentEntry = 1;
			PlayerPrefs.SetInt("UserPrefs_0_CurrentEntry", itsCurrentEntry);
		}
		itsCurrentPrefix = "UserPrefs_" + itsCurrentEntry.ToString("D") + "_";
		return;
	}

	public virtual void SetCurrentEntry(int theEntry) {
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
		var r = "";
		string[] x = null;
		int[] y = null;
		
		r = GetStringEntry(theKey, "");
		
		if (0 < r.Length) {
			x = r.Split();
			y = new int[x.Length];
			
			for (var z = 0; z < x.Length; z++) {
				y[z] = Convert.ToInt32(x[z]);
			}
		} else y = null;
		return y;
	}

	public static void SetIntTable(string theKey, int[] theTable) {
		var r = "";
		string[] x = null;
		int y = 0;
		r = "";
		
		if (theTable != null && 0 < theTable.Length) {
			x = new string[theTable.Length];
			
			for (y = 0; y < theTable.Length; y++) {
				x[y] = theTable[y].ToString("D");
			}
			r = String.Join(" ", x);
		}
		SetStringEntry(theKey, r);
	}
}
