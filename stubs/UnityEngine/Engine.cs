// Stand-in for Unity's engine, written from what this project's scripts call: time, input, saved
// preferences, the GUI, level loading and the player loop that the host runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Time {
		public static float fixedDeltaTime = 0.02f;
		internal static int steps;
		public static float fixedTime => steps * fixedDeltaTime;
		public static float time => fixedTime;
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	// Buttons and axes as the host sets them.
	public static class Input {
		static HashSet<string> held = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetButton(string name) => held.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;

		public static void SetButton(string name, bool down) {
			if (down)
				held.Add(name);
			else
				held.Remove(name);
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}
	}

	// Kept as key=value lines in a file, so records and choices outlive a run.
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Read() => !File.Exists(path) ? new Dictionary<string, int>()
			: File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public record struct Drawn(string kind, Rect rect, string text, float alpha);

	// Each call is recorded for the frame so the host can show it; a button is pressed in the frame
	// after the host clicked inside it.
	public static class GUI {
		public static Color color = new Color(1, 1, 1, 1);
		public static List<Drawn> drawn = new List<Drawn>();
		public static Vector2? click;

		public static void Label(Rect rect, string text) {
			drawn.Add(new Drawn("label", rect, text, color.a));
		}

		public static void DrawTexture(Rect rect, Texture2D texture) {
			drawn.Add(new Drawn("texture", rect, texture?.name, color.a));
		}

		public static bool Button(Rect rect, string text) {
			drawn.Add(new Drawn("button", rect, text, color.a));
			return click is Vector2 p && p.x >= rect.x && p.x <= rect.x + rect.width && p.y >= rect.y && p.y <= rect.y + rect.height;
		}
	}

	public static class Application {
		// Carried out at the end of the step.
		public static void LoadLevel(string name) {
			Engine.pending = name;
		}
	}

	// The engine's own part: the scenes that the host registers and the player loop, one call a step.
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> live = new List<GameObject>();
		internal static List<GameObject> dying = new List<GameObject>();
		internal static string pending;

		// Every object leaves the scene and the scene registered under the name is built.
		public static void Load(string name) {
			live.Clear();
			dying.Clear();
			pending = null;
			scenes[name]();
		}

		// A prefab is not live: it is not found, run or shown; only its clones are.
		public static GameObject Prefab(GameObject go) {
			foreach (GameObject g in go.Tree())
				live.Remove(g);
			return go;
		}

		public static void Step() {
			List<MonoBehaviour> all = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in all)
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in all)
				Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in all)
				Call(b, "Update");
			foreach (GameObject go in live)
				go.animation?.Advance();
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in all)
				Call(b, "OnGUI");
			GUI.click = null;
			Time.steps++;
			foreach (GameObject go in dying) {
				go.transform.parent?.children.Remove(go.transform);
				foreach (GameObject g in go.Tree())
					live.Remove(g);
			}
			dying.Clear();
			if (pending != null)
				Load(pending);
		}

		// The engine calls these private methods by reflection.
		static void Call(MonoBehaviour b, string method) {
			try {
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
