// Stand-in for Unity's player loop, the host side of the engine: it builds a level with the loader
// registered under its name, keeps prefabs out of the scene, copies objects for Instantiate, sends
// messages, runs frames and takes the host's keys and axes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static string pendingLevel;
		internal static bool loading;

		static Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		static List<Routine> routines = new List<Routine> ();
		static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static int frameCount;

		public static void AddLevel (string name, Action build)
		{
			levels [name] = build;
		}

		/// <summary>
		/// Every object goes, the level's loader builds it again, then its active objects wake.
		/// </summary>
		public static void LoadLevel (string name)
		{
			foreach (GameObject obj in objects) {
				MarkDestroyed (obj);
			}
			objects.Clear ();
			routines.Clear ();
			destroys.Clear ();
			Physics2D.Reset ();
			pendingLevel = null;
			loading = true;
			levels [name] ();
			loading = false;
			foreach (GameObject obj in SceneObjects ()) {
				foreach (Component component in obj.components.ToArray ()) {
					Awake (component);
				}
			}
		}

		/// <summary>
		/// Takes the object and its children out of the scene: it wakes only as a copy.
		/// </summary>
		public static GameObject Prefab (GameObject obj)
		{
			obj.prefab = true;
			return obj;
		}

		public static void SetKey (KeyCode key, bool pressed)
		{
			if (pressed && Input.held.Add (key)) {
				Input.down.Add (key);
			} else if (!pressed && Input.held.Remove (key)) {
				Input.up.Add (key);
			}
		}

		public static void SetAxis (string axisName, float value)
		{
			Input.axes [axisName] = value;
		}

		internal static bool InScene (GameObject obj)
		{
			Transform root = obj.transform;
			while (root.parent != null) {
				root = root.parent;
			}
			return !obj.destroyed && !root.gameObject.prefab;
		}

		public static List<Component> Components (GameObject obj)
		{
			return obj.components;
		}

		/// <summary>
		/// The active objects of the scene, in the order they were made.
		/// </summary>
		public static List<GameObject> SceneObjects ()
		{
			return objects.FindAll (obj => InScene (obj) && obj.activeInHierarchy);
		}

		/// <summary>
		/// One frame: Start where due, Update, coroutines, FixedUpdate, physics, destroys, then a
		/// level load if one was asked for.
		/// </summary>
		public static void Step ()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			List<GameObject> scene = StartDue ();
			Each (scene, "Update");
			foreach (Routine routine in routines.ToArray ()) {
				if (routine.frame < frameCount && Time.time >= routine.resumeAt) {
					Advance (routine);
				}
			}
			Each (StartDue (), "FixedUpdate");
			Physics2D.Step (Time.deltaTime);
			foreach (KeyValuePair<GameObject, float> due in destroys.FindAll (d => d.Value <= Time.time)) {
				destroys.Remove (due);
				MarkDestroyed (due.Key);
			}
			objects.RemoveAll (obj => obj.destroyed);
			routines.RemoveAll (routine => routine.owner.destroyed);
			Input.down.Clear ();
			Input.up.Clear ();
			if (pendingLevel != null) {
				LoadLevel (pendingLevel);
			}
		}

		// What was made or shown since the last call wakes and starts before it first updates or
		// meets anything in the physics step.
		static List<GameObject> StartDue ()
		{
			List<GameObject> scene = SceneObjects ();
			foreach (MonoBehaviour behaviour in Behaviours (scene)) {
				Awake (behaviour);
				if (!behaviour.started && behaviour.enabled) {
					behaviour.started = true;
					Call (behaviour, "Start", null);
				}
			}
			return scene;
		}

		static List<MonoBehaviour> Behaviours (List<GameObject> scene)
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
			foreach (GameObject obj in scene) {
				foreach (Component component in obj.components) {
					if (component is MonoBehaviour) {
						behaviours.Add ((MonoBehaviour)component);
					}
				}
			}
			return behaviours;
		}

		static void Each (List<GameObject> scene, string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours (scene)) {
				if (behaviour.started && behaviour.enabled && !behaviour.destroyed) {
					Call (behaviour, message, null);
				}
			}
		}

		internal static void Awake (Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !behaviour.awoken) {
				behaviour.awoken = true;
				Call (behaviour, "Awake", null);
			}
		}

		static void MarkDestroyed (GameObject obj)
		{
			obj.destroyed = true;
			foreach (Component component in obj.components) {
				component.destroyed = true;
			}
			foreach (Transform child in obj.transform.children) {
				MarkDestroyed (child.gameObject);
			}
		}

		internal static void Destroy (GameObject obj, float delay)
		{
			destroys.Add (new KeyValuePair<GameObject, float> (obj, Time.time + delay));
		}

		/// <summary>
		/// Calls the method on every script of the object that has it; a missing required receiver
		/// logs an error.
		/// </summary>
		internal static void Send (GameObject obj, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component component in obj.components.ToArray ()) {
				if (component is MonoBehaviour) {
					received |= Call (component, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		static bool Call (Component component, string methodName, object value)
		{
			MethodInfo method;
			Type type = component.GetType ();
			if (!methods.TryGetValue ((type, methodName), out method)) {
				method = type.GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods [(type, methodName)] = method;
			}
			if (method == null) {
				return false;
			}
			try {
				method.Invoke (component, method.GetParameters ().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
			return true;
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine ();
			routine.owner = owner;
			routine.steps = steps;
			routines.Add (routine);
			Advance (routine);
		}

		static void Advance (Routine routine)
		{
			if (!routine.steps.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
			routine.frame = frameCount;
		}

		/// <summary>
		/// Copies the object with its children and components: new instances, so field initialisers
		/// run; public fields of scripts and all fields of engine components copied; references into
		/// the copied hierarchy pointed at the copy. The copy's scripts wake before it is returned.
		/// </summary>
		internal static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CopyTree (original, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			if (copy.activeInHierarchy) {
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Value is Component && ((Component)pair.Value).gameObject.activeInHierarchy) {
						Awake ((Component)pair.Value);
					}
				}
			}
			return copy;
		}

		static GameObject CopyTree (GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.active = original.active;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component component in original.components) {
				if (!(component is Transform)) {
					Component added = (Component)Activator.CreateInstance (component.GetType ());
					added.gameObject = copy;
					copy.components.Add (added);
					map [component] = added;
				}
			}
			foreach (Transform child in original.transform.children) {
				GameObject childCopy = CopyTree (child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		static void CopyFields (Component source, Component copy, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type type = source.GetType (); type != typeof(Component); type = type.BaseType) {
				if (type == typeof(MonoBehaviour)) {
					continue;
				}
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialized = field.FieldType.IsValueType || field.FieldType == typeof(string) ||
					                  typeof(Object).IsAssignableFrom (field.FieldType) || typeof(IList).IsAssignableFrom (field.FieldType);
					if (serialized && (field.IsPublic || type.Assembly == engine)) {
						field.SetValue (copy, Remap (field.GetValue (source), map));
					}
				}
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null && map.ContainsKey (obj)) {
				return map [obj];
			}
			IList list = value as IList;
			if (list == null) {
				return value;
			}
			IList copy = list is Array ? (IList)((Array)list).Clone () : (IList)Activator.CreateInstance (list.GetType ());
			for (int i = 0; i < list.Count; i++) {
				if (list is Array) {
					copy [i] = Remap (list [i], map);
				} else {
					copy.Add (Remap (list [i], map));
				}
			}
			return copy;
		}
	}
}
