/*
 * Turns a lever by rotating its parent transform around local x, and uses it to drive
 * ReefBelvedereController. A click within reach swings the lever from rest at 20° to 80° and calls
 * LiftUp, then waits for the lift to report phase 2 and settles at 70°. A second click swings it
 * to 10° and calls LiftDown, then waits for lift phase 0 and returns to 20°. Update steps through
 * these phases each frame, and PlayerMoved snaps the lever back to rest.
 */
using System;

using UnityEngine;

[System.Serializable]
public class ReefBelvedereSwController : MonoBehaviour
{
	/************************************************************
	    <メンバー変数>
	************************************************************/
	public ReefBelvedereController		itsBelvedereController;
	private Transform	itsShaftTransform;
	/// <summary>
	/// Lever state: 0 rest, 1 swing up, 2 wait for the lift to reach the top, 3 settle to 70°, 4
	/// wait for a click, 5 swing down, 6 wait for the lift to reach the bottom, 7 return to 20°.
	/// </summary>
	private int			itsPhase;
	/// <summary>
	/// The angle is kept here and written out each frame, so the stepping does not rely on Euler
	/// angles read back from the rotation.
	/// </summary>
	private float		itsLocalEulerX;

	/************************************************************
	    <初期化関数>
	************************************************************/
	public void Awake()
	{
		itsPhase = 0;
		itsLocalEulerX = 20;
	}
	public void Start()
	{
		Vector3 theLocalEulerAngles;
		// The script sits on a child, so its parent is what rotates.
		itsShaftTransform = transform.parent;
		theLocalEulerAngles = itsShaftTransform.localEulerAngles;
		theLocalEulerAngles.x = itsLocalEulerX;
		itsShaftTransform.localEulerAngles = theLocalEulerAngles;
	}

	/************************************************************
	    <定期処理関数>
	************************************************************/
	public void Update()
	{
		Vector3 theLocalEulerAngles;
		switch (itsPhase) {
		case 1:
			// At 360° per second the 60° swing from 20 to 80 takes about 1/6 s, and the else
			// branch clamps any overshoot to 80.
			itsLocalEulerX += 360 * Time.deltaTime;
			if (itsLocalEulerX < 80) {
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
			} else {
				itsLocalEulerX = 80;
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
				itsBelvedereController.LiftUp();
				itsPhase = 2;
			}
			break;
		case 2:
			// If LiftUp was ignored because the lift was not in phase 0, the lever stays in this
			// phase until PlayerMoved.
			if (itsBelvedereController.RefPhase() == 2) {
				itsPhase = 3;
			}
			break;
		case 3:
			itsLocalEulerX -= 120 * Time.deltaTime;
			if (70 < itsLocalEulerX) {
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
			} else {
				itsLocalEulerX = 70;
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
				itsPhase = 4;
			}
			break;
		case 5:
			itsLocalEulerX -= 360 * Time.deltaTime;
			if (10 < itsLocalEulerX) {
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
			} else {
				itsLocalEulerX = 10;
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
				itsBelvedereController.LiftDown();
				itsPhase = 6;
			}
			break;
		case 6:
			if (itsBelvedereController.RefPhase() == 0) {
				itsPhase = 7;
			}
			break;
		case 7:
			itsLocalEulerX += 120 * Time.deltaTime;
			if (itsLocalEulerX < 20) {
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
			} else {
				itsLocalEulerX = 20;
				theLocalEulerAngles = itsShaftTransform.localEulerAngles;
				theLocalEulerAngles.x = itsLocalEulerX;
				itsShaftTransform.localEulerAngles = theLocalEulerAngles;
				itsPhase = 0;
			}
			break;
		}
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	public void OnMouseDown()
	{
		Vector3 theLocalPosition;
		// Moves the shared view point into the shaft's local space, so the 1.4 reach and the x
		// test are measured from the lever.
		theLocalPosition = itsShaftTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
		if (theLocalPosition.magnitude < 1.4f) {
			switch (itsPhase) {
			case 0:
				// Starting also needs local x above -0.15, so a click at x -0.2 is ignored.
				if (-0.15f < theLocalPosition.x) {
					itsPhase = 1;
				}
				break;
			case 4:
				itsPhase = 5;
				break;
			}
		}
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	public void PlayerMoved()
	{
		Vector3 theLocalEulerAngles;
		// Any of phases 1 to 7 resets to rest at 20° without calling the lift.
		if (0 < itsPhase) {
			itsLocalEulerX = 20;
			theLocalEulerAngles = itsShaftTransform.localEulerAngles;
			theLocalEulerAngles.x = itsLocalEulerX;
			itsShaftTransform.localEulerAngles = theLocalEulerAngles;
			itsPhase = 0;
		}
	}
}
