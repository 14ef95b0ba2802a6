// Stand-in for Unity's engine, written from what this project's scripts call: components, assets and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	// Blank placeholders: a name and nothing to show; a clip is a second of silence.
	public class Texture2D : Object {
	}

	public class AudioClip : Object {
		public float length => 1;
	}

	// Play starts the clip from its beginning and it sounds for its length, or until another clip is
	// set; the pitch is kept, not heard.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		AudioClip playing;
		float started;

		public void Play() {
			playing = clip;
			started = Time.time;
		}

		public float time => Time.time - started;
		public bool isPlaying => playing != null && playing == clip && time < clip.length;
	}

	public class TextMesh : Component {
		public string text;
	}

	public struct Bounds {
		public Vector3 min, max;
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;
		public Bounds bounds;

		public void RecalculateBounds() {
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds { min = min, max = max };
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class AnimationState {
		public float speed = 1, normalizedTime, length = 1;
		internal bool playing;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string clip] => states[clip];

		// The host adds the clips that a model would bring, 1 s long unless it says otherwise.
		public void AddClip(string clip, float length = 1) {
			states[clip] = new AnimationState { length = length };
		}

		// The clip already playing is not rewound; the others stop and rewind.
		public void Play(string clip) {
			foreach (KeyValuePair<string, AnimationState> s in states)
				if (s.Key != clip) {
					s.Value.playing = false;
					s.Value.normalizedTime = 0;
				}
			states[clip].playing = true;
		}

		public void CrossFade(string clip, float fadeLength = 0.3f) {
			Play(clip);
		}

		internal void Advance() {
			foreach (AnimationState s in states.Values)
				if (s.playing)
					s.normalizedTime += Time.fixedDeltaTime * s.speed / s.length;
		}
	}

	// An axis-aligned box at the transform's position, scaled by localScale.
	public class BoxCollider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics {
		// The nearest box on a layer in the mask that the ray enters within maxDistance; a ray that starts
		// inside a box doesn't hit it.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (GameObject go in Engine.live) {
				BoxCollider box = go.Get<BoxCollider>();
				if (box == null || (layerMask & 1 << go.layer) == 0)
					continue;
				Vector3 scale = go.transform.localScale;
				float[] from = Axes(ray.origin - go.transform.position), along = Axes(ray.direction);
				float[] half = Axes(new Vector3(box.size.x * scale.x, box.size.y * scale.y, box.size.z * scale.z) * 0.5f);
				float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
				for (int i = 0; i < 3; i++) {
					if (along[i] == 0) {
						if (Math.Abs(from[i]) > half[i])
							leave = -1;
						continue;
					}
					float a = (-half[i] - from[i]) / along[i], b = (half[i] - from[i]) / along[i];
					enter = Math.Max(enter, Math.Min(a, b));
					leave = Math.Min(leave, Math.Max(a, b));
				}
				if (enter >= 0 && enter <= leave && enter <= maxDistance && enter < nearest) {
					nearest = enter;
					hit.point = ray.origin + ray.direction * enter;
				}
			}
			return nearest < float.PositiveInfinity;
		}

		static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };
	}
}
