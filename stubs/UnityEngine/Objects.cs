// A stand-in for the Unity 4 engine: objects, components and the placeholders for art and sound.
using System;
using System.Collections.Generic;

#pragma warning disable 660, 661
namespace UnityEngine {

	public class Object {
		public string name;
		internal bool dead;

		// A destroyed object reads as null, as in the engine.
		public static bool operator == (Object a, Object b) {
			if ((object)a == null) return (object)b == null || b.dead;
			if ((object)b == null) return a.dead;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }

		public static void Destroy (Object obj, float t = 0) {
			if (obj != null) Engine.destroys.Add((obj, Time.time + t));
		}

		/// <summary>
		/// Copies each component field by field, so references keep pointing at the source's
		/// objects, and a behaviour already started stays marked started and never gets Start;
		/// Unity remaps references inside the copied object and calls Start on the clone.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Component part = original as Component;
			GameObject source = part != null ? part.gameObject : (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.layer = source.layer;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component copy = c.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			Console.WriteLine("Instantiate " + clone.name + " at " + position);
			return part != null ? clone.components.Find(c => c.GetType() == part.GetType()) : clone;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public int layer;
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public GameObject (string name) : this(name, true) { }
		internal GameObject (string name, bool inScene) {
			this.name = name;
			AddComponent<Transform>();
			if (inScene) Engine.scene.Add(this);
		}
		public T AddComponent<T> () where T : Component, new() {
			// Sends no Awake, which Unity calls here at once.
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () where T : Component {
			return (T)components.Find(c => c is T);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		internal Component Copy () { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		// A mass of 1: a force acts over one physics step, an impulse at once.
		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += mode == ForceMode.Impulse ? force : force*Engine.step;
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}
	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Camera : Component {
		public static Camera main { get {
			// Returns the first scene object with a Camera, tag or no tag; Unity's Camera.main
			// looks only at cameras tagged MainCamera.
			foreach (GameObject g in Engine.scene) if (g != null && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
			return null;
		} }
		// Perspective with a 60 degree vertical view; pixels from the bottom left.
		public Ray ScreenPointToRay (Vector3 p) {
			float tan = (float)Math.Tan(Math.PI/6);
			Vector3 local = new Vector3((p.x/Screen.width*2 - 1)*tan*Screen.width/Screen.height, (p.y/Screen.height*2 - 1)*tan, 1);
			return new Ray { origin = transform.position, direction = (transform.rotation*local).normalized };
		}
	}

	public class Animation : Component {
		public void Play (string clip) { Console.WriteLine(gameObject.name + ": animation " + clip); }
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine(gameObject.name + ": sound " + clip.name); }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Console.WriteLine("sound " + clip.name + " at " + position); }
	}
	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class ParticleSystem : Component { }

	public class Material : Object {
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public void SetVector (string key, Vector4 v) { vectors[key] = v; }
		public Vector4 GetVector (string key) { return vectors.GetValueOrDefault(key); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
