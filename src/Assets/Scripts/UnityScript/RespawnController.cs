/*
 * Implements save points. Each instance registers under its occurrence ID in a shared static
 * table. The first instance to wake becomes the master, which loads and owns the persisted status:
 * the current save-point ID and the player yaw. When the player touches a point, PlayerIn
 * increments that point's persisted counter, saves the status and has every FieldStatusManager
 * record. The static EnterPlayer, RevertPlayer, TeleportPlayer and ExitPlayer calls run coroutines
 * on the master, so the master's Awake must have run before any of them is called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class RespawnController : MonoBehaviour
{
	/// <summary>
	/// Used directly as an index into the 100-slot table; ID 0 means no save point to the revert,
	/// teleport and next-occurrence logic.
	/// </summary>
	public int itsOccurrenceId;

	public float itsHeight;

	[NonSerialized]
	private static RespawnController[] itsOccurrenceTable;

	[NonSerialized]
	private static RespawnController itsMasterOccurrence;

	[NonSerialized]
	private static Transform itsPlayerTransform;

	[NonSerialized]
	private static Collider itsPlayerCollider;

	[NonSerialized]
	private static GamePlayerController itsPlayerController;

	[NonSerialized]
	private static GameObject itsEnvironmentRoot;

	private AudioSource itsAudio;

	/// <summary>
	/// Persisted pair: slot 0 holds the current occurrence ID and slot 1 holds the player yaw
	/// rounded to whole degrees.
	/// </summary>
	[NonSerialized]
	private static int[] itsStatusTable;

	[NonSerialized]
	private static int itsCurrentOccurrenceId;

	private Vector3 itsRespawnPoint;

	[NonSerialized]
	private static float itsPlayerAngle;

	/// <summary>
	/// Slot 0 counts how often the player recorded at this point. Null marks a duplicate-ID
	/// instance that cannot record.
	/// </summary>
	private int[] itsCounterTable;

	private string itsPrefsKey;

	/// <summary>
	/// Cleared while a revert, teleport or exit sequence runs, so trigger touches during the move
	/// are ignored.
	/// </summary>
	[NonSerialized]
	private static bool isRecordingEnable = true;

	public virtual void Awake()
	{
		if (itsOccurrenceTable == null)
		{
			itsOccurrenceTable = new RespawnController[100];
		}
		if (!itsMasterOccurrence)
		{
			itsMasterOccurrence = this;
			if (Application.isEditor)
			{
				print("Respawn : Master ID = " + itsOccurrenceId);
			}
			// A missing or wrong-length stored table falls back to ID 0 and angle 45.
			itsStatusTable = UserPrefsManager.GetIntTable("B000000");
			if (itsStatusTable != null)
			{
				if (itsStatusTable.Length != 2)
				{
					itsStatusTable = new int[2];
					itsStatusTable[0] = 0;
					itsStatusTable[1] = 45;
				}
			}
			else
			{
				itsStatusTable = new int[2];
				itsStatusTable[0] = 0;
				itsStatusTable[1] = 45;
			}
			itsCurrentOccurrenceId = itsStatusTable[0];
			itsPlayerAngle = itsStatusTable[1];
		}
		// Player references are looked up once while the statics hold them; an object tagged
		// Player must exist.
		if (!itsPlayerController)
		{
			itsPlayerTransform = GameObject.FindWithTag("Player").transform;
			itsPlayerCollider = itsPlayerTransform.GetComponent<Collider>();
			itsPlayerController = itsPlayerTransform.GetComponent<GamePlayerController>();
		}
		if (!itsEnvironmentRoot)
		{
			itsEnvironmentRoot = transform.root.gameObject;
		}
		// The first instance with an ID claims the slot and builds its key from the ID padded to
		// three digits, so ID 7 gives "B000007".
		if (!itsOccurrenceTable[itsOccurrenceId])
		{
			itsOccurrenceTable[itsOccurrenceId] = this;
			itsPrefsKey = "B000" + itsOccurrenceId.ToString("D3");
			itsCounterTable = UserPrefsManager.GetIntTable(itsPrefsKey);
			if (itsCounterTable != null)
			{
				if (itsCounterTable.Length < 1)
				{
					itsCounterTable = new int[2];
					itsCounterTable[0] = 0;
					itsCounterTable[1] = 0;
				}
			}
			else
			{
				itsCounterTable = new int[2];
				itsCounterTable[0] = 0;
				itsCounterTable[1] = 0;
			}
		}
		else
		{
			// A duplicate keeps a null counter table, so PlayerIn only shows the failure message
			// and GetOccurrenceStatus returns -1.
			itsCounterTable = null;
			if (Application.isEditor)
			{
				print("Respawn : Duplicate occurrence ID = " + itsOccurrenceId);
			}
		}
		itsAudio = GetComponent<AudioSource>();
		// Captured once here, so moving the object afterwards does not move the respawn point.
		itsRespawnPoint = transform.position + Vector3.up * (itsHeight + 0.85f);
		isRecordingEnable = true;
	}

	public virtual void Start()
	{
		// Runs after every Awake has registered. A saved ID with no point in this scene falls back
		// to 0, the start point.
		if (itsMasterOccurrence == this && !itsOccurrenceTable[itsCurrentOccurrenceId])
		{
			itsCurrentOccurrenceId = 0;
		}
	}

	public virtual void PlayerIn(Collider thePlayer)
	{
		if (thePlayer == itsPlayerCollider && isRecordingEnable)
		{
			// Order matters: the counter and status are saved first, then field managers record,
			// so a later revert restores the field as of this touch.
			if (itsCounterTable != null)
			{
				itsCounterTable[0] = itsCounterTable[0] + 1;
				UserPrefsManager.SetIntTable(itsPrefsKey, itsCounterTable);
				itsCurrentOccurrenceId = itsOccurrenceId;
				itsPlayerAngle = itsPlayerCollider.transform.eulerAngles.y;
				itsStatusTable[0] = itsCurrentOccurrenceId;
				itsStatusTable[1] = Mathf.RoundToInt(itsPlayerAngle);
				UserPrefsManager.SetIntTable("B000000", itsStatusTable);
				RecordFieldStatus();
				itsPlayerController.RefreshVigor(false);
				itsAudio.Play();
				PlayerMessageManager.OpenMessage("\u72b6\u614b\u3092\u8a18\u9332\u3057\u307e\u3057\u305f\u3002\n\u8a18\u9332\u76e4 No." + itsCurrentOccurrenceId, 3);
			}
			else
			{
				// A duplicate-ID point still refreshes vigor and plays its sound but leaves the
				// saved status unchanged.
				itsPlayerController.RefreshVigor(false);
				itsAudio.Play();
				PlayerMessageManager.OpenMessage("\u72b6\u614b\u3092\u8a18\u9332\u3067\u304d\u307e\u305b\u3093\u3067\u3057\u305f\u3002\n\u8a18\u9332\u76e4 No.\uff08\u91cd\u8907\uff09" + itsCurrentOccurrenceId, 3);
			}
		}
	}

	private void RecordFieldStatus()
	{
		FieldStatusManager[] theManagers = FindObjectsOfType<FieldStatusManager>();
		if (theManagers == null)
		{
			return;
		}
		foreach (FieldStatusManager theManager in theManagers)
		{
			theManager.RecordStatus();
		}
	}

	public static void EnterPlayer()
	{
		itsMasterOccurrence.RevertRequest(theStartMode: true);
	}

	public static void RevertPlayer()
	{
		itsMasterOccurrence.RevertRequest(theStartMode: false);
	}

	private void RevertRequest(bool theStartMode)
	{
		StartCoroutine(RevertSequence(theStartMode));
	}

	/// <summary>
	/// Start mode only waits 0.1 s. Revert mode holds movement and broadcasts FieldDeadend first,
	/// taking 0.5 s in total.
	/// </summary>
	private IEnumerator RevertSequence(bool theStartMode)
	{
		isRecordingEnable = false;
		if (theStartMode)
		{
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			itsPlayerController.HoldMove(true);
			yield return new WaitForSeconds(0.1f);
			itsEnvironmentRoot.BroadcastMessage("FieldDeadend");
			yield return new WaitForSeconds(0.4f);
		}
		// With an ID above 0, field state reverts without initializing and the player goes to that
		// point, or to the start point if none is registered. ID 0 reinitializes field state
		// instead.
		if (0 < itsCurrentOccurrenceId)
		{
			RevertFieldStatus(theInitializeFlag: false);
			if (itsOccurrenceTable[itsCurrentOccurrenceId])
			{
				itsOccurrenceTable[itsCurrentOccurrenceId].RespawnPlayer();
			}
			else
			{
				itsPlayerController.GoStartPoint();
			}
		}
		else
		{
			RevertFieldStatus(theInitializeFlag: true);
			itsPlayerController.GoStartPoint();
		}
		// Camera and environment are notified after placement, then 0.5 s pass before movement and
		// vigor are restored; ReleaseMove runs in start mode too.
		CameraViewController.CameraMoved();
		itsEnvironmentRoot.BroadcastMessage("PlayerMoved");
		yield return new WaitForSeconds(0.5f);
		itsPlayerController.ReleaseMove(true);
		itsPlayerController.RefreshVigor(true);
		if (theStartMode)
		{
			// An ID of 0 or below selects one message; otherwise a message carrying the ID is
			// shown.
			PlayerMessageManager.OpenMessage((0 >= itsCurrentOccurrenceId) ? "\u3088\u3046\u3053\u305d\u7d61\u8b0e\u5cf6\u3078\u3002" : "\u518d\u958b\u3057\u307e\u3057\u305f\u3002\n\u8a18\u9332\u76e4 No." + itsCurrentOccurrenceId, 3);
		}
		else
		{
			PlayerMessageManager.OpenMessage("\u5fa9\u5e30\u3057\u307e\u3057\u305f\u3002\n\u8a18\u9332\u76e4 No." + itsCurrentOccurrenceId, 3);
		}
		isRecordingEnable = true;
	}

	public static void TeleportPlayer(int theDestination)
	{
		itsMasterOccurrence.TeleportRequest(theDestination);
	}

	private void TeleportRequest(int theDestination)
	{
		StartCoroutine(TeleportSequence(theDestination));
	}

	private IEnumerator TeleportSequence(int theDestination)
	{
		// Runs only when the current point is registered and above 0; otherwise the coroutine ends
		// at once. theDestination must index a registered point, because RespawnPlayer is called
		// on it directly.
		if (0 < itsCurrentOccurrenceId && itsOccurrenceTable[itsCurrentOccurrenceId])
		{
			isRecordingEnable = false;
			itsPlayerController.HoldMove(true);
			yield return new WaitForSeconds(0.1f);
			itsEnvironmentRoot.BroadcastMessage("FieldDeadend");
			yield return new WaitForSeconds(0.4f);
			itsCurrentOccurrenceId = theDestination;
			// The current yaw is saved with the destination, so the player keeps the same facing
			// after teleporting.
			itsPlayerAngle = itsPlayerCollider.transform.eulerAngles.y;
			itsStatusTable[0] = itsCurrentOccurrenceId;
			itsStatusTable[1] = Mathf.RoundToInt(itsPlayerAngle);
			UserPrefsManager.SetIntTable("B000000", itsStatusTable);
			RevertFieldStatus(theInitializeFlag: false);
			itsOccurrenceTable[itsCurrentOccurrenceId].RespawnPlayer();
			CameraViewController.CameraMoved();
			itsEnvironmentRoot.BroadcastMessage("PlayerMoved");
			yield return new WaitForSeconds(0.5f);
			itsPlayerController.ReleaseMove(true);
			itsPlayerController.RefreshVigor(true);
			PlayerMessageManager.OpenMessage("\u79fb\u52d5\u5fa9\u5e30\u3057\u307e\u3057\u305f\u3002\n\u8a18\u9332\u76e4 No." + itsCurrentOccurrenceId, 3);
			isRecordingEnable = true;
		}
	}

	/// <summary>
	/// Sets the position and only the yaw, from the shared saved angle, keeping the current pitch
	/// and roll.
	/// </summary>
	public virtual void RespawnPlayer()
	{
		Transform thePlayerTransform = itsPlayerCollider.transform;
		thePlayerTransform.position = itsRespawnPoint;
		Vector3 eulerAngles = thePlayerTransform.eulerAngles;
		eulerAngles.y = itsPlayerAngle;
		thePlayerTransform.eulerAngles = eulerAngles;
	}

	private void RevertFieldStatus(bool theInitializeFlag)
	{
		FieldStatusManager[] theManagers = FindObjectsOfType<FieldStatusManager>();
		if (theManagers == null)
		{
			return;
		}
		foreach (FieldStatusManager theManager in theManagers)
		{
			theManager.RevertStatus(theInitializeFlag);
		}
	}

	/// <summary>
	/// Scans forward from the current ID, wrapping around and skipping slot 0, for the first
	/// registered point recorded at least once. Example: with current ID 98, a point 99 that has a
	/// count of 0 and a recorded point 3, the scan skips 99, then slot 0, then 1 and 2, and returns
	/// 3 at i=5 (103 % 100). The method returns 0 when the current ID is 0 or no point matches.
	/// </summary>
	public static int GetNextOccurrence()
	{
		int result = 0;
		if (0 < itsCurrentOccurrenceId && 1 < itsOccurrenceTable.Length)
		{
			for (int i = 1; i < itsOccurrenceTable.Length; i++)
			{
				int num = (itsCurrentOccurrenceId + i) % itsOccurrenceTable.Length;
				if (0 < num && itsOccurrenceTable[num] && 0 < itsOccurrenceTable[num].GetOccurrenceStatus())
				{
					result = num;
					break;
				}
			}
		}
		return result;
	}

	public virtual int GetOccurrenceStatus()
	{
		// The -1 for duplicates keeps them out of GetNextOccurrence.
		if (itsCounterTable == null)
		{
			return -1;
		}
		return itsCounterTable[0];
	}

	public static void ExitPlayer()
	{
		itsMasterOccurrence.ExitRequest();
	}

	private void ExitRequest()
	{
		StartCoroutine(ExitSequence());
	}

	/// <summary>
	/// Waits one frame before clearing messages, then 0.1 s before loading the scene; recording
	/// stays disabled until the next Awake.
	/// </summary>
	private IEnumerator ExitSequence()
	{
		isRecordingEnable = false;
		itsPlayerController.HoldMove(true);
		yield return null;
		PlayerMessageManager.ClearMessage();
		yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("EntranceHall");
	}
}
