using UnityEngine;

[System.Serializable]
public class LinkTrigger : MonoBehaviour 
{
	// Var
	public Vector3 itsWarpDirection ;
	
	// Global variable
	[System.NonSerialized]
	static GameObject itsEnvironmentRoot ;

	// Start is called just before any of the
	// Update methods is called the first time
	public void Start ()
	{
		if (!itsEnvironmentRoot)
		 itsEnvironmentRoot = 
		   transform.root.gameObject ;
	} 
	
	// Function "OnTriggerEnter"
	public void OnTriggerEnter (Collider theTarget)
	{
		Transform aTarget ;
		if (theTarget.tag == "Player")
		{
			aTarget = theTarget.transform ;
			aTarget.root.Translate (itsWarpDirection,
			 Space.World) ;
			CameraViewController.CameraMoved () ;		
			itsEnvironmentRoot.BroadcastMessage 
			 ("PlayerMoved") ;
		}
	}
}
