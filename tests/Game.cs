using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes through its typed commands, with a PlayerPrefs file of its
// own, no button held and the same random numbers.
public abstract class Game {
	protected Game() {
		PlayerPrefs.path = Path.GetTempFileName();
		foreach (string button in new[] { "Jump", "Vertical", "FlipButton", "Tab", "Escape", "SoundA", "SoundB", "SoundC", "SoundD" })
			Input.SetButton(button, false);
		Input.SetAxis("Horizontal", 0);
		Random.seed = 1;
		Time.steps = 0;
		Host.Register();
	}

	// Gives back what the last command printed.
	protected static string Do(params string[] commands) {
		string printed = "";
		foreach (string command in commands)
			printed = Host.Command(command);
		return printed;
	}

	// Loads Caverns and clicks Play or Free Ride in the menu.
	protected static void Ride(string button) {
		Engine.Load("Caverns");
		Do("step", "click " + button, "step");
	}

	// Steps until done, or for 500 steps at most.
	protected static void StepUntil(System.Func<bool> done) {
		for (int i = 0; i < 500 && !done(); i++)
			Do("step");
	}

	// Holds Jump on the ground for the given steps, then lets go.
	protected static void Jump(int steps) {
		Do("hold Jump", "step " + steps, "release Jump", "step");
	}

	protected static PlayerScript Player => (PlayerScript)GameObject.Find("Player").GetComponent("PlayerScript");
	protected static string[] Combo => Player.combo.Cast<string>().ToArray();
	protected static string Text(string name) => ((TextMesh)GameObject.Find(name).GetComponent("TextMesh")).text;
	protected static GameObject[] Live(string prefix) => Engine.live.Where(g => g.name.StartsWith(prefix)).ToArray();

	// Puts a copy of a prefab of the cavern (or a live object) ahead of the rider, as the cavern would.
	protected static GameObject Ahead(GameObject thing, float x, float z) {
		GameObject go = thing;
		if (!Engine.live.Contains(go))
			go = (GameObject)Object.Instantiate(thing);
		go.transform.position = new Vector3(Player.thePosition.x + x, 0, Player.thePosition.z + z);
		return go;
	}

	protected static CavernScript Cavern => (CavernScript)GameObject.Find("Main Camera").GetComponent("CavernScript");
}
