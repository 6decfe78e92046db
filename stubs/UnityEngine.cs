//stand-in for the Unity engine: only what the game's scripts and the start call, with its frame loop
//no physics, rendering or sound output
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute { }

	public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android }
	public enum KeyCode { None, Space, Escape }

	public class Object {
		public string name;
		internal bool destroyed;

		//a destroyed object equals null, as in unity
		static bool Dead (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) { return Dead (a) ? Dead (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other && this == other; }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object obj) {
			if (obj == null) return;
			// The object dies at once here, unlike Unity, which destroys it at the end of the
			// frame.
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				GameObject.all.Remove (gameObject);
				gameObject.components.ForEach (Destroy);
			} else if (obj is MonoBehaviour behaviour) {
				behaviour.Call ("OnDisable");
			}
		}

		public static GameObject Instantiate (GameObject original) {
			// This gives an empty object named with "(Clone)" and no copied components, unlike
			// Unity, which copies the whole object.
			return new GameObject (original.name + "(Clone)");
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<MonoBehaviour> components = new List<MonoBehaviour> ();
		public Transform transform = new Transform ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			all.Add (this);
		}

		/// <summary>
		/// Unlike Unity, this sends no OnEnable or OnDisable.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : MonoBehaviour, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			component.Call ("Awake");
			component.Call ("OnEnable");
			return component;
		}
	}

	public class MonoBehaviour : Object {
		class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public float wait; }
		static List<Routine> routines = new List<Routine> ();
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		bool started;

		internal object Call (string method) {
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		public void StartCoroutine (IEnumerator routine) { Run (new Routine { owner = this, body = routine }); }
		public void StartCoroutine (string methodName) { Run (new Routine { owner = this, name = methodName, body = (IEnumerator)Call (methodName) }); }
		public void StopCoroutine (string methodName) { routines.RemoveAll (r => r.owner == this && r.name == methodName); }

		//runs a coroutine to its next yield
		static void Run (Routine routine) {
			routines.Remove (routine);
			if (!routine.body.MoveNext ()) return;
			routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0f;
			routines.Add (routine);
		}

		//one frame: new behaviours start, active ones update, coroutines resume, then a pending level loads
		internal static void Frame (float seconds) {
			Time.unscaledDeltaTime = seconds;
			List<MonoBehaviour> behaviours = GameObject.all.SelectMany (o => o.components).ToList ();
			// Start also runs for inactive objects here, unlike Unity, which waits until the
			// object is active.
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started && !b.destroyed)) {
				behaviour.started = true;
				behaviour.Call ("Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.destroyed && b.gameObject.activeSelf))
				behaviour.Call ("Update");
			foreach (Routine routine in routines.ToList ())
				if ((routine.wait -= Time.deltaTime) < 1e-4f) Run (routine);
			if (Application.level >= 0) Load (Application.level);
		}

		//destroys the scene and has the host build the level
		internal static void Load (int level) {
			Application.level = -1;
			GameObject.all.ToList ().ForEach (Destroy);
			routines.Clear ();
			Application.loadScene (level);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform {
		public Vector3 position;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static float Distance (Vector3 a, Vector3 b) {
			return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	public class AudioSource {
		public bool isPlaying { get; private set; }
		internal bool paused;
		public void Play () { isPlaying = true; paused = false; }
		public void Pause () { paused = isPlaying; isPlaying = false; }
		public void UnPause () { if (paused) Play (); }
		public void Stop () { isPlaying = paused = false; }
	}

	public static class Application {
		public static RuntimePlatform platform;
		public static event Action quitting;
		internal static int level = -1;
		internal static Action<int> loadScene;
		public static void LoadLevel (int index) { level = index; }
		public static void Quit () { quitting?.Invoke (); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static bool HasKey (string key) { return ints.ContainsKey (key); }
		/// <summary>
		/// A missing key throws here, unlike Unity, which returns 0.
		/// </summary>
		public static int GetInt (string key) { return ints[key]; }
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float unscaledDeltaTime;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public static class Input {
		internal static KeyCode down;
		public static bool GetKeyDown (KeyCode key) { return key == down; }
	}
}

namespace UnityEngine.UI {
	public class Text {
		public string text = "";
		//fading is rendering, which this stand-in leaves out
		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) { }
	}
}
