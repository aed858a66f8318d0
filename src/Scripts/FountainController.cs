/*
 * Plays particle emitters selected by a bit pattern. Activate stores a positive pattern and raises
 * the flag, and the Start loop, checking every 0.1 seconds, plays those emitters for five seconds,
 * stops all of them, waits one second and then clears the flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FountainController : MonoBehaviour {
	// Use this for initialization
	public FountainController () {
		itsEmitter = new ParticleSystem[7];
	}
	
	// Use this for initialization
	public virtual void Awake () {
		itsPattern = 0;
		isActive = false;
	}
	
	// Use this for initialization
	public virtual IEnumerator Start () {
		int theIndex = 0;
		
		while (true){
			while (!isActive)
				yield return new WaitForSeconds(0.1f);
				
			theIndex = 0;
			while (theIndex < 7){
				// Bit i selects emitter i, so pattern 5 (binary 101) plays emitters 0 and 2, and
				// bits above the seventh are ignored.
				if (0 < (itsPattern % 2))
					itsEmitter[theIndex].Play();
				itsPattern /= 2;
				theIndex++;
			}
			
			yield return new WaitForSeconds(5f);
			
			foreach (ParticleSystem emitter in itsEmitter)
				emitter.Stop();

			yield return new WaitForSeconds(1f);
		
			isActive = false;
		}
	}
	
	public virtual void Activate (int thePattern) {
		if (0 < thePattern){
			itsPattern = thePattern;
			isActive = true;
		}
	}
	
	public virtual bool RefActive () {
		return isActive;
	}
	
	// member variables
	public ParticleSystem[] itsEmitter;
	int itsPattern;
	bool isActive;
}
