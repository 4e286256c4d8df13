// Stand-in for Unity (UnityEngine): the scene's objects and components, with only what the game's scripts and the start use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed or missing object is false, as in Unity.
		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		// Takes effect at the end of the frame.
		public static void Destroy (Object o) { Application.doomed.Add(o); }

		// Copies the object with its components and their field values into the live scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original, copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.components.Clear();
			foreach (Component c in source.components) copy.Attach(c.Copy());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object FindObjectOfType (Type type) => GameObject.scene.Select(g => g.GetComponent(type)).FirstOrDefault(c => c);
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public List<Component> components = new List<Component>();

		public GameObject (string name, params Type[] components) {
			this.name = name;
			AddComponent(typeof(Transform));
			foreach (Type type in components) AddComponent(type);
			scene.Add(this);
		}

		public Component AddComponent (Type type) => Attach((Component)Activator.CreateInstance(type));
		internal Component Attach (Component c) { c.gameObject = this; components.Add(c); return c; }
		public Component GetComponent (Type type) => components.Find(type.IsInstanceOfType);
		public Component GetComponent (string type) => components.Find(c => c.GetType().Name == type);
		public static GameObject[] FindGameObjectsWithTag (string tag) => scene.FindAll(g => g.tag == tag).ToArray();
		public Transform transform => (Transform)GetComponent(typeof(Transform));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		internal Component Copy () => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		// Calls the script's own method of that name, private or not, as Unity's messages do; an exception is printed and the frame goes on.
		internal void Send (string message, params object[] args) {
			try {
				GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(GetType().Name + "." + message + ": " + e.InnerException);
			}
		}
	}

	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		// The game turns things in the xy plane only.
		public Vector3 right {
			get => rotation * new Vector3(1, 0, 0);
			set => rotation = Quaternion.AngleAxis((float)(Math.Atan2(value.y, value.x) * 180 / Math.PI), Vector3.forward);
		}

		public void RotateAroundLocal (Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle * 180 / (float)Math.PI, axis); }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {}

	public class Collision {
		public GameObject gameObject;
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		// "_MainTex" is the one texture here: its offset is the main texture's.
		public void SetTextureOffset (string propertyName, Vector2 offset) { mainTextureOffset = offset; }
		public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor (string propertyName) => colors.GetValueOrDefault(propertyName);
	}

	// No sound device here: playing does nothing.
	public class AudioSource : Component {
		public void Play () {}
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {}
	}

	// A perspective camera, 60 degrees high, looking along +z from its position.
	public class Camera : Component {
		public static Camera mainCamera => (Camera)FindObjectOfType(typeof(Camera));

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float unit = 2 * p.z * (float)Math.Tan(Math.PI / 6) / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
	}
}
