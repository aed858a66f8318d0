/*
 * Drives a lift as one shared height value that moves a door, a lift platform and the player
 * together, using coroutines. LiftUp and LiftDown start a sequence only from phase 0 or phase 2.
 * Each sequence holds player movement, opens or closes the door between heights -0.9 and 0, and
 * moves the lift between 0 and 2.7 by accelerating, cruising and braking. It switches camera fog
 * at height 1.25, then releases the player and sets the resting phase. FieldDeadend and
 * PlayerMoved interrupt or reset this state, and RefPhase exposes the phase for polling.
 */
using System;

using UnityEngine;
using System.Collections;

[System.Serializable]
public class ReefBelvedereController : MonoBehaviour
{
	/************************************************************
	    <メンバー変数>
	************************************************************/
	public Transform		itsLiftTransform;
	public Transform		itsDoorTransform;
	public Transform		itsPlayerTransform;
	public CameraViewController		itsCameraViewController;
	private Transform		itsTransform;
	private GamePlayerController	itsPlayerController;
	/// <summary>
	/// Lift state: 0 resting at the bottom, 1 rising, 2 resting at the top, 3 descending, and 9
	/// halted by FieldDeadend until PlayerMoved resets it.
	/// </summary>
	private int			itsPhase;
	/// <summary>
	/// Heights from -0.9 to 0 are door travel, and heights from 0 to 2.7 are lift travel.
	/// </summary>
	private float			itsLiftPosition;
	/// <summary>
	/// Player position at lift height 0; MoveLift adds the current height to it.
	/// </summary>
	private Vector3			itsPlayerStartpoint;

	/************************************************************
	    <初期化関数>
	************************************************************/
	public void Awake()
	{
		itsTransform = transform;
		itsLiftPosition = -0.9f;
		itsPhase = 0;
	}
	public void Start()
	{
		itsPlayerController = itsPlayerTransform.GetComponent<GamePlayerController>();
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	public void LiftUp()
	{
		if (itsPhase == 0) {
			itsPhase = 1;
			StartCoroutine(LiftUpSequence());
		}
	}
	public void LiftDown()
	{
		if (itsPhase == 2) {
			itsPhase = 3;
			StartCoroutine(LiftDownSequence());
		}
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	private IEnumerator LiftUpSequence()
	{
		float theLiftSpeed;
		itsPlayerController.HoldMove(false);
		yield return new WaitForSeconds(0.1f);
		// Captured while the lift is still at height 0, so MoveLift's offset starts from where the
		// player stands.
		itsPlayerStartpoint = itsPlayerTransform.position;
		while (itsLiftPosition < 0) {
			yield return null;
			itsLiftPosition += 0.9f * Time.deltaTime;
			MoveDoor();
		}
		itsLiftPosition = 0;
		MoveDoor();
		yield return new WaitForSeconds(0.1f);
		// Accelerates at 0.4 per second up to 0.5, which takes 1.25 s and covers about 0.31 units.
		for (theLiftSpeed = 0; theLiftSpeed < 0.5f; ) {
			yield return null;
			itsLiftPosition += theLiftSpeed * Time.deltaTime;
			MoveLift();
			theLiftSpeed += 0.4f * Time.deltaTime;
		}
		while (itsLiftPosition < 1.25f) {
			yield return null;
			itsLiftPosition += 0.5f * Time.deltaTime;
			MoveLift();
		}
		itsCameraViewController.FogClear(true);
		while (itsLiftPosition < 2.3f) {
			yield return null;
			itsLiftPosition += 0.5f * Time.deltaTime;
			MoveLift();
		}
		// Brakes from 0.5 to 0.1 over 1 s, covering about 0.3 units, then creeps at 0.1 to the
		// stop.
		for (theLiftSpeed = 0.5f; 0.1f < theLiftSpeed; ) {
			yield return null;
			itsLiftPosition += theLiftSpeed * Time.deltaTime;
			MoveLift();
			theLiftSpeed -= 0.4f * Time.deltaTime;
		}
		while (itsLiftPosition < 2.7f) {
			yield return null;
			itsLiftPosition += 0.1f * Time.deltaTime;
			MoveLift();
		}
		// Snaps to exactly 2.7, because the last frame's step usually overshoots.
		itsLiftPosition = 2.7f;
		MoveLift();
		yield return new WaitForSeconds(0.1f);
		itsPlayerController.ReleaseMove(false);
		itsPhase = 2;
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	private IEnumerator LiftDownSequence()
	{
		float theLiftSpeed;
		itsPlayerController.HoldMove(false);
		yield return new WaitForSeconds(0.1f);
		// Subtracts the current height, so that when MoveLift adds 2.7 back the player does not
		// jump.
		itsPlayerStartpoint = itsPlayerTransform.position - Vector3.up * itsLiftPosition;
		for (theLiftSpeed = 0; theLiftSpeed < 0.5f; ) {
			yield return null;
			itsLiftPosition -= theLiftSpeed * Time.deltaTime;
			MoveLift();
			theLiftSpeed += 0.4f * Time.deltaTime;
		}
		while (1.25f < itsLiftPosition) {
			yield return null;
			itsLiftPosition -= 0.5f * Time.deltaTime;
			MoveLift();
		}
		itsCameraViewController.FogClear(false);
		while (0.4f < itsLiftPosition) {
			yield return null;
			itsLiftPosition -= 0.5f * Time.deltaTime;
			MoveLift();
		}
		for (theLiftSpeed = 0.5f; 0.1f < theLiftSpeed; ) {
			yield return null;
			itsLiftPosition -= theLiftSpeed * Time.deltaTime;
			MoveLift();
			theLiftSpeed -= 0.4f * Time.deltaTime;
		}
		while (0 < itsLiftPosition) {
			yield return null;
			itsLiftPosition -= 0.1f * Time.deltaTime;
			MoveLift();
		}
		itsLiftPosition = 0;
		MoveLift();
		yield return new WaitForSeconds(0.1f);
		// The door closes only after the lift is back at 0, and it uses MoveDoor so the player is
		// no longer moved.
		while (-0.9f < itsLiftPosition) {
			yield return null;
			itsLiftPosition -= 0.9f * Time.deltaTime;
			MoveDoor();
		}
		itsLiftPosition = -0.9f;
		MoveDoor();
		yield return new WaitForSeconds(0.1f);
		itsPlayerController.ReleaseMove(false);
		itsPhase = 0;
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	private void MoveDoor()
	{
		Vector3 theLocalPosition;
		theLocalPosition = itsDoorTransform.localPosition;
		// Maps height -0.9 to door y 0 and height 0 to door y 0.9.
		theLocalPosition.y = itsLiftPosition + 0.9f;
		itsDoorTransform.localPosition = theLocalPosition;
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	private void MoveLift()
	{
		Vector3 theLiftPosition;
		Vector3 theLocalPosition;
		// Keeps the door 0.9 above the lift while it travels, and overwrites the player's world
		// position absolutely each frame.
		theLocalPosition = itsDoorTransform.localPosition;
		theLocalPosition.y = itsLiftPosition + 0.9f;
		itsDoorTransform.localPosition = theLocalPosition;
		theLiftPosition = itsLiftTransform.localPosition;
		theLiftPosition.y = itsLiftPosition;
		itsLiftTransform.localPosition = theLiftPosition;
		itsPlayerTransform.position = itsPlayerStartpoint + Vector3.up * itsLiftPosition;
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	public void FieldDeadend()
	{
		// Only an active lift is halted, and phase 9 then blocks LiftUp and LiftDown.
		if (0 < itsPhase) {
			StopAllCoroutines();
			itsPhase = 9;
		}
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	public void PlayerMoved()
	{
		Vector3 theLocalPosition;
		Vector3 theLiftPosition;
		// Puts door and lift back at local y 0 and the height back to -0.9, the state Awake sets.
		if (0 < itsPhase) {
			theLocalPosition = itsDoorTransform.localPosition;
			theLocalPosition.y = 0;
			itsDoorTransform.localPosition = theLocalPosition;
			theLiftPosition = itsLiftTransform.localPosition;
			theLiftPosition.y = 0;
			itsLiftTransform.localPosition = theLiftPosition;
			itsLiftPosition = -0.9f;
			itsPhase = 0;
		}
	}

	/************************************************************
	    <Uncategorized>
	************************************************************/
	public int RefPhase()
	{
		return itsPhase;
	}
}
