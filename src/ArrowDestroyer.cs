/*
 * Destroys its own game object once more than 140 fixed-update steps have passed since Start.
 */
using UnityEngine;

public class ArrowDestroyer : MonoBehaviour {

	private int timeCounter;
	// Use this for initialization
	void Start () {
	
		timeCounter = 0;
		
	
	}
	
	void FixedUpdate() {
	
			timeCounter++;

		if (timeCounter > 140) {
			Destroy (gameObject);
		}
	}
	
}
