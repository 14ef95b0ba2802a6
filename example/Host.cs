// The example host: builds the two scenes in code as the engine would load them, runs the player
// loop and takes typed commands, one a line, until the input ends.
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Register has to run before Load, which looks the scene up by name. A name that has no
	/// registered scene makes that lookup throw, and with no argument the run starts on Splash.
	/// </summary>
	public static void Main(string[] args) {
		Register();
		Engine.Load(args.Length > 0 ? args[0] : "Splash");
		string line;
		// ReadLine gives null at the end of the input, which ends the run, and each command's
		// printout is written as soon as the command is done.
		while ((line = System.Console.ReadLine()) != null)
			System.Console.Write(Command(line));
	}

	public static void Register() {
		Engine.scenes["Splash"] = Splash;
		Engine.scenes["Caverns"] = Caverns;
	}

	// Carries out one command and gives back what it prints.
	public static string Command(string line) {
		// A count of 2 keeps everything after the first space in one piece, so "click Free Ride"
		// gives the command click and the argument "Free Ride".
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		string[] axis = rest.Split(' ');
		// A bare step keeps n at 1. A failed TryParse leaves n at 0 and fails the guard as well,
		// so the line falls through to the unknown-command reply. "step -3" parses, runs no step
		// and still prints the frame.
		int n = 1;
		float value = 0;
		switch (words[0]) {
			case "step" when rest == "" || int.TryParse(rest, out n):
				for (int i = 0; i < n; i++)
					Engine.Step();
				return Frame();
			// The guard covers both words, so hold or release with no name is rejected.
			case "hold" or "release" when rest != "":
				Input.SetButton(rest, words[0] == "hold");
				return "";
			// The invariant culture reads "0.5" the same way whatever the machine's locale.
			case "axis" when axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value):
				Input.SetAxis(axis[0], value);
				return "";
			case "seed" when int.TryParse(rest, out n):
				// A new seed restarts the generator, so the same seed and the same commands repeat
				// a run.
				Random.seed = n;
				return "";
			case "click":
				// Only buttons drawn by the last step's OnGUI can be clicked. The click goes to
				// the button's centre: a button at x 10, y 20 that is 100 by 40 is clicked at (60,
				// 40). GUI.Button reports the press in the next step, which clears it at its end.
				foreach (Drawn d in GUI.drawn)
					if (d.kind == "button" && d.text == rest) {
						GUI.click = new Vector2(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
						return "";
					}
				return "the last frame shows no button " + rest + "\n";
		}
		return "unknown command, or a bad argument: " + line + "\n";
	}

	// The screen as text: the GUI calls of the last step, then each live object and what it shows.
	static string Frame() {
		// Textures print their alpha to two places, as in "texture frame2 1.00", while other calls
		// print their kind and text.
		StringBuilder s = new StringBuilder();
		foreach (Drawn d in GUI.drawn)
			s.AppendLine(d.kind == "texture" ? string.Format(CultureInfo.InvariantCulture, "texture {0} {1:0.00}", d.text, d.alpha) : d.kind + " " + d.text);
		// Objects come in Engine.live order, that is creation order, and each position is printed
		// by Vector3.ToString.
		foreach (GameObject go in Engine.live) {
			s.Append(go.name + " " + go.transform.position);
			if (go.GetComponent("TextMesh") is TextMesh text)
				s.Append(" \"" + text.text + "\"");
			if (go.renderer != null && !go.renderer.enabled)
				s.Append(" hidden");
			if (go.GetComponent("Camera") is Camera cam && !cam.enabled)
				s.Append(" off");
			if (go.GetComponent("AudioSource") is AudioSource audio && audio.isPlaying)
				s.Append(string.Format(CultureInfo.InvariantCulture, " sound {0} pitch {1:0.00}", audio.clip?.name, audio.pitch));
			s.AppendLine();
		}
		return s.ToString();
	}

	static void Splash() {
		Placeholders(new GameObject("Splash").AddComponent<SplashScript>());
	}

	/// <summary>
	/// The order of creation here is the order of Engine.live, so it is also the order of the Start
	/// and Update calls in each step and of the lines in Frame. The player comes first.
	/// </summary>
	static void Caverns() {
		GameObject player = new GameObject("Player");
		Placeholders(player.AddComponent<PlayerScript>());
		player.AddComponent<AudioSource>();
		Child(player, "PlayerChara").AddComponent<Renderer>();
		Child(player, "PlayerBoard").AddComponent<Renderer>();
		// The clips are added by name because Animation.Play looks each one up by its name.
		Animation moves = Child(player, "boarder").AddComponent<Animation>();
		foreach (string clip in new[] { "idle", "jump", "crouch", "crouchL", "crouchR", "steerLeft", "steerRight", "kickflip", "trickx" })
			moves.AddClip(clip);
		// The position is set after the children are made, and their local offsets stay zero, so
		// they move with the player to y 0.5.
		player.transform.position = new Vector3(0, 0.5f, 0);

		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CamScript>();
		CavernScript cavern = cam.AddComponent<CavernScript>();
		// Prefab takes the object and its children out of the live list, so only copies made from
		// it run and show.
		cavern.floorPiece = Engine.Prefab(new GameObject("Floor"));
		cavern.pillarPiece = Pillar("Pillar");
		cavern.pillarPieceB = Pillar("PillarLit");

		GameObject gui = new GameObject("GUI Camera");
		gui.AddComponent<Camera>();
		gui.AddComponent<GuiCamScript>();
		CardManagerScript cards = Child(gui, "Cards").AddComponent<CardManagerScript>();
		// Each public GameObject field of CardManagerScript gets its own prefab, named after the
		// field and carrying a CardScript.
		foreach (FieldInfo f in cards.GetType().GetFields())
			if (f.FieldType == typeof(GameObject)) {
				GameObject card = new GameObject(f.Name);
				card.AddComponent<CardScript>();
				f.SetValue(cards, Engine.Prefab(card));
			}
		foreach (string text in new[] { "textMultiplier", "textCombo", "textScore" })
			Child(gui, text).AddComponent<TextMesh>();

		// Low boxes beside the start line that the rider can ride up onto.
		for (int z = 100; z <= 300; z += 100) {
			GameObject ramp = new GameObject("Ramp");
			ramp.AddComponent<RampScript>();
			Box(ramp, 8, new Vector3(20, 1, 10));
			ramp.transform.position = new Vector3(-20, 0, z);
		}

		GameObject lava = new GameObject("Lava");
		lava.AddComponent<Renderer>();
		lava.AddComponent<LavaScript>();
		lava.AddComponent<ConstantMovement>();
		new GameObject("Shadow").AddComponent<ShadowScript>();
		GameObject dungeon = new GameObject("Dungeon");
		dungeon.AddComponent<MeshFilter>();
		dungeon.AddComponent<DungeonGen>();
	}

	// A tall pillar; the lit one has a lamp, Tube.002, and around it the heat that singes.
	static GameObject Pillar(string name) {
		GameObject pillar = new GameObject(name);
		Box(pillar, 8, new Vector3(2, 100, 2));
		if (name == "Pillar")
			pillar.AddComponent<PillarScript>();
		else {
			pillar.AddComponent<PillarLitScript>();
			Child(pillar, "Tube.002").AddComponent<Renderer>();
			Box(Child(pillar, "Heat"), 9, new Vector3(8, 100, 8));
		}
		return Engine.Prefab(pillar);
	}

	/// <summary>
	/// Physics.Raycast tests the layer against its mask and scales the size by the object's
	/// localScale.
	/// </summary>
	static void Box(GameObject go, int layer, Vector3 size) {
		go.layer = layer;
		go.AddComponent<BoxCollider>().size = size;
	}

	/// <summary>
	/// Setting the parent keeps the child's world position, which is the origin. The child
	/// therefore sits on its parent only while the parent is at the origin, as each parent here
	/// still is when its children are made.
	/// </summary>
	static GameObject Child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// Blank textures and sounds, named after the fields that a scene would fill.
	static void Placeholders(MonoBehaviour script) {
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(AudioClip)) {
				Object placeholder = (Object)System.Activator.CreateInstance(f.FieldType);
				placeholder.name = f.Name;
				f.SetValue(script, placeholder);
			}
	}
}
