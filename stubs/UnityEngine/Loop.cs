// Stand-in for Unity (UnityEngine): the player loop, levels, and box physics in x and y.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		// The start registers a builder for each level name.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevelName;
		public static bool quit;
		internal static string nextLevel;
		internal static List<Object> doomed = new List<Object>();

		public static void LoadLevel (string name) { nextLevel = name; }
		public static void Quit () { quit = true; }

		// One frame: Start on new behaviours, Update, physics, OnGUI, then what was destroyed goes and a level asked for replaces the scene.
		public static void Frame () {
			List<MonoBehaviour> behaviours = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in behaviours) b.Send("Update");
			Physics.Simulate();
			GUI.screen.Clear();
			foreach (MonoBehaviour b in behaviours) {
				GUI.color = Color.white;
				b.Send("OnGUI");
			}
			GUI.clicked = GUI.typed = null;
			Input.down.Clear();
			if (nextLevel != null) doomed.AddRange(GameObject.scene);
			foreach (Object o in doomed) {
				o.destroyed = true;
				if (o is GameObject g && GameObject.scene.Remove(g)) g.components.ForEach(c => c.destroyed = true);
			}
			doomed.Clear();
			if (nextLevel == null) return;
			loadedLevelName = nextLevel;
			nextLevel = null;
			levels[loadedLevelName]();
		}
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision (Collider a, Collider b) {
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		// Moves each rigidbody by its velocity, then sends the contacts that begin this frame between the boxes of the colliders' localScale.
		internal static void Simulate () {
			foreach (GameObject g in GameObject.scene.Where(g => g.rigidbody)) g.transform.position += g.rigidbody.velocity * Time.deltaTime;
			ignored.RemoveWhere(pair => !pair.Item1 || !pair.Item2);
			List<Collider> colliders = GameObject.scene.Select(g => g.collider).Where(c => c).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) for (int j = i + 1; j < colliders.Count; j++) {
				Collider a = colliders[i], b = colliders[j];
				Vector3 d = a.transform.position - b.transform.position, sa = a.transform.localScale, sb = b.transform.localScale;
				float overlapX = (Math.Abs(sa.x) + Math.Abs(sb.x)) / 2 - Math.Abs(d.x), overlapY = (Math.Abs(sa.y) + Math.Abs(sb.y)) / 2 - Math.Abs(d.y);
				if (overlapX <= 0 || overlapY <= 0 || ignored.Contains((a, b))) continue;
				now.Add((a, b));
				if (touching.Contains((a, b))) continue;
				if (a.isTrigger || b.isTrigger) {
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
					continue;
				}
				Bounce(a, b, overlapX < overlapY);
				Bounce(b, a, overlapX < overlapY);
				Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
				Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
			}
			touching = now;
		}

		// A moving rigidbody that meets a collider with no rigidbody: the velocity across the shallower overlap flips.
		static void Bounce (Collider mover, Collider other, bool acrossX) {
			if (!mover.rigidbody || other.rigidbody) return;
			Vector3 v = mover.rigidbody.velocity;
			if (acrossX) v.x = -v.x; else v.y = -v.y;
			mover.rigidbody.velocity = v;
		}

		static void Send (Collider to, string message, object argument) {
			foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>()) b.Send(message, argument);
		}
	}
}
