/*
 * Moves a player driven by a CharacterController, tracks a vigor level that drains with effort and
 * water depth, and draws the status icon, name and vigor gauge. Control runs through itsPhase.
 * ReleaseMove takes 0 to 1 and 5 to 6, and both settle in 2, where input drives movement. HoldMove
 * takes 2 to 3, which disables view and guide and returns to 0, or to 4 and then 5, where the
 * player rests. OnControllerColliderHit stores the contact from the last Move for the next Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GamePlayerController : MonoBehaviour 
{
	// Var
	public GameObject itsGameMenu ;
	public float itsMaxSpeed ;
	public float itsMaxRotation ;
	public GUIStyle itsPlayerNameStyle ; 
	public Texture2D itsPlayerStatus0Picture ;
	public Texture2D itsPlayerStatus1Picture ;
	public Texture2D itsPlayerStatus2Picture ;
	public Texture2D itsPlayerStatus3Picture ; 
	public Texture2D itsVigorBasePicture ;
	public Texture2D itsVigorLevelPicture ; 
	public AudioClip itsVigorAlartSoundClip ;
	public float itsVigorAlartSoundLevel ;
	public AudioClip itsVigorOutSoundClip ;
	public float itsVigorOutSoundLevel ;
	
	// Global variable	
	[System.NonSerialized]
	public static float itsWalkSpeed ;
	
	// Private
	Transform itsTransform ;
	CharacterController itsCharacterController ;
	OperationGuideManager itsOperationGuideManager ; 
	CameraViewController itsCameraViewController ; 
	AudioSource itsAudio ; 
	string itsPlayerName ;     
	float itsVigorLevel ;
	int itsVigorPhase ;	
	bool itsDamageFlag ;
	ControllerColliderHit itsHitInfo ;
	/// <summary>
	/// Time until which Update lifts the player at 0.5 units per second instead of reading input.
	/// </summary>
	float itsJumpLimit ;
	float itsLastSpeedR ; 
	bool itsRefreshMode ; 
	float itsGroundTime ;
	/// <summary>
	/// 2 while grounded this frame, 1 just after leaving ground, and 0 once airborne for more than
	/// 0.17 s; the middle state keeps vigor and the grounded icon steady over short hops.
	/// </summary>
	int itsGroundStatus ;
	Vector3 itsStartPosition ;
	Quaternion itsStartRotation ;    
	int itsPhase ;
	Matrix4x4 itsGuiMatrix ;
	
	// This function is called when the script instance is being loaded
	public void Awake () 
	{
		itsTransform = this.transform ; 
		itsCharacterController = GetComponent<CharacterController> () ; 
		itsOperationGuideManager = GetComponent<OperationGuideManager> () ;
		itsCameraViewController = Camera.main.GetComponent<CameraViewController> () ; 
		itsAudio = GetComponent<AudioSource> () ;         
		itsPlayerName = UserPrefsManager.GetStringEntry ("EntryName",
		 "nameless") ;         
		itsVigorLevel = 0.0f ;    
		// Starts exhausted, so vigor must climb above 0.2, or be set by RefreshVigor, before the
		// alert can play.
		itsVigorPhase = 2 ;      
		itsDamageFlag = false ;       
		itsHitInfo = null ;        
		itsJumpLimit = 0.0f ;
		itsLastSpeedR = 0.0f ;        
		itsRefreshMode = false ; 
		itsGroundTime = 0.0f ;
		itsGroundStatus = 0 ;
		itsStartPosition = itsTransform.position ; 
		itsStartRotation = itsTransform.rotation ;
		itsPhase = 0 ; 
		itsWalkSpeed = itsMaxSpeed ;
	}         
	
	// Start is called just before any of the
	// Update methods is called the first time
	public IEnumerator Start ()
	{
		itsGuiMatrix = 
		 ScreenManager.GetGuiMatrix (Vector2.zero,
		  1,0) ; 
		// Announces the player to RespawnController one frame later.
		yield return null ;
		RespawnController.EnterPlayer () ;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Direction of Gravity
		Vector3 aGroundVector ;
		Vector3 aCircleVector ;
		Vector3 aDirectionVector ;
		if (itsCharacterController.isGrounded) 
		{
			// Relies on OnControllerColliderHit having stored the contact during the previous
			// Move.
			aGroundVector = itsHitInfo.normal ;
			// Horizontal part of the ground normal; its length is the sine of the slope angle, and
			// it points downhill.
			aCircleVector = 
			 aGroundVector 
			  - Vector3.up * aGroundVector.y ;
			aDirectionVector = 
			 itsTransform.InverseTransformDirection 
			        (aCircleVector) ;
			itsGroundTime = Time.time ; 
			itsGroundStatus = 2 ;
		} 
		else 
		{
			aGroundVector = Vector3.zero ;
			aCircleVector = Vector3.zero ;
			aDirectionVector = Vector3.zero ;	
			if (itsGroundStatus == 1) 
			{
				if ((itsGroundTime + 0.17f) < Time.time)
				 itsGroundStatus = 0 ;
			}
			else if (itsGroundStatus == 2)
			 itsGroundStatus = 1 ;
		}
		itsHitInfo = null ;
		
		float aRopeRate ;
		switch (itsPhase)
		{
		case 2 :		
			// Break opens the menu unless Void is pressed in the same frame.
			if ((Input.GetButtonDown ("Break")) && 
			 (!Input.GetButtonDown ("Void")))  
			 Instantiate (itsGameMenu) ;
			aRopeRate = 
			  CameraViewController.itsWaterDepth ;
			if (Time.time < itsJumpLimit)
			{	
				itsCharacterController.Move 
				  (Vector3.up * 0.5f * Time.deltaTime) ;
			}
			else if (itsRefreshMode)
			{
				if (itsCharacterController.isGrounded)
				{
					itsCharacterController.Move 
					  (Vector3.zero) ; 
					IncreaseVigor (2.0f) ;
					if (0.99f < itsVigorLevel)
					 itsRefreshMode = false ;
				}
				else
				{
					itsCharacterController.Move 
					  (Vector3.up * -0.5f 
					   * Time.deltaTime) ;
				}
			}
			else
			{
				float aDepthRate ;
				float aInValue ;
				float aTurValue ;
				float aRotValue ;
				float aVelocity ;
				Vector3 aFallVelocity ;
				if (Input.GetButton ("Void"))
				{
					aInValue = 0.0f ;
					aTurValue = 0.0f ;
				}
				else 
				{
					aInValue = 
					  Input.GetAxis ("Forward") ;
					aTurValue = 
					  Input.GetAxis ("Turn") ;
				}
				if (itsCharacterController.isGrounded)
				{
					// Deeper water slows walking and turning: a depth of 0.4 gives a factor of
					// 0.8.
					aDepthRate = 1.0f 
					 - (aRopeRate * 0.5f) ;
					aVelocity = 
					 aInValue * itsMaxSpeed
					  * aDepthRate ;
					aRotValue = aTurValue * itsMaxRotation 
					              * aDepthRate ;
					itsLastSpeedR = aRotValue ;
					// Slopes steeper than 30 degrees push the player downhill. The push peaks at
					// length 0.75, with 0.251 × 15 ≈ 3.77 units per second, drops to about 1.5 at
					// 0.6, and drops to 0.015 at 1.
					if (0.5f < aCircleVector.magnitude)
					{
						aFallVelocity = 
						  aCircleVector.normalized
						   * (0.251f - 
						    Mathf.Abs (
						       aCircleVector.magnitude
						       - 0.75f))
						 * 15.0f ;
					}else{
						aFallVelocity = Vector3.zero ;
					}
				}
				else
				{
					aVelocity = 0.0f ;
					aRotValue = itsLastSpeedR ;
					// In the air the controller's own velocity carries over with gravity of 9.8
					// added each second, and the last turn rate continues.
					aFallVelocity = 
					 itsCharacterController.velocity
					  - Vector3.up * 9.8f 
					   * Time.deltaTime ;	
				}
				itsTransform.Rotate 
				  (Vector3.up * aRotValue 
				    * Time.deltaTime) ;	
				itsCharacterController.Move 
				 ((itsTransform.forward 
				    * aVelocity
				    + aFallVelocity) 
				   * Time.deltaTime) ;	
				// Rates are per second, because the helpers scale by deltaTime. Walking drains
				// 0.025, or 0.03 while also turning. Standing regains 0.03, or 0.015 while
				// turning, up to double at full vigor. The grace state changes nothing, and real
				// airtime drains 0.05.
				switch (itsGroundStatus)
				{
				case 2 :
					if (Mathf.Abs (aInValue) > 0)
					{
						DecreaseVigor (
						  Mathf.Abs (aTurValue) > 0 
						  ? 0.03f : 0.025f) ;
					}
					else
					{
						IncreaseVigor 
						 ((Mathf.Abs (aTurValue) > 0
						  ? 0.015f : 0.03f)
						  * (1 + itsVigorLevel)) ;
					}
					break ;
				case 0 :
				 DecreaseVigor (0.05f) ;
				 break ;
				}
			}
			// Water deeper than 0.3 drains another 0.15 per second per unit of depth, even during
			// a lift or a refresh.
			if (0.3f < aRopeRate) 
			 DecreaseVigor (0.15f * aRopeRate) ; 
			if (itsDamageFlag)
			{ 
				DecreaseVigor (0.1f) ;
				itsDamageFlag = false ;
			}
			break ;
		case 1 :
			// ResetInputAxes keeps held input from carrying into phase 2.
			Input.ResetInputAxes () ;  
			itsLastSpeedR = 0.0f ;     
			itsCharacterController.Move (Vector3.zero) ;
			itsCameraViewController.ViewEnable () ;
			itsOperationGuideManager.GuideEnable () ;
			itsPhase = 2 ;
			itsGroundTime = 0.0f ;
			break ;
		case 3 : 
			itsCharacterController.Move (Vector3.zero) ;
			itsCameraViewController.ViewDisable () ;
			itsOperationGuideManager.GuideDisable () ;
			itsPhase = 0 ;
			break ;
		case 4 :
			itsCharacterController.Move (Vector3.zero) ;
			itsPhase = 5 ;
			break ;
		case 5 : 
		 // Resting regains 0.02 per second, up to 0.04 near full vigor.
		 IncreaseVigor (0.02f * (1 + itsVigorLevel)) ;
		 break ;
		case 6 :
			Input.ResetInputAxes () ;  
			itsLastSpeedR = 0.0f ;     
			itsCharacterController.Move (Vector3.zero) ;
			itsPhase = 2 ;
			itsGroundTime = 0.0f ;
			break ;
		} 
	}
	
	// Function "IncreaseVigor"
	void IncreaseVigor (float theValue)
	{
		// Gains happen only below 1. Leaving the alert or exhausted phase needs more than 0.2,
		// above the 0.1 where DecreaseVigor enters the alert phase, so the phase does not flicker
		// near that boundary.
		if (1 > itsVigorLevel)
		{
			 itsVigorLevel += 
			  theValue * Time.deltaTime ; 
			if (0 == itsVigorPhase)
			{
				if (1 <= itsVigorLevel)
				 itsVigorLevel = 1 ;
			}
			else if (0.2f < itsVigorLevel)
			{
				itsVigorPhase = 0 ;
				if (1 <= itsVigorLevel)
				 itsVigorLevel = 1 ;
			}
			else
			{
				itsVigorPhase = 1 ;
			}
		}
	}
	
	// Function "DecreaseVigor"
	void DecreaseVigor (float theValue)
	{
		int aPreVigorPhase ;	
		aPreVigorPhase = itsVigorPhase ;
		itsVigorLevel -= theValue * Time.deltaTime ; 
		
		// 0 at 0.1 or more, 1 from 0 up to 0.1, and 2 below zero.
		itsVigorPhase =
		 (0.1f <= itsVigorLevel) ? 0 
		  : ((0 <= itsVigorLevel) ? 1 : 2) ; 
		switch (itsVigorPhase)
		{
		case 0 :
			break ;
		case 1 :
			if (0 == aPreVigorPhase)
			{
				itsAudio.PlayOneShot 
				 (itsVigorAlartSoundClip,
				   itsVigorAlartSoundLevel) ;
			}
			break ;
		case 2 : 
			// Only the first entry into phase 2 resets the level, plays the sound and reverts the
			// player, so further drains while exhausted repeat none of it.
			if (2 > aPreVigorPhase)
			{
				itsVigorLevel = 0 ;
				itsAudio.PlayOneShot 
				 (itsVigorOutSoundClip, 
				  itsVigorOutSoundLevel) ;
				RespawnController.RevertPlayer () ;
			}
			break ;
		}
	}
	
	// Function "ReleaseMove"
	public void ReleaseMove 
	 (bool theJumpMode)
	{
		switch (itsPhase)
		{
		case 0 :
		 // A jump release gives 0.1 s of lift, about 0.05 units.
		 itsJumpLimit = theJumpMode ? 
		  (Time.time + 0.1f) : 0 ;
		 itsPhase = 1 ;
		 break ;
		case 5 :
		 itsJumpLimit = theJumpMode ? 
		  (Time.time + 0.1f) : 0 ;
		 itsPhase = 6 ;
		 break ;
		} 
	}
	
	// Function "HoldMove"
	public void HoldMove 
	 (bool theBlindMode)
	{
		switch (itsPhase)
		{
		case 2 : 
		 // A blind hold goes through 3 to 0 and disables view and guide; otherwise it goes through
		 // 4 to 5, and the view stays on.
		 itsPhase = theBlindMode ? 3 : 4 ;
		 break ;
		case 5 :
		 if (theBlindMode)
		 {
		 	itsPhase = 3 ;
		 }
		 break ;
		}
	}
	
	// Function "OnControllerColliderHit"
	public void OnControllerColliderHit 
	 (ControllerColliderHit theHitInfo)
	{
		itsHitInfo = theHitInfo ;
	}
	
	// Function "OnGUI" 
	public void OnGUI ()
	{
		// Draws in phase 2 and in phases 4 to 6, which show the resting icon.
		if ((itsPhase == 2) || (itsPhase >= 4))
		{
			useGUILayout = false ;
			GUI.matrix = itsGuiMatrix ;
			if (itsPhase == 2)
			{
				if (itsRefreshMode)
				 GUI.DrawTexture 
				  (new Rect (472,576,16,16),
				   itsPlayerStatus3Picture,
				   ScaleMode.ScaleToFit) ; 
				else if (0 < itsGroundStatus)
				 GUI.DrawTexture 
				 (new Rect (472,576,16,16),
				   itsPlayerStatus2Picture,
				   ScaleMode.ScaleToFit) ; 
				else 
				 GUI.DrawTexture 
				 (new Rect (472,576,16,16),
				   itsPlayerStatus1Picture,
				   ScaleMode.ScaleToFit) ; 
			}
			else
			{
				GUI.DrawTexture 
				 (new Rect (472,576,16,16),
				   itsPlayerStatus0Picture,
				   ScaleMode.ScaleToFit) ; 
			}
			GUI.Label (new Rect (10,5,220,16),
			 itsPlayerName, itsPlayerNameStyle) ;
			GUI.DrawTexture 
			 (new Rect (32,504,64,64),
			  itsVigorBasePicture,
			  ScaleMode.ScaleToFit) ; 
			// The third argument runs from -50 at empty vigor to 50 at full, so the gauge picture
			// tracks the level.
			GUI.matrix = 
			 ScreenManager.GetGuiMatrix 
			   (new Vector2 (0.06666f,0.91333f),
			    0.5f, itsVigorLevel * 100 - 50) ;
			GUI.DrawTexture 
			 (new Rect (-16,-64,32,80),
			  itsVigorLevelPicture,
			  ScaleMode.ScaleToFit) ; 
		}
	}
	
	// Function "GoStartPoint"
	public void GoStartPoint ()
	{
		itsTransform.position = itsStartPosition ;
		itsTransform.rotation = itsStartRotation ;
		// Gives 0.2 s of lift after the warp, during which input is ignored.
		itsJumpLimit = Time.time + 0.2f ;
	}
	
	// Function "RefreshVigor"
	public void RefreshVigor 
	 (bool theImmediateMode)
	{
		if (theImmediateMode)
		{
			// At usual frame rates the refresh ends after one frame, since 0.98 plus 2 × 0.0167
			// passes 0.99.
			itsVigorLevel = 0.98f ;
			itsVigorPhase = 0 ;
		}
		// Update then lowers the player at 0.5 per second until grounded, and regains 2 per second
		// until above 0.99, ignoring input.
		itsRefreshMode = true ;
	}
	
	// Function "AddDamage"
	public void AddDamage ()
	{
		itsDamageFlag = true ;
	}
	
	// Function "ChangeGuiMatrix"
	public void ChangeGuiMatrix 
	 (Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix ;
	}
}
