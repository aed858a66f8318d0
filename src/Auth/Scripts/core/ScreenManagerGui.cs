/*
 * Passes a new GUI matrix to any ChangeGuiMatrix method on this GameObject, and no receiver is
 * required.
 */
using UnityEngine;

[System.Serializable]
public class ScreenManagerGui : MonoBehaviour{
	
	public virtual void ChangeMatrix (Matrix4x4 theGuiMatrix){
		this.gameObject.SendMessage("ChangeGuiMatrix", theGuiMatrix, SendMessageOptions.DontRequireReceiver);
	}
}
