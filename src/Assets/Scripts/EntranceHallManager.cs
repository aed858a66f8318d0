/*
 * Runs the opening player-select screen: Start loads the names of slots 1 to 9 through
 * UserPrefsManager, then waits while OnGUI, driven by itsPhase, lets the user pick, rename, delete
 * or read help. The two share only itsPhase: OnGUI moves it among 1 to 5 and finally to 6 (play)
 * or 8 (quit). Start checks it every 0.1 s and, once it reaches 6 or more, loads MechIsland or
 * quits. Renames and deletions use UserPrefsManager's static methods, so they act on whichever
 * slot SetCurrentEntry last selected.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

[Serializable]
public class EntranceHallManager : MonoBehaviour {
	/// <summary>
	/// Static, so after the first Start in this run it stays false and coming back to this scene
	/// does not replay the opening sound.
	/// </summary>
	private static bool itsOpeningFlag = true;
	public TextAsset[] itsHelpTexts;
	public AudioClip itsOpeningSoundClip;
	public float itsOpeningSoundVolume;
	public GUIStyle itsPlayerButtonStyle;
	public Texture2D itsBlankPlayerPicture;
	public GUIStyle itsDimStyle;
	public GUIStyle itsEditingStyle;
	public GUIStyle itsMessageStyle;
	public GUIStyle itsInformStyle;
	public GUIStyle itsVersionStyle;
	public GUIStyle itsHelpStyle;
	public GUIStyle itsPageStyleL;
	public GUIStyle itsPageStyleR;
	public GUIStyle itsButtonStyle;
	public Texture2D itsBlankButtonPicture;
	public Texture2D itsEditFieldPicture;
	public TextAsset itsVersionTextData;
	private UserPrefsManager itsUserPrefsManager;
	private int itsCurrentEntry;
	/// <summary>
	/// Screen state: 0 loading, 1 choose player, 2 rename, 3 confirm delete, 4 pause before
	/// deleting, 5 help, 6 play chosen, 7 loading game, 8 quit chosen, 9 quitting, 10 quit message
	/// in the editor; OnGUI draws nothing of its own for 0 and 6 to 9.
	/// </summary>
	private int itsPhase;
	private int itsHelpPage;
	private string itsHelpString;
	private string itsPageStringL;
	private string itsPageStringR;
	private string[] itsEntryName;
	/// <summary>
	/// Name before a rename started; compared to spot an unchanged name and put back if the
	/// deletion is cancelled.
	/// </summary>
	private string itsOldName;
	private float itsWaitTime;
	private string itsVersionText;
	private Matrix4x4 itsGuiMatrix;

	public virtual void Awake() {
		itsUserPrefsManager = GetComponent<UserPrefsManager>();
		itsCurrentEntry = 0;
		itsPhase = 0;
		itsHelpPage = 0;
		itsPageStringL = "page :";
		return;
	}

	public virtual IEnumerator Start() {
		itsVersionText = itsVersionTextData.text;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		AudioListener.volume = 0.8f;
		if (itsOpeningFlag) {
			itsOpeningFlag = false;
			StartCoroutine(PlayOpeningSound());
		}
		yield return new WaitForSeconds(0.1f);
		// Ten elements so slot numbers 1 to 9 index directly; element 0 stays null and is never
		// drawn.
		itsEntryName = new String[10];
		
		for (int i = 1; i < 10; i++) {
			itsEntryName[i] = itsUserPrefsManager.GetStringIndexed(i, "EntryName");
		}
		
		itsCurrentEntry = itsUserPrefsManager.GetCurrentEntry();
		
		Input.ResetInputAxes();
		itsPhase = 1;
		
		while (itsPhase < 6) yield return new WaitForSeconds(0.1f);
		
		// Only phase 6 leads to the game; any other value reaching here, in practice 8 from the
		// quit button, ends the program.
		if (itsPhase == 6) {
			itsPhase = 7;
			
			// An empty slot name, e.g. a slot never named or just deleted, is stored as "nameless"
			// before play so EntryName is non-empty under the current prefix.
			if (itsEntryName[itsCurrentEntry].Length < 1) {
				itsEntryName[itsCurrentEntry] = "nameless";
				if (UserPrefsManager.GetStringEntry("EntryName", "") != "nameless") UserPrefsManager.SetStringEntry("EntryName", "nameless");
			}
			yield return new WaitForSeconds(0.1f);
			SceneManager.LoadScene("MechIsland");
		} else {
			yield return new WaitForSeconds(0.2f);
			// Application.Quit has no effect in the editor, so there the phase 10 message is shown
			// instead.
			if (Application.isEditor) {
				itsPhase = 10;
			} else {
				itsPhase = 9;
				yield return new WaitForSeconds(0.1f);
				Application.Quit();
			}
		}
	}

	private IEnumerator PlayOpeningSound() {
		yield return new WaitForSeconds(0.1f);
		GetComponent<AudioSource>().PlayOneShot(itsOpeningSoundClip, itsOpeningSoundVolume);
	}

	/// <summary>
	/// Removes a fixed set of keys under the current slot's prefix and saves; keys not listed stay
	/// in PlayerPrefs. The slot to erase must already be current, as OnGUI ensures when a player is
	/// clicked.
	/// </summary>
	public virtual void DeleteCurrentEntry() {
		UserPrefsManager.DeleteEntry("EntryName");
		UserPrefsManager.DeleteEntry("A100001");
		UserPrefsManager.DeleteEntry("B000000");
		UserPrefsManager.DeleteEntry("B000001");
		UserPrefsManager.DeleteEntry("B000002");
		UserPrefsManager.DeleteEntry("B000003");
		UserPrefsManager.DeleteEntry("B000004");
		UserPrefsManager.DeleteEntry("B000005");
		UserPrefsManager.DeleteEntry("B000006");
		UserPrefsManager.DeleteEntry("B000007");
		UserPrefsManager.DeleteEntry("B000008");
		UserPrefsManager.DeleteEntry("B000009");
		UserPrefsManager.DeleteEntry("B000010");
		UserPrefsManager.DeleteEntry("B000011");
		UserPrefsManager.DeleteEntry("B001017");
		UserPrefsManager.DeleteEntry("B001023");
		UserPrefsManager.DeleteEntry("B001038");
		UserPrefsManager.DeleteEntry("B001044");
		UserPrefsManager.DeleteEntry("B001059");
		UserPrefsManager.DeleteEntry("B001065");
		UserPrefsManager.DeleteEntry("B001071");
		UserPrefsManager.DeleteEntry("B001086");
		UserPrefsManager.DeleteEntry("B002019");
		UserPrefsManager.DeleteEntry("B002025");
		UserPrefsManager.DeleteEntry("B002031");
		UserPrefsManager.DeleteEntry("B002046");
		UserPrefsManager.DeleteEntry("B003015");
		UserPrefsManager.SaveEntries();
		return;
	}

	public virtual void OnGUI() {
		int r = 0, theChosenEntry = 0;
		GUI.matrix = itsGuiMatrix;
		GUI.Label(new Rect(650, 140, 160, 20), itsVersionText, itsVersionStyle);
		if (itsPhase == 1) {
			theChosenEntry = 0;
			// Row r sits at y = r*35+160, so slot 1 is at 195 and slot 9 at 475; a click records
			// that slot number.
			for (r = 9; 0 < r; r--) {
				if (GUI.Button(new Rect(224, r * 35 + 160, 512, 32), itsEntryName[r], itsPlayerButtonStyle)) theChosenEntry = r;
			}
			if (0 < theChosenEntry) {
				// Switching slot here also changes the prefix used by the later rename and delete.
				if (theChosenEntry != itsCurrentEntry) {
					itsCurrentEntry = theChosenEntry;
					itsUserPrefsManager.SetCurrentEntry(itsCurrentEntry);
				}
				// Shift plus click opens rename; a plain click sets phase 6 and Start takes over.
				if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
					itsOldName = itsEntryName[itsCurrentEntry];
					itsPhase = 2;
				} else {
					itsPhase = 6;
				}
			}
			if (GUI.Button(new Rect(844, 550, 96, 32), "説明", itsButtonStyle)) {
				itsPhase = 5;
				GetHelpString();
			}
			if (GUI.Button(new Rect(20, 550, 96, 32), "終了", itsButtonStyle)) itsPhase = 8;
			GUI.Label(new Rect(230, 520, 500, 20), "プレイヤーを選んでください。", itsMessageStyle);
			GUI.Label(new Rect(230, 543, 500, 20), "“shift”+クリックで名前変更します。", itsMessageStyle);
		} else if (itsPhase == 2) {
			for (r = 1; r < 10; r++) {
				if (r == itsCurrentEntry) {
					GUI.DrawTexture(new Rect(224, r * 35 + 160, 512, 32), itsEditFieldPicture);
					itsEntryName[r] = GUI.TextField(new Rect(240, r * 35 + 160, 480, 30), itsEntryName[r], 20, itsEditingStyle);
				} else {
					GUI.DrawTexture(new Rect(224, r * 35 + 160, 512, 32), itsBlankPlayerPicture);
					GUI.Label(new Rect(240, r * 35 + 160, 480, 30), itsEntryName[r], itsDimStyle);
				}
			}
			if (GUI.Button(new Rect(740, itsCurrentEntry * 35 + 160, 96, 32), "変更終了", itsButtonStyle)) {
				// An unchanged name saves nothing; an empty name asks to delete the slot; anything
				// else is saved as the current slot's EntryName.
				if (itsEntryName[itsCurrentEntry] == itsOldName) {
					itsPhase = 1;
				} else if (itsEntryName[itsCurrentEntry].Length < 1) {
					itsPhase = 3;
				} else {
					UserPrefsManager.SetStringEntry("EntryName", itsEntryName[itsCurrentEntry]);
					UserPrefsManager.SaveEntries();
					itsPhase = 1;
				}
			}
			GUI.Label(new Rect(230, 520, 500, 20), "名前を入力して下さい。（20文字まで）", itsMessageStyle);
			GUI.Label(new Rect(230, 543, 500, 20), "空白にするとプレイヤーを完全消去します。", itsMessageStyle);
		} else if (itsPhase == 3) {
			for (r = 1; r < 10; r++) {
				if (r == itsCurrentEntry) GUI.DrawTexture(new Rect(224, r * 35 + 160, 512, 32), itsEditFieldPicture); else {
					GUI.DrawTexture(new Rect(224, r * 35 + 160, 512, 32), itsBlankPlayerPicture);
					GUI.Label(new Rect(240, r * 35 + 160, 480, 30), itsEntryName[r], itsDimStyle);
				}
			}
			GUI.Label(new Rect(230, 520, 500, 20), "プレイヤーの全データを消去します。", itsMessageStyle);
			GUI.Label(new Rect(230, 543, 500, 20), "消えたデータを取り戻す事はできません。", itsMessageStyle);
			GUI.Label(new Rect(230, 566, 500, 20), "本当に消去しますか？", itsMessageStyle);
			if (GUI.Button(new Rect(740, itsCurrentEntry * 35 + 160, 96, 32), "保存", itsButtonStyle)) {
				itsEntryName[itsCurrentEntry] = itsOldName;
				itsPhase = 1;
			}
			if (GUI.Button(new Rect(840, itsCurrentEntry * 35 + 160, 96, 32), "消去", itsButtonStyle)) {
				itsPhase = 4;
				// Deletion runs after half a second in phase 4, while the chosen row is drawn
				// blank.
				itsWaitTime = Time.time + 0.5f;
			}
		} else if (itsPhase == 4) {
			for (r = 1; r < 10; r++) {
				GUI.DrawTexture(new Rect(224, r * 35 + 160, 512, 32), itsBlankPlayerPicture);
				if (r != itsCurrentEntry) GUI.Label(new Rect(240, r * 35 + 160, 480, 30), itsEntryName[r], itsDimStyle);
			}
			if (itsWaitTime < Time.time) {
				DeleteCurrentEntry();
				itsPhase = 1;
			}
		} else if (itsPhase == 5) {
			GUI.Label(new Rect(55, 180, 850, 365), itsHelpString, itsHelpStyle);
			GUI.Label(new Rect(155, 550, 60, 32), itsPageStringL, itsPageStyleL);
			GUI.Label(new Rect(155, 550, 60, 32), itsPageStringR, itsPageStyleR);
			// Navigation buttons appear only where a page exists in that direction, with a blank
			// texture in their place otherwise, so itsHelpPage stays within itsHelpTexts.
			if (0 < itsHelpPage) {
				if (GUI.Button(new Rect(252, 550, 96, 32), "先頭", itsButtonStyle)) {
					itsHelpPage = 0;
					GetHelpString();
				}
				if (GUI.Button(new Rect(372, 550, 96, 32), "前", itsButtonStyle)) {
					itsHelpPage--;
					GetHelpString();
				}
			} else {
				GUI.DrawTexture(new Rect(252, 550, 96, 32), itsBlankButtonPicture);
				GUI.DrawTexture(new Rect(372, 550, 96, 32), itsBlankButtonPicture);
			}
			if (itsHelpPage < itsHelpTexts.Length - 1) {
				if (GUI.Button(new Rect(492, 550, 96, 32), "次", itsButtonStyle)) {
					itsHelpPage++;
					GetHelpString();
				}
				if (GUI.Button(new Rect(612, 550, 96, 32), "最後", itsButtonStyle)) {
					itsHelpPage = itsHelpTexts.Length - 1;
					GetHelpString();
				}
			} else {
				GUI.DrawTexture(new Rect(492, 550, 96, 32), itsBlankButtonPicture);
				GUI.DrawTexture(new Rect(612, 550, 96, 32), itsBlankButtonPicture);
			}
			if (GUI.Button(new Rect(732, 550, 96, 32), "戻る", itsButtonStyle)) itsPhase = 1;
		} else if (itsPhase == 10) GUI.Label(new Rect(0, 150, 960, 400), "終了しました。ウインドウを閉じて下さい。", itsInformStyle);
		return;
	}

	/// <summary>
	/// Loads the 0-based page itsHelpPage and builds a 1-based counter, e.g. index 2 of 5 texts
	/// gives "3 / 5"; itsHelpTexts must not be empty.
	/// </summary>
	private void GetHelpString() {
		itsHelpString = itsHelpTexts[itsHelpPage].text;
		itsPageStringR = (itsHelpPage + 1).ToString("D") + " / " + itsHelpTexts.Length.ToString("D");
		return;
	}

	/// <summary>
	/// OnGUI applies the new matrix on its next call.
	/// </summary>
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix) {
		itsGuiMatrix = theGuiMatrix;
		return;
	}
}
