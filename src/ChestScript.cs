/*
 * Keeps a running total on the chest, shows it on a text mesh and reacts to coins entering its
 * trigger. A coin named coin 3, 4 or 5 is added only when the total is already a multiple of that
 * number. Otherwise the replay scene loads.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class ChestScript : MonoBehaviour {
	
	private int value;
	private int targetValue;
	private float x;
	private float y;
	public GameObject text;
	private int showAd;
	private InterstitialAd reklamObjesi;
	// Use this for initialization
	void Start () {
		targetValue = 60000;
		value = 0;
		text.GetComponent<TextMesh> ().text = "" + 0;
		reklamObjesi = new InterstitialAd ("ca-app-pub-0000000000000000/0000000000");
		AdRequest bayrakReklam = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		reklamObjesi.LoadAd(bayrakReklam);
		// Integer Range excludes 4, so this picks 1, 2 or 3, and the ad shows on a loss only for
		// 2.
		showAd = Random.Range (1, 4);
	}
	
	// Update is called once per frame
	void Update () {
		
		x = transform.position.x;
		y = transform.position.y;
		
	}
	void OnTriggerEnter(Collider coll){
		
		if (coll.name.Contains ("coin 3")) {
			// Starting from 0 any coin fits, but after a coin 3 the total 3 turns away a coin 4 or
			// coin 5.
			if (value % 3 == 0) {
				value+=3;
			} 
			else {
				if(showAd == 2){
				reklamObjesi.Show ();
				}
				Application.LoadLevel ("ReplayScene");
			}
		} else if (coll.name.Contains ("coin 4")) {
			if (value % 4 == 0){ 
				value+=4;
			}
			else {
				if(showAd == 2){
				reklamObjesi.Show ();
				}
				Application.LoadLevel ("ReplayScene");
			}
		}  else if (coll.name.Contains ("coin 5")) {
			if (value % 5 == 0) {
				value+=5;
			}
			else {
				if(showAd == 2){
				reklamObjesi.Show ();
				}
				Application.LoadLevel ("ReplayScene");
			}
		}
		
		text.GetComponent<TextMesh>().text = "" + value;
		
	}
}
