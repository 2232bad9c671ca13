/*
 * Runs a round of falling coins. Each fixed step either counts toward the next coin spawn or,
 * while a chest swap is pending, counts toward that swap. Each spawn draws from a shared nine-slot
 * table, refilled for the current difficulty tier and the last coin type. The coin is placed in
 * the middle lane, the score is raised, and the score and high score are saved to PlayerPrefs.
 * After 16 coins, a spawn counter periodically marks two chests with arrows, pauses spawning and
 * swaps their positions.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class Controller : MonoBehaviour {
	private InterstitialAd reklamObjesi;
	public GameObject coin3;
	public GameObject coin4;
	public GameObject coin5;

	public GameObject coin3First;
	public GameObject coin4First;
	public GameObject coin5First;

	public GameObject coin3Second;
	public GameObject coin4Second;
	public GameObject coin5Second;
	
	public GameObject coin3Third;
	public GameObject coin4Third;
	public GameObject coin5Third;

	public GameObject coin3Fourth;
	public GameObject coin4Fourth;
	public GameObject coin5Fourth;

	public GameObject chest1;
	public GameObject chest2;
	public GameObject chest3;

	public GameObject arrow;

	private int score;
	private int highScore;
	private GameObject arrow1;
	private GameObject arrow2;
	/// <summary>
	/// True while a swap is pending; spawning stops until change runs.
	/// </summary>
	private bool changeTime;

	/// <summary>
	/// Record the type of the last spawned coin, matched by name; changeArray uses them to make
	/// that type unlikely next.
	/// </summary>
	private bool lastCoin3;
	private bool lastCoin4;
	private bool lastCoin5;

	/// <summary>
	/// Spawn points at the controller's height; the Vector3 values convert to Vector2 and drop z.
	/// </summary>
	private Vector2 left;
	private Vector2 mid;
	private Vector2 right;

	private int timeCounter;
	private int choice;

	private int coinCounter;
	/// <summary>
	/// Spawn interval in fixed steps; starts at 85 and shrinks toward a floor of 25.
	/// </summary>
	private int insTime;
	private int tresholdNumberOfCoin;
	private int tresholdCounter;
	/// <summary>
	/// Counted spawns to wait before a swap: 16 to 25 at first, then 11 to 20.
	/// </summary>
	private int decideChange;
	private int changeCounter;
	private int changeTimeCounter;
	/// <summary>
	/// Chest pair to mark and swap: 1 is chests 1 and 2, 2 is chests 1 and 3, 3 is chests 2 and 3.
	/// </summary>
	private int secim;

	private int showAd;



	/// <summary>
	/// Static, so it is shared by every Controller and kept across scene loads. Each changeArray
	/// branch writes all nine slots before a slot is read.
	/// </summary>
	private static GameObject[] choiceArray = new GameObject[9];
	// Use this for initialization
	void Start () {
		reklamObjesi = new InterstitialAd ("ca-app-pub-0000000000000000/0000000000");
		AdRequest bayrakReklam = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		reklamObjesi.LoadAd(bayrakReklam);
		showAd = Random.Range (1, 4);
		lastCoin3 = false;
		lastCoin4 = false;
		lastCoin5 = false;
		changeTime = false;
		score = 0;
		// GetInt returns 0 when nothing has been stored under this key.
		highScore = PlayerPrefs.GetInt ("High Score");
		Debug.Log(""+highScore);
		arrow1 = null;
		arrow2 = null;
		secim = Random.Range (1, 4);
		changeTimeCounter = 0;
		decideChange = Random.Range (15, 25);
		changeCounter = 0;
		timeCounter = 0;
		coinCounter = 0;
		tresholdCounter = 0;
		tresholdNumberOfCoin = 15;
		insTime = 85;
		left = new Vector3 (-3.3f, transform.position.y, 0f);
		mid = new Vector3 (0, transform.position.y, 0f);
		right = new Vector3 (3.3f, transform.position.y, 0f);
		
		changeArray (coin3, coin4, coin5);
		makeFirstChoice ();
		

	}

	void FixedUpdate(){
	  
		if (changeTime) {
			changeTimeCounter++;
			// The wait of more than 140 steps matches the over-140 lifetime ArrowDestroyer gives
			// the arrows.
			if(changeTimeCounter > 140){
				changeTimeCounter = 0;
				change();
				changeTime = false;
			}
		} else {
			controller ();
		}

	}

	void Update () {
	
		// GetKey is true for every frame the key is held.
		if (Input.GetKey (KeyCode.Escape)) {
			if(showAd == 2){
			reklamObjesi.Show ();
			}
			Application.LoadLevel("MainMenu");
		}

		
		// Keeps both arrows three units above their chests each frame, using the same pairs as
		// checkChestChanging. Once the arrows are destroyed, Unity's null comparison turns false
		// and tracking stops.
		if(arrow1 != null && arrow2 != null){
			
			switch (secim){
				
				case 1 :
					
					Vector3 pos = chest1.transform.position;
						pos.y = pos.y + 3;
					arrow1.transform.position = pos;
					pos = chest2.transform.position;
					pos.y = pos.y + 3;
					arrow2.transform.position =pos;
					break;
				case 2 :
					
					pos = chest1.transform.position;
					pos.y = pos.y + 3;
					arrow1.transform.position = pos;
					pos = chest3.transform.position;
					pos.y = pos.y + 3;
					arrow2.transform.position =pos;
					break;
				case 3 :
					
					pos = chest2.transform.position;
					pos.y = pos.y + 3;
					arrow1.transform.position = pos;
					pos = chest3.transform.position;
					pos.y = pos.y + 3;
					arrow2.transform.position =pos;
					break;
				
			}
		}
		
	}

	void OnGUI(){
			GUI.color = Color.green;
			GUI.skin.label.fontSize = 45;


		GUI.Label (new Rect (Screen.width * 0.73f, Screen.height * 0.1f, Screen.width * 0.3f, Screen.height * 0.15f), "" + score);

	}

	/// <summary>
	/// Vector3 is a struct, so temp1 and temp2 are copies; the chests move only when the swapped
	/// values are written back.
	/// </summary>
	void changeTwoChests(GameObject ch1, GameObject ch2){
	
		Vector3 temp1 = ch1.transform.position;
		Vector3 temp2 = ch2.transform.position;
		Vector3 tempVec = new Vector3(0f,0f,0f);
		tempVec.x = temp1.x;
		tempVec.y = temp1.y;
		tempVec.z = temp1.z;

		temp1.x = temp2.x;
		temp1.y = temp2.y;
		temp1.z = temp2.z;

		temp2.x = tempVec.x;
		temp2.y = tempVec.y;
		temp2.z = tempVec.z;

		ch1.transform.position = temp1;
		ch2.transform.position = temp2;

	}

	/// <summary>
	/// Runs once per spawn but counts only after coinCounter passes 15. For example, with
	/// decideChange 18 the 19th counted spawn sets changeTime, picks a pair and creates an arrow
	/// above each chosen chest.
	/// </summary>
	void checkChestChanging(){
		if (coinCounter > 15) {

			changeCounter++;
			if(changeCounter > decideChange){
				changeTime = true;
				changeCounter = 0;
				
				secim = Random.Range (1, 4);
				switch (secim){
					
				case 1 :
					
					arrow1 = Instantiate(arrow) as GameObject;
					Vector3 pos = chest1.transform.position;
						pos.y = pos.y + 3;
						arrow1.transform.position = pos;
				
					arrow2 = Instantiate(arrow) as GameObject;
					pos = chest2.transform.position;
					pos.y = pos.y + 3;
					arrow2.transform.position =pos;
					
					
					break;
				case 2 :
					
					arrow1 = Instantiate(arrow) as GameObject;
					pos = chest1.transform.position;
					pos.y = pos.y + 3;
					arrow1.transform.position = pos;
					
					arrow2 = Instantiate(arrow) as GameObject;
					pos = chest3.transform.position;
					pos.y = pos.y + 3;
					arrow2.transform.position =pos;
					
					
					break;
				case 3 :
					
					arrow1 = Instantiate(arrow) as GameObject;
					pos = chest2.transform.position;
					pos.y = pos.y + 3;
					arrow1.transform.position = pos;
					
					arrow2 = Instantiate(arrow) as GameObject;
					pos = chest3.transform.position;
					pos.y = pos.y + 3;
					arrow2.transform.position =pos;
					
					
					break;
				}
			}
		}
	}

	

	void change(){
		// Later waits are shorter: 10 to 19, so a swap starts on the 11th to 20th counted spawn.
		decideChange = Random.Range (10, 20);
		switch (secim){
		
			case 1 :
			
				changeTwoChests(chest1,chest2);
			break;
			case 2 :

				changeTwoChests(chest1,chest3);
			break;
			case 3 :

				changeTwoChests(chest2,chest3);
			break;
		
		}
	}

	void controller(){

		timeCounter++;
		// The counter must exceed insTime, so with 85 a coin spawns on every 86th fixed step.
		if (timeCounter > insTime) {
			timeCounter = 0;

			// Integer Range excludes 9, so choice indexes one of the nine table slots.
			choice = Random.Range(0, 9);

			tresholdCounter++;
			// Every 16th spawn cuts the interval by 5 while insTime is at least 30, so it steps
			// 85, 80, ... 30, 25 and then stays at 25.
			if(tresholdCounter > tresholdNumberOfCoin){
				tresholdCounter = 0;
				if(insTime >= 30){
					insTime-=5; 
				}
			}


			// Tiers by coins spawned so far: 0-15 basic, 16-42 First, 43-76 Second, 77-124 Third,
			// then Fourth. Each tier passes its coin 3, coin 4 and coin 5 in that order.
			if(coinCounter < 16){
			changeArray(coin3, coin4, coin5);
			}
			else if(coinCounter < 43){
			changeArray(coin3First, coin4First, coin5First);
			}
			else if(coinCounter < 77){
				changeArray(coin3Second, coin4Second, coin5Second);
			}
			else if(coinCounter < 125){
				changeArray(coin3Third, coin4Third, coin5Third);
			}
			else {
				changeArray(coin3Fourth, coin4Fourth, coin5Fourth);
			}

			GameObject coin = choiceArray[choice];
			
			instantiateCoin(coin);
			score++;
			
			PlayerPrefs.SetInt ("score", score);
			
			// highScore keeps the value read in Start, so every spawn past it writes the current
			// score again.
			if (score > highScore) {
				PlayerPrefs.SetInt ("High Score", score);
			}
			
			checkChestChanging();
			

			// A name matching none of the three leaves the flags unchanged.
			if(coin.name.Contains("coin 3")){
				lastCoin3 = true;
				lastCoin4 = false;
				lastCoin5 = false;
				
			}
			else if(coin.name.Contains("coin 4")){
				lastCoin3 = false;
				lastCoin4 = true;
				lastCoin5 = false;
				
			}
			else if(coin.name.Contains("coin 5")){
				lastCoin3 = false;
				lastCoin4 = false;
				lastCoin5 = true;
				
			}
			
		}
		
	}

	/// <summary>
	/// With no last coin, each type fills three slots. Otherwise the last spawned type gets one
	/// slot and the other two get four each, so a repeat has a 1 in 9 chance. After a coin 4, for
	/// example, slots 0, 1, 2 and 4 hold the first coin, slot 3 holds the second and slots 5 to 8
	/// hold the third.
	/// </summary>
	void changeArray (GameObject firstCoin, GameObject secondCoin, GameObject thirdCoin){
		
		if (!lastCoin3 && !lastCoin4 && !lastCoin5) {
	
			choiceArray [0] = choiceArray [1] = choiceArray [2] = firstCoin;
			choiceArray [3] = choiceArray [4] = choiceArray [5] = secondCoin;
			choiceArray [6] = choiceArray [7] = choiceArray [8] = thirdCoin;
		}

		else if (lastCoin3) {
		
			choiceArray [0] = firstCoin;
			choiceArray [1] = secondCoin;
			choiceArray [3] = secondCoin;
			choiceArray [4] = secondCoin;
			choiceArray [5] = secondCoin;
			choiceArray [2] = thirdCoin;
			choiceArray [6] = thirdCoin;
			choiceArray [7] = thirdCoin;
			choiceArray [8] = thirdCoin;
		}
		else if (lastCoin4) {

			choiceArray [4] = firstCoin;
			
			choiceArray [0] = firstCoin;
			choiceArray [1] = firstCoin;
			choiceArray [2] = firstCoin;
			choiceArray [3] = secondCoin;
			choiceArray [5] = thirdCoin;
			choiceArray [6] = thirdCoin;
			choiceArray [7] = thirdCoin;
			choiceArray [8] = thirdCoin;


		}
		else {
			
			choiceArray [7] = choiceArray [0] = choiceArray [1] = choiceArray [2] = firstCoin;
			choiceArray [8] = choiceArray [3] = choiceArray [4] = choiceArray [5] = secondCoin;
			choiceArray [6] = thirdCoin;
		}
	


	}

	void instantiateCoin(GameObject coin){
		
		GameObject objectCoin = Instantiate(coin)as GameObject;
		objectCoin.transform.position = mid;
		
		// This count drives the tiers and the start of chest swapping.
		coinCounter++;
	}
	
	/// <summary>
	/// Places one basic coin of each type in the left, middle and right lanes, outside coinCounter
	/// and score. Range(1, 7) picks one of the six orderings, and cases 1 to 6 cover each ordering
	/// once.
	/// </summary>
	void makeFirstChoice(){
		
		choice = Random.Range(1, 7);
		
		GameObject temp = null;
		
		switch (choice)
		{
				
			case 1:
				
				temp = Instantiate(coin4)as GameObject;
				temp.transform.position = left;
				
				
				temp = Instantiate(coin3)as GameObject;
				temp.transform.position = mid;
				
				
				temp = Instantiate(coin5)as GameObject;
				temp.transform.position = right;
				
				break;
				
			case 2:
				
				temp = Instantiate(coin3)as GameObject;
				temp.transform.position = left;
				
				
				temp = Instantiate(coin5)as GameObject;
				temp.transform.position = mid;
				
				
				temp = Instantiate(coin4)as GameObject;
				temp.transform.position = right;
				
				break;
				
			case 3:
				
				temp = Instantiate(coin5)as GameObject;
				temp.transform.position = left;
				
				
				temp = Instantiate(coin3)as GameObject;
				temp.transform.position = mid;
				
				
				temp = Instantiate(coin4)as GameObject;
				temp.transform.position = right;
				
				break;
				
			case 4:
				
				temp = Instantiate(coin3)as GameObject;
				temp.transform.position = left;
				
				
				temp = Instantiate(coin4)as GameObject;
				temp.transform.position = mid;
				
				
				temp = Instantiate(coin5)as GameObject;
				temp.transform.position = right;
				
				break;
				
			case 5:
				
				temp = Instantiate(coin4)as GameObject;
				temp.transform.position = left;
				
				
				temp = Instantiate(coin5)as GameObject;
				temp.transform.position = mid;
				
				
				temp = Instantiate(coin3)as GameObject;
				temp.transform.position = right;
				
				break;
				
			case 6:
				
				temp = Instantiate(coin5)as GameObject;
				temp.transform.position = left;
				
				
				temp = Instantiate(coin4)as GameObject;
				temp.transform.position = mid;
				
				
				temp = Instantiate(coin3)as GameObject;
				temp.transform.position = right;
				
				break;
				
		}
		
	}

}
