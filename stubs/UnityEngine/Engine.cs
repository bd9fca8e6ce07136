// A stand-in for the Unity 4 engine: the player loop, time, input, physics, GUI and saved values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// Runs the level's frames, as the engine's player loop does, a fixed 0.02 seconds each.
	public static class Engine {
		/// <summary>
		/// Exactly one FixedUpdate and physics step per frame while timeScale is above 0, with
		/// deltaTime scaled; Unity instead runs FixedUpdate as often as scaled time has passed its
		/// fixed step, so none or several per frame.
		/// </summary>
		public const float step = 0.02f;
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static string pendingLevel;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static GameObject Prefab (string name) { return new GameObject(name, false); }

		// Destroys the scene and builds the level registered under this name.
		public static void Load (string level) {
			foreach (GameObject g in scene) Kill(g);
			scene.Clear();
			destroys.Clear();
			touching.Clear();
			levels[level]();
		}

		public static void Frame () {
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started) { b.started = true; Send(b, "Start"); }
			Time.deltaTime = step*Time.timeScale;
			if (Time.timeScale > 0) {
				Time.time += Time.deltaTime;
				Send("FixedUpdate");
				Physics.Step();
			}
			Send("Update");
			Send("OnGUI");
			foreach (var d in destroys.Where(d => d.due <= Time.time).ToList()) {
				destroys.Remove(d);
				Kill(d.obj);
			}
			scene.RemoveAll(g => g.dead);
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		public static void Run (float seconds) {
			for (int i = 0; i < Math.Round(seconds/step); i++) Frame();
		}

		// A tap at pixels from the top left, as GUI counts them, for one frame.
		public static void Tap (float x, float y) {
			GUI.tap = new Vector2(x, y);
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Frame();
			GUI.tap = null;
		}

		static void Kill (Object obj) {
			obj.dead = true;
			if (obj is GameObject g) foreach (Component c in g.components) c.dead = true;
		}

		internal static List<MonoBehaviour> Behaviours () {
			return scene.Where(g => !g.dead).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Send (string message) {
			foreach (MonoBehaviour b in Behaviours()) Send(b, message);
		}

		internal static void Send (MonoBehaviour b, string message, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(b, args);
		}

		internal static void Touch (Collider body, Collider trigger, bool overlap) {
			if (!overlap) { touching.Remove((body, trigger)); return; }
			if (!touching.Add((body, trigger))) return;
			// Only the trigger's own behaviours get OnTriggerEnter, and no exit or stay message is
			// ever sent; Unity also sends it to the other collider's object.
			foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>()) Send(b, "OnTriggerEnter", body);
		}
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range (int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range (float min, float max) { return min + (float)random.NextDouble()*(max - min); }
		// A uniformly random rotation.
		public static Quaternion rotation { get {
			double u = random.NextDouble(), a = 2*Math.PI*random.NextDouble(), b = 2*Math.PI*random.NextDouble();
			double s = Math.Sqrt(1 - u), t = Math.Sqrt(u);
			return new Quaternion((float)(s*Math.Sin(a)), (float)(s*Math.Cos(a)), (float)(t*Math.Sin(b)), (float)(t*Math.Cos(b)));
		} }
	}

	public static class Screen {
		public static int width, height;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		/// <summary>
		/// Values last only while the process runs, unlike Unity, which saves them to disk between
		/// runs.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt (string key) { return values.GetValueOrDefault(key); }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void DeleteAll () { values.Clear(); }
	}

	public static class Application {
		// Loads at the end of the frame.
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only prints the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine("open " + url); }
	}

	public static class Input {
		public static Vector3 acceleration, mousePosition;
		public static float horizontal;
		/// <summary>
		/// Returns horizontal exactly as set, without Unity's keyboard smoothing, and 0 for any
		/// other name, where Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis (string axis) { return axis == "Horizontal" ? horizontal : 0; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && GUI.tap != null; }
	}

	public struct LayerMask {
		public int value;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		// Drag, velocity and positions of every rigidbody, then the triggers its sphere starts to overlap.
		internal static void Step () {
			List<GameObject> objects = Engine.scene.Where(g => !g.dead).ToList();
			foreach (GameObject g in objects) {
				Rigidbody body = g.rigidbody;
				if (body == null) continue;
				body.velocity = body.velocity*Math.Max(0, 1 - body.drag*Time.deltaTime);
				g.transform.position += body.velocity*Time.deltaTime;
				SphereCollider sphere = g.GetComponent<SphereCollider>();
				if (sphere == null) continue;
				foreach (GameObject other in objects) {
					SphereCollider trigger = other.GetComponent<SphereCollider>();
					if (other != g && trigger != null && trigger.isTrigger)
						Engine.Touch(sphere, trigger, Vector3.Distance(g.transform.position, other.transform.position) < sphere.radius + trigger.radius);
				}
			}
		}

		// The nearest sphere collider in the mask's layers that the ray meets within distance.
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = new RaycastHit();
			float best = distance;
			Vector3 d = ray.direction.normalized;
			foreach (GameObject g in Engine.scene) {
				SphereCollider sphere = g.GetComponent<SphereCollider>();
				if (g.dead || sphere == null || (layerMask & 1 << g.layer) == 0) continue;
				Vector3 to = g.transform.position - ray.origin;
				float along = Vector3.Dot(to, d), miss = Vector3.Dot(to, to) - along*along, r2 = sphere.radius*sphere.radius;
				if (miss > r2) continue;
				float t = along - (float)Math.Sqrt(r2 - miss);
				if (t < 0) t = along + (float)Math.Sqrt(r2 - miss);
				if (t >= 0 && t <= best) { best = t; hit.transform = g.transform; }
			}
			return hit.transform != null;
		}
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyleState {
		public Color textColor = new Color(1, 1, 1, 1);
	}
	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}
	public class GUIContent {
		public Texture image;
		public GUIContent (Texture image) { this.image = image; }
	}

	// Records what is drawn each frame; a button is pressed by a tap inside it.
	public static class GUI {
		public record Drawn (string kind, Rect rect, string text, Color color);
		public static List<Drawn> drawn = new List<Drawn>();
		internal static Vector2? tap;

		public static void Label (Rect rect, Texture image) { Draw("label", rect, image.name, new Color(1, 1, 1, 1)); }
		public static void Label (Rect rect, GUIContent content, GUIStyle style) { Draw("label", rect, content.image.name, style.normal.textColor); }
		public static void Label (Rect rect, string text, GUIStyle style) { Draw("label", rect, text, style.normal.textColor); }
		public static bool Button (Rect rect, GUIContent content, GUIStyle style) {
			Draw("button", rect, content.image.name, style.normal.textColor);
			if (tap == null || !rect.Contains(tap.Value)) return false;
			tap = new Vector2(-1, -1);
			return true;
		}
		static void Draw (string kind, Rect rect, string text, Color color) { drawn.Add(new Drawn(kind, rect, text, color)); }
	}
}
