// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only the members the game's scripts call, written from those calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static Object Instantiate (Object original)
		{
			GameObject source = (GameObject)original;
			return Engine.Instantiate (source, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate ((GameObject)original, position, rotation);
		}

		public static void Destroy (Object obj)
		{
			Destroy (obj, 0f);
		}

		/// <summary>
		/// The object goes at the end of the frame in which the delay runs out.
		/// </summary>
		public static void Destroy (Object obj, float t)
		{
			Engine.Destroy ((GameObject)obj, t);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		internal bool active = true;
		internal bool prefab;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in components) {
				T found = component as T;
				if (found != null) {
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Awake runs at once, unless a scene is being built or the object is a prefab's.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (!Engine.loading && Engine.InScene (this) && activeInHierarchy) {
				Engine.Awake (component);
			}
			return component;
		}

		public void SendMessage (string methodName)
		{
			Engine.Send (this, methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage (string methodName, object value)
		{
			Engine.Send (this, methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			Engine.Send (this, methodName, value, options);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.SceneObjects ().FindAll (obj => obj.tag == tag).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D> (); }
		}

		public Collider2D collider2D {
			get { return GetComponent<Collider2D> (); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer> (); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Runs the routine to its first yield at once; the rest runs in later frames.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.StartCoroutine (this, routine);
		}
	}

	/// <summary>
	/// Children follow their parent's position; rotation and scale stay the object's own.
	/// </summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = world;
			}
		}
	}
}
