/*
 * Fits the camera viewport to an aspect scale by pillarboxing when the scale is above 1 and
 * letterboxing when it is below. It then nests the base rect, taken from the inspector in Awake or
 * given to ChangeRect, inside the boxed area.
 */
using UnityEngine;

[System.Serializable]
public class ScreenManagerCamera : MonoBehaviour{
	
	private Camera itsCamera;
	private Rect itsCameraRect;
	private Rect itsBaseRect;
	private float itsAspectScale;
	
	
	public virtual void Awake (){
		this.itsCamera = this.GetComponent<Camera>();
		this.itsCameraRect = this.itsCamera.rect;
		this.itsBaseRect = this.itsCameraRect;
	}
	
	public virtual void Start (){
		this.itsAspectScale = ScreenManager.GetAspectScale();
		this.ChangeAspect(this.itsAspectScale);
	}
	
	public virtual void ChangeRect (Rect theValue){
		this.itsBaseRect = theValue;
		this.ChangeAspect(this.itsAspectScale);
	}
	
	public virtual void ChangeAspect (float theScale){
		this.itsAspectScale = theScale;
		if (this.itsAspectScale == 1) {
			this.itsCameraRect = this.itsBaseRect;
		} else {
			// Example: a scale of 1.25 gives width 0.8 and x 0.1, while a scale of 0.8 gives
			// height 0.8 and y 0.1.
			if (1 < this.itsAspectScale) {
				this.itsCameraRect.y = 0f;
				this.itsCameraRect.height = 1f;
				this.itsCameraRect.width = 1 / this.itsAspectScale;
				this.itsCameraRect.x = (1 - this.itsCameraRect.width) / 2;
			} else {
				this.itsCameraRect.x = 0f;
				this.itsCameraRect.width = 1f;
				this.itsCameraRect.height = this.itsAspectScale;
				this.itsCameraRect.y = (1 - this.itsCameraRect.height) / 2;
			}
			// Example: a base rect of (0.5, 0, 0.5, 1) at scale 1.25 gives x 0.1 + 0.5 * 0.8 = 0.5
			// and width 0.4.
			if (this.itsBaseRect != new Rect(0f, 0f, 1f, 1f)) {
				this.itsCameraRect.x = this.itsCameraRect.x + this.itsBaseRect.x * this.itsCameraRect.width;
				this.itsCameraRect.y = this.itsCameraRect.y + this.itsBaseRect.y * this.itsCameraRect.height;
				this.itsCameraRect.width = this.itsCameraRect.width * this.itsBaseRect.width;
				this.itsCameraRect.height = this.itsCameraRect.height * this.itsBaseRect.height;
			}
		}
		this.itsCamera.rect = this.itsCameraRect;
	}
}
