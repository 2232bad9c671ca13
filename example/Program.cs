/*
 * Builds the game's scene and drives it from the console. layOut fills the controller's coin
 * fields by reflection and places three chests, and Main loads them into Engine. Main then reads
 * lines: a number runs that many steps, while a key name or "touch X" sets input for one step and
 * clears it afterwards. After each accepted line, screen prints the label, chests, coins and
 * arrows. Reading stops at end of input or once a script asks for a level.
 */
using System;
using System.Globalization;
using UnityEngine;

// Does the engine host's part: lays out the game scene, feeds typed input and runs the steps.
public static class Program {

	static GameObject coin (int value, float speed) {
		GameObject coin = new GameObject ("coin " + value);
		coin.AddComponent<Collider> ().size = new Vector3 (1f, 1f, 0f);
		CoinScript script = coin.AddComponent<CoinScript> ();
		script.value = value;
		script.speed = speed;
		return coin;
	}

	static GameObject chest (int number, float x) {
		GameObject chest = new GameObject ("chest " + number);
		chest.transform.position = new Vector3 (x, -4f, 0f);
		chest.AddComponent<Collider> ().size = new Vector3 (2f, 1f, 0f);
		chest.AddComponent<ChestMovement> ();
		GameObject text = new GameObject ("text " + number);
		text.AddComponent<TextMesh> ();
		chest.AddComponent<ChestScript> ().text = text;
		return chest;
	}

	// The controller and the three chests; the prefabs stay out of the scene, set on the
	// controller's fields by name as the engine's scene file would.
	public static GameObject[] layOut () {
		GameObject controller = new GameObject ("controller");
		controller.transform.position = new Vector3 (0f, 5f, 0f);
		Controller script = controller.AddComponent<Controller> ();
		// Fifteen public fields are filled, named coin, value and tier, with speed tier + 3. For
		// example, tier 2 and value 4 set coin4Second to a coin of speed 5.
		string[] tiers = { "", "First", "Second", "Third", "Fourth" };
		for (int tier = 0; tier < tiers.Length; tier++)
			for (int value = 3; value <= 5; value++)
				typeof (Controller).GetField ("coin" + value + tiers[tier]).SetValue (script, coin (value, tier + 3));
		// The arrow and the coins are left out of the returned array, so they enter the scene only
		// when Instantiate copies them.
		script.arrow = new GameObject ("arrow");
		script.arrow.AddComponent<ArrowDestroyer> ();
		script.chest1 = chest (1, -3.75f);
		script.chest2 = chest (2, 0f);
		script.chest3 = chest (3, 3.75f);
		return new GameObject[] { controller, script.chest1, script.chest2, script.chest3 };
	}

	public static void Main () {
		// Keeps the parsing of "touch X" and the 0.## output on a dot separator, whatever the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Load (layOut ());
		string line;
		// The level check comes first, so no further line is read once a level was requested.
		while (Engine.requestedLevel == null && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			int steps;
			float x;
			KeyCode key;
			if (words.Length == 1 && int.TryParse (words[0], out steps)) {
				for (int i = 0; i < steps && Engine.requestedLevel == null; i++)
					Engine.Step ();
			} else if (words.Length == 2 && words[0] == "touch" && float.TryParse (words[1], out x)) {
				Engine.touches.Add (new Touch { position = new Vector2 { x = x } });
				Engine.Step ();
				Engine.touches.Clear ();
			} else if (words.Length == 1 && Enum.TryParse (words[0], out key)) {
				Engine.keys.Add (key);
				Engine.Step ();
				Engine.keys.Clear ();
			} else {
				// An unrecognised line only prints this hint: the scene neither advances nor is
				// printed.
				Console.WriteLine ("type a number of steps, LeftArrow, RightArrow, Escape or touch X");
				continue;
			}
			Console.WriteLine (screen ());
		}
		if (Engine.requestedLevel != null)
			Console.WriteLine ("the game asks for scene " + Engine.requestedLevel + ", which is not part of this project");
	}

	// The score label, each chest's x and text, each coin in flight and each warning arrow's x.
	static string screen () {
		// Step clears the labels before OnGUI runs, so these are the last step's labels only.
		string shown = "score " + string.Join (" ", Engine.labels);
		foreach (GameObject o in Engine.scene) {
			Vector3 p = o.transform.position;
			if (o.GetComponent<ChestScript> () != null)
				shown += $" | {o.name} x {p.x:0.##} \"{o.GetComponent<ChestScript> ().text.GetComponent<TextMesh> ().text}\"";
			else if (o.GetComponent<CoinScript> () != null)
				shown += $" | coin {o.GetComponent<CoinScript> ().value} at {p.x:0.##}, {p.y:0.##}";
			else if (o.GetComponent<ArrowDestroyer> () != null)
				shown += $" | arrow x {p.x:0.##}";
		}
		return shown;
	}
}
