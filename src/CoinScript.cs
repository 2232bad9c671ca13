/*
 * Moves the coin straight down at its speed per second and destroys it on its first trigger
 * contact.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {

	public float speed;
	public int value;
	private Vector3 direction;
	
	// Use this for initialization
	void Start () {

		direction = new Vector3 (0f, -1, 0);
		
	
	}
	
	void Update () {
	
		 transform.Translate(direction * speed * Time.deltaTime);

	}


	void OnTriggerEnter(Collider coll){
	
			Destroy (gameObject);

	}
}
