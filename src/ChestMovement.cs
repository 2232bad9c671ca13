/*
 * Moves the chest one lane left or right, from the arrow keys or from a single touch on the left
 * or right half of the screen. Lanes are limited to -1, 0 and 1. Update only sets a direction
 * flag, and only when no move in the opposite direction is running. FixedUpdate then carries out
 * the move over several steps.
 */
using UnityEngine;

public class ChestMovement : MonoBehaviour {

	private int lane;
	private int shiftAmount;
	private int counter;
	private float speed;
	private float K;
	private bool toTheLeft;
	private bool toTheRight;

	// Use this for initialization
	void Start () {
		shiftAmount = 10;
		lane = 0;
		counter = 0;
		speed = 30f;
		toTheLeft = false;
		toTheRight = false;
	}
	
	void Update () {
		keyboard ();
		touchEvents ();
	}
	void touchEvents(){
		if (Input.touchCount == 1)
		{	
			float position = Input.GetTouch(0).position.x;
			
			if(position < Screen.width/2)
			{
				if(!toTheRight && lane > -1)
					toTheLeft = true;
			}
			else
			{
				if(!toTheLeft && lane < 1)
				toTheRight = true;
			}
		}
	}

		void keyboard(){

		if (Input.GetKey (KeyCode.LeftArrow) && !toTheRight && lane > -1) {
			toTheLeft = true;
		}
		if (Input.GetKey (KeyCode.RightArrow) && !toTheLeft && lane < 1) {
			toTheRight = true;
		}

	}

	void FixedUpdate(){
	
		if (toTheLeft) {
				
				moveLeft();
		} 
		else if(toTheRight) {
				
				moveRight();
		}
		
	}


	void moveLeft(){
	
		// Ten steps move the chest at speeds 30, 27.5, down to 7.5 times the step time. The
		// eleventh call resets speed and counter, clears the flag and records the new lane.
		if (counter < shiftAmount) {
			
			counter++;
			transform.Translate (Vector3.left * speed * Time.deltaTime);
		
			speed -= 2.5f ;

		} else {
			speed = 30f;
			counter = 0;
			toTheLeft = false;
			lane--;
		}
		
	}

	void moveRight(){
	
		if (counter < shiftAmount) {
			
			counter++;
			transform.Translate (Vector3.right * speed * Time.deltaTime);

			speed -= 2.5f ;
			
		} else {
			speed = 30f;
			counter = 0;
			toTheRight = false;
			lane++;
		}
	
	}

}
