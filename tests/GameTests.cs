/*
 * Runs the game's scripts on Engine under xUnit. Each test starts from a fresh Program.layOut and
 * loads only the objects it needs. It then drives steps and input itself, and checks positions,
 * chest texts, labels, PlayerPrefs and the requested level. Parallel runs are disabled because
 * Engine's lists and the PlayerPrefs file are shared by every test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test lays out the scene as the example program does and runs the real scripts on the stand-in.
public class GameTests {
	GameObject controller, chest1, chest2, chest3;
	Controller script;

	public GameTests () {
		// xUnit builds a new instance per test, so each test starts with no saved scores.
		File.Delete ("PlayerPrefs.txt");
		GameObject[] scene = Program.layOut ();
		controller = scene[0];
		chest1 = scene[1];
		chest2 = scene[2];
		chest3 = scene[3];
		script = controller.GetComponent<Controller> ();
	}

	static void steps (int count) {
		for (int i = 0; i < count; i++)
			Engine.Step ();
	}

	static void press (KeyCode key) {
		Engine.keys.Add (key);
		Engine.Step ();
		Engine.keys.Clear ();
	}

	static GameObject[] coins () {
		return Engine.scene.Where (o => o.GetComponent<CoinScript> () != null).ToArray ();
	}

	static GameObject[] arrows () {
		return Engine.scene.Where (o => o.GetComponent<ArrowDestroyer> () != null).ToArray ();
	}

	static string text (GameObject chest) {
		return chest.GetComponent<ChestScript> ().text.GetComponent<TextMesh> ().text;
	}

	/// <summary>
	/// Placing the copy on the chest makes their boxes overlap, so this one step delivers
	/// OnTriggerEnter to both.
	/// </summary>
	static void drop (GameObject prefab, GameObject chest) {
		GameObject coin = (GameObject) Object.Instantiate (prefab);
		coin.transform.position = chest.transform.position;
		Engine.Step ();
	}

	[Fact]
	public void chestSlidesOneLaneAtATimeAndNeverPastTheEdge () {
		// One left press from 0 is expected to reach -3.75 within 10 steps, and a second press at
		// the edge to leave it there. After a touch at x 600, a left press three steps later is
		// expected to leave the chest at 0.
		Engine.Load (chest2);
		press (KeyCode.LeftArrow);
		steps (10);
		Assert.Equal (-3.75f, chest2.transform.position.x, 3);
		press (KeyCode.LeftArrow);
		steps (10);
		Assert.Equal (-3.75f, chest2.transform.position.x, 3);
		Engine.touches.Add (new Touch { position = new Vector2 { x = 600f } });
		Engine.Step ();
		Engine.touches.Clear ();
		steps (2);
		press (KeyCode.LeftArrow);
		steps (20);
		Assert.Equal (0f, chest2.transform.position.x, 3);
	}

	[Fact]
	public void coinFallsAndIsGoneOnceItTouches () {
		// coin3 has speed 3, so one step of 0.02 lowers it 0.06, to -2.06. The boxes touch once
		// the gap to the chest at -4 is under 1, about 17 steps later, which is within the 20 run.
		GameObject coin = script.coin3;
		coin.transform.position = new Vector3 (0f, -2f, 0f);
		Engine.Load (coin, chest2);
		Engine.Step ();
		Assert.Equal (-2.06f, coin.transform.position.y, 3);
		steps (20);
		Assert.DoesNotContain (coin, Engine.scene);
	}

	[Fact]
	public void chestTakesOnlyCoinsThatDivideItsTotal () {
		// Totals carry over between drops: 3 on an empty chest, then 3 more, make 6. Then 4 or 5
		// on 6, and 3 on 5, are each expected to request ReplayScene.
		Engine.Load (chest2, chest3);
		drop (script.coin3, chest2);
		Assert.Equal ("3", text (chest2));
		drop (script.coin3, chest2);
		drop (script.coin5, chest3);
		Assert.Equal ("6", text (chest2));
		Assert.Equal ("5", text (chest3));
		Assert.Null (Engine.requestedLevel);
		foreach ((GameObject coin, GameObject chest) in new[] { (script.coin4, chest2), (script.coin5, chest2), (script.coin3, chest3) }) {
			// Resetting before each drop checks every drop on its own.
			Engine.requestedLevel = null;
			drop (coin, chest);
			Assert.Equal ("ReplayScene", Engine.requestedLevel);
		}
	}

	[Fact]
	public void controllerStartsWithOneCoinOfEachValueInEachLane () {
		Engine.Load (controller);
		Engine.Step ();
		// Coins are expected in lanes -3.3, 0 and 3.3 at the controller's height of 5. The 300
		// fresh layouts must show all 6 orders of the three values.
		Assert.Equal (new[] { -3.3f, 0f, 3.3f }, coins ().Select (c => c.transform.position.x));
		Assert.All (coins (), c => Assert.Equal (5f, c.transform.position.y));
		Assert.Equal (new[] { 3, 4, 5 }, coins ().Select (c => c.GetComponent<CoinScript> ().value).OrderBy (v => v));
		HashSet<string> orders = new HashSet<string> ();
		for (int i = 0; i < 300; i++) {
			Engine.Load (Program.layOut ()[0]);
			Engine.Step ();
			orders.Add (string.Concat (coins ().Select (c => c.GetComponent<CoinScript> ().value)));
		}
		Assert.Equal (6, orders.Count);
	}

	[Fact]
	public void controllerSpawnsInTheMiddleKeepsScoresAndSpeedsUp () {
		// With a saved high score of 2, the fourth coin is expected on step 86, and High Score 3
		// by step 258. Label 16 with speed 3 is expected at step 1376, and label 17 with speed 4
		// at step 1457.
		PlayerPrefs.SetInt ("High Score", 2);
		Engine.Load (controller);
		steps (85);
		Assert.Equal (3, coins ().Length);
		Engine.Step ();
		Assert.Equal (4, coins ().Length);
		Assert.Equal (new Vector3 (0f, 5f, 0f), coins ().Last ().transform.position);
		Assert.Equal (new[] { "1" }, Engine.labels);
		Assert.Equal (1, PlayerPrefs.GetInt ("score"));
		Assert.Equal (2, PlayerPrefs.GetInt ("High Score"));
		steps (86 * 2);
		Assert.Equal (3, PlayerPrefs.GetInt ("High Score"));
		steps (86 * 13);
		Assert.Equal (new[] { "16" }, Engine.labels);
		Assert.Equal (3f, coins ().Last ().GetComponent<CoinScript> ().speed);
		steps (80);
		Assert.Equal (new[] { "16" }, Engine.labels);
		Engine.Step ();
		Assert.Equal (new[] { "17" }, Engine.labels);
		Assert.Equal (4f, coins ().Last ().GetComponent<CoinScript> ().speed);
	}

	[Fact]
	public void twoChestsSwapAfterArrowsThatFollowThem () {
		Engine.Load (controller, chest1, chest2, chest3);
		for (int i = 0; i < 5000 && arrows ().Length == 0; i++)
			Engine.Step ();
		// Marked chests are those with an arrow exactly 3 above them. The arrows are expected to
		// follow them, and the chests to swap on the 140th step after the press, when the arrows
		// go.
		GameObject[] marked = new[] { chest1, chest2, chest3 }.Where (c => arrows ().Any (a =>
			a.transform.position.x == c.transform.position.x && a.transform.position.y == c.transform.position.y + 3)).ToArray ();
		Assert.Equal (2, marked.Length);
		press (KeyCode.LeftArrow);
		steps (10);
		Assert.All (arrows (), a => Assert.Contains (marked, c => a.transform.position.x == c.transform.position.x));
		float[] before = marked.Select (c => c.transform.position.x).ToArray ();
		steps (129);
		Assert.Equal (before, marked.Select (c => c.transform.position.x));
		Assert.Equal (2, arrows ().Length);
		Engine.Step ();
		Assert.Equal (before.Reverse (), marked.Select (c => c.transform.position.x));
		Assert.Empty (arrows ());
	}

	[Fact]
	public void escapeLeavesForTheMainMenu () {
		Engine.Load (controller);
		press (KeyCode.Escape);
		Assert.Equal ("MainMenu", Engine.requestedLevel);
	}
}
