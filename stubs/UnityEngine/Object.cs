// Stand-in for the Unity engine, not Unity's own code: the object model that the game's scripts
// run on (game objects, components, activation, Invoke and coroutines), so they build and run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;

		public static void Destroy (Object obj) {
			Host.Destroy ((GameObject)obj);
		}

		// Only root objects are kept across scene loads, as in Unity.
		public static void DontDestroyOnLoad (Object target) {
			((GameObject)target).keep = true;
		}

		// Returns an array of the very type asked for, so callers can cast it.
		public static Object[] FindObjectsOfType (Type type) {
			Component[] found = Host.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
			Array result = Array.CreateInstance (type, found.Length);
			Array.Copy (found, result, found.Length);
			return (Object[])result;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelf = true, keep, destroyed;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) {
				Host.Activate (this, value);
			}
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		// Outside a scene load a new script wakes at once, as in Unity; a scene wakes all of its
		// scripts once it is built, so the builder can fill their fields first.
		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			component.name = name;
			components.Add (component);
			if (component is MonoBehaviour && !Host.building && activeInHierarchy) {
				Host.Wake (component as MonoBehaviour);
			}
			return component;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public bool CompareTag (string tag) {
			return gameObject.tag == tag;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				bool changed = isEnabled != value;
				isEnabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (changed && script != null && script.awake && gameObject.activeInHierarchy) {
					Host.Send (script, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		public void Invoke (string methodName, float time) {
			Host.invokes.Add (new Host.Call { target = this, method = methodName, due = Host.clock + time, frame = Host.frame });
		}

		public void CancelInvoke () {
			Host.invokes.RemoveAll (c => c.target == this);
		}

		public void CancelInvoke (string methodName) {
			Host.invokes.RemoveAll (c => c.target == this && c.method == methodName);
		}

		// Runs to the first yield at once; after that one step a frame.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) {
				Host.routines.Add ((this, routine));
			}
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 position;
		public Quaternion rotation;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children [index];
		}

		public Vector3 right {
			get { double a = rotation.angle * Math.PI / 180; return new Vector3 ((float)Math.Cos (a), (float)Math.Sin (a), 0); }
		}

		public Vector3 up {
			get { double a = rotation.angle * Math.PI / 180; return new Vector3 (-(float)Math.Sin (a), (float)Math.Cos (a), 0); }
		}
	}
}
