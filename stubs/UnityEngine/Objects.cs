// Stand-in for Unity's engine, written from what this project's scripts call: objects, components and the transform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		// A deep copy with children, components and their fields, named "NAME(Clone)" and live in the scene.
		public static Object Instantiate(Object original) {
			GameObject clone = Copy((GameObject)original, null);
			clone.name += "(Clone)";
			return clone;
		}

		static GameObject Copy(GameObject from, Transform parent) {
			GameObject go = (GameObject)from.MemberwiseClone();
			go.components = from.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			foreach (Component c in go.components)
				c.gameObject = go;
			go.transform.children = new List<Transform>();
			go.transform.parentTransform = parent;
			parent?.children.Add(go.transform);
			Engine.live.Add(go);
			foreach (Transform child in from.transform.children)
				Copy(child.gameObject, go.transform);
			return go;
		}

		// The object and its children leave the scene at the end of the step.
		public static void Destroy(Object obj) {
			Engine.dying.Add((GameObject)obj);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public int layer;

		// A new object joins the running scene.
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.live.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public Renderer renderer => Get<Renderer>();
		public Animation animation => Get<Animation>();
		internal T Get<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		public static GameObject Find(string name) => Engine.live.Find(g => g.name == name);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Camera camera => gameObject.Get<Camera>();
		public AudioSource audio => gameObject.Get<AudioSource>();
		public Animation animation => gameObject.animation;
		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		Vector3 local;
		Turn turn = Turn.none;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		Turn worldTurn => parentTransform == null ? turn : parentTransform.worldTurn * turn;

		public Vector3 localPosition { get => local; set => local = value; }

		// The parent's position plus the local offset turned by the parent's rotation.
		public Vector3 position {
			get => parentTransform == null ? local : parentTransform.position + parentTransform.worldTurn.Apply(local);
			set => local = parentTransform == null ? value : parentTransform.worldTurn.inverse.Apply(value - parentTransform.position);
		}

		public Vector3 localEulerAngles { set => turn = Turn.Euler(value); }
		public Vector3 eulerAngles { get => worldTurn.angles; set => turn = parentTransform == null ? Turn.Euler(value) : parentTransform.worldTurn.inverse * Turn.Euler(value); }

		// Setting the parent keeps the world position.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		// Moves along the object's own turned axes.
		public void Translate(float x, float y, float z) {
			position += worldTurn.Apply(new Vector3(x, y, z));
		}

		public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
	}
}
