// Stand-in for the Unity engine, not Unity's own code: time, input, saved settings, logging and
// scenes, and Host, the player's side of the engine: it registers and loads scenes, runs the frame
// loop, holds the jump button and quits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Input {
		internal static bool held, down, up;

		/// <summary>
		/// Only "Jump" is known here, and any other name gives false, while Unity reports an error
		/// for a button not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown (string buttonName) { return buttonName == "Jump" && down; }
		public static bool GetButtonUp (string buttonName) { return buttonName == "Jump" && up; }
		// The host has no mouse.
		public static bool GetMouseButtonDown (int button) { return false; }
		public static bool GetMouseButtonUp (int button) { return false; }
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return values.TryGetValue (key, out object value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return values.TryGetValue (key, out object value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Debug {
		/// <summary>
		/// The message goes to standard output, not to a log.
		/// </summary>
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Application {
		// Scenes load at once here.
		public static bool isLoadingLevel { get { return false; } }
	}

	public class TooltipAttribute : Attribute {
		/// <summary>
		/// The text is dropped here, while Unity shows it as the field's tooltip in the Inspector.
		/// </summary>
		public TooltipAttribute (string tooltip) {}
	}

	public class HideInInspector : Attribute {}

	public static class Host {
		internal class Call {
			public MonoBehaviour target;
			public string method;
			public double due;
			public int frame;
		}

		// A frame is 0.01 s unless a caller sets another rate.
		public static float frameTime = 0.01f;
		const float fixedTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Call> invokes = new List<Call> ();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)> ();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static bool building;
		internal static double clock, fixedClock;
		internal static int frame, activeScene = -1;

		// The order of registration is the build index.
		public static void AddScene (string name, Action build) {
			scenes.Add ((name, build));
		}

		internal static void Load (int index, object scene) {
			if (index < 0 || index >= scenes.Count) {
				Debug.Log ("Scene '" + scene + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (GameObject root in objects.Where (g => g.transform.parent == null && !g.keep).ToList ()) {
				Destroy (root);
			}
			activeScene = index;
			int first = objects.Count;
			building = true;
			scenes [index].build ();
			building = false;
			foreach (GameObject root in objects.Skip (first).Where (g => g.transform.parent == null).ToList ()) {
				if (root.activeSelf) {
					Activate (root, true);
				}
			}
		}

		// One frame of frameTime real time, in Unity's order. Invokes due at once keep the order they were set in.
		public static void Frame () {
			frame++;
			double step = frameTime * (double)Time.timeScale;
			clock += step;
			Time.time = (float)clock;
			foreach (MonoBehaviour script in Scripts ()) {
				if (!script.started && Live (script)) {
					script.started = true;
					Send (script, "Start");
				}
			}
			while (fixedClock + fixedTime <= clock + 1e-9) {
				fixedClock += fixedTime;
				Time.deltaTime = fixedTime;
				Each ("FixedUpdate");
				Rigidbody2D.Simulate ();
			}
			Time.deltaTime = (float)step;
			Each ("Update");
			// An invoke set during this frame waits for a later one.
			foreach (Call call in invokes.Where (c => c.due <= clock + 1e-9 && c.frame < frame).OrderBy (c => c.due).ToList ()) {
				if (invokes.Remove (call) && call.target.gameObject.activeInHierarchy) {
					Send (call.target, call.method);
				}
			}
			foreach (var entry in routines.ToList ()) {
				if (routines.Contains (entry) && !entry.routine.MoveNext ()) {
					routines.Remove (entry);
				}
			}
			Each ("LateUpdate");
			Input.down = Input.up = false;
		}

		public static void Run (float seconds) {
			for (int i = (int)Math.Round (seconds / frameTime); i > 0; i--) {
				Frame ();
			}
		}

		// Holds or lets go of the jump button; the change is seen in the next frame.
		public static void Jump (bool held) {
			if (Input.held != held) {
				Input.held = held;
				Input.down = held;
				Input.up = !held;
			}
		}

		public static void Quit () {
			foreach (MonoBehaviour script in Scripts ()) {
				Send (script, "OnApplicationQuit");
			}
			foreach (GameObject g in objects) {
				g.destroyed = true;
			}
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
			scenes.Clear ();
			Rigidbody2D.touching.Clear ();
			clock = fixedClock = 0;
			frameTime = 0.01f;
			frame = 0;
			activeScene = -1;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.held = Input.down = Input.up = false;
			Random.generator = new System.Random (1);
		}

		static List<MonoBehaviour> Scripts () {
			return objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		static bool Live (MonoBehaviour script) {
			return script.enabled && script.gameObject.activeInHierarchy;
		}

		static void Each (string message) {
			foreach (MonoBehaviour script in Scripts ()) {
				if (script.started && Live (script)) {
					Send (script, message);
				}
			}
		}

		// Messages are found by name, public or not, as Unity does.
		internal static void Send (MonoBehaviour target, string message, params object[] args) {
			var key = (target.GetType (), message);
			if (!methods.TryGetValue (key, out MethodInfo method)) {
				methods [key] = method = target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (m => m.Name == message && m.GetParameters ().Length == args.Length);
			}
			try {
				method?.Invoke (target, args);
			} catch (TargetInvocationException e) {
				// Unity logs a script's exception and goes on with the frame.
				Console.Error.WriteLine (e.InnerException);
			}
		}

		internal static void SendAll (GameObject target, string message, object arg) {
			if (target.activeInHierarchy) {
				foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour> ().ToList ()) {
					Send (script, message, arg);
				}
			}
		}

		static List<GameObject> Tree (GameObject root, bool inactiveToo) {
			List<GameObject> tree = new List<GameObject> { root };
			foreach (Transform child in root.transform.children) {
				if (inactiveToo || child.gameObject.activeSelf) {
					tree.AddRange (Tree (child.gameObject, inactiveToo));
				}
			}
			return tree;
		}

		internal static void Activate (GameObject root, bool on) {
			foreach (GameObject g in Tree (root, false)) {
				foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour> ().ToList ()) {
					if (g.destroyed) {
						break;
					}
					if (on) {
						Wake (script);
					} else {
						routines.RemoveAll (r => r.owner == script);
						if (script.awake && script.enabled) {
							Send (script, "OnDisable");
						}
					}
				}
			}
		}

		internal static void Wake (MonoBehaviour script) {
			if (!script.awake) {
				script.awake = true;
				Send (script, "Awake");
			}
			if (script.enabled && !script.gameObject.destroyed) {
				Send (script, "OnEnable");
			}
		}

		internal static void Destroy (GameObject root) {
			root.transform.parent = null;
			foreach (GameObject g in Tree (root, true)) {
				g.destroyed = true;
				objects.Remove (g);
			}
			invokes.RemoveAll (c => c.target.gameObject.destroyed);
			routines.RemoveAll (r => r.owner.gameObject.destroyed);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		public static Scene GetActiveScene () {
			return new Scene { buildIndex = Host.activeScene };
		}

		public static void LoadScene (string sceneName) {
			Host.Load (Host.scenes.FindIndex (s => s.name == sceneName), sceneName);
		}

		public static void LoadScene (int sceneBuildIndex) {
			Host.Load (sceneBuildIndex, sceneBuildIndex);
		}
	}
}
