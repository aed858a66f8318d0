/*
 * Pause menu that slows time to 0.1 and waits in phase 1 until OnGUI sets a choice. Phase 2
 * reverts the player. Phase 3, chosen with Shift held, teleports to the next occurrence. Phase 4
 * exits, and phase 8 does nothing. Time is then restored and the menu destroys itself. A static
 * instance lets only one menu run at a time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameMenuManager : MonoBehaviour{
	
	public GUIStyle itsMenuButtonStyle;
	public Texture2D itsMenuBackPicture;
	[System.NonSerialized]
	private static GameObject itsInstance;
	private int itsPhase;
	private Matrix4x4 itsGuiMatrix;
	
	public virtual IEnumerator Start (){
		int theIndex;
		// A second menu moves to phase 9, shows no buttons and is destroyed at once.
		if (GameMenuManager.itsInstance) {
			this.itsPhase = 9;
		} else {
			GameMenuManager.itsInstance = this.gameObject;
			this.itsPhase = 0;
			Time.timeScale = 0.1f;
			this.itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
			this.itsPhase = 1;
			while (this.itsPhase == 1) {
				yield return null;
			}
			// WaitForSeconds counts scaled time, so at a time scale of 0.1 this is about 0.1 real
			// seconds.
			yield return new WaitForSeconds(0.01f);
			switch (this.itsPhase) {
				case 2:
				RespawnController.RevertPlayer();
				break;
				case 3:
				theIndex = RespawnController.GetNextOccurrence();
				// Only a positive index teleports, and any other value falls back to reverting.
				if (0 < theIndex) {
					RespawnController.TeleportPlayer(theIndex);
				} else {
					RespawnController.RevertPlayer();
				}
				break;
				case 4:
				RespawnController.ExitPlayer();
				break;
				default:
				break;
			}
			Time.timeScale = 1f;
			this.itsPhase = 9;
			// The instance stays set during this wait, so a menu opened meanwhile destroys itself.
			yield return new WaitForSeconds(0.1f);
			GameMenuManager.itsInstance = null;
		}
		Object.Destroy(this.gameObject);
	}
	
	public virtual void OnGUI (){
		useGUILayout = false;
		GUI.matrix = this.itsGuiMatrix;
		GUI.DrawTexture(new Rect(0f, 0f, 960f, 600f), this.itsMenuBackPicture);
		if (this.itsPhase == 1) {
			if (GUI.Button(new Rect(352f, 100f, 256f, 64f), "プレイヤー選択へ戻る", this.itsMenuButtonStyle)) {
				this.itsPhase = 4;
			}
			if (GUI.Button(new Rect(352f, 180f, 256f, 64f), "直前の記録盤へ戻る", this.itsMenuButtonStyle)) {
				if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))) {
					this.itsPhase = 3;
				} else {
					this.itsPhase = 2;
				}
			}
			if (GUI.Button(new Rect(352f, 260f, 256f, 64f), "何もしない", this.itsMenuButtonStyle)) {
				this.itsPhase = 8;
			}
		}
	}
	
	public virtual void ChangeGuiMatrix (Matrix4x4 theGuiMatrix){
		this.itsGuiMatrix = theGuiMatrix;
	}
}
