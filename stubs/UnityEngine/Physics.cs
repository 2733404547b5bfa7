// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Collision2D,
// RaycastHit2D, Physics2D): a plain step with gravity, landing on solid colliders from above,
// trigger enter and exit, the layer collision matrix and a raycast. Nothing blocks sideways or from
// below, and bodies do not push each other.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public bool isKinematic;

		public void AddTorque (float torque)
		{
			angularVelocity += torque * Time.deltaTime;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public virtual Bounds bounds {
			get { return new Bounds (transform.position, Vector3.zero); }
		}

		/// <summary>
		/// The body this collider moves with: its own object's, else the nearest parent's.
		/// </summary>
		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D> ();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1f, 1f);

		public override Bounds bounds {
			get { return new Bounds (transform.position, size); }
		}
	}

	public class Collision2D
	{
		public Transform transform;

		internal Collision2D (Collider2D other)
		{
			transform = other.transform;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2 (0f, -9.81f);

		static bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)> ();

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			ignored [layer1, layer2] = ignore;
			ignored [layer2, layer1] = ignore;
		}

		/// <summary>
		/// The nearest collider of the mask that the ray meets within distance; a ray that starts
		/// inside a collider meets it at once.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D ();
			Vector2 dir = direction.normalized;
			float nearest = distance;
			foreach (Collider2D col in Colliders ()) {
				if ((layerMask & (1 << col.gameObject.layer)) == 0) {
					continue;
				}
				Bounds b = col.bounds;
				float enter = 0f, exit = nearest;
				if (Slab (origin.x, dir.x, b.min.x, b.max.x, ref enter, ref exit) &&
				    Slab (origin.y, dir.y, b.min.y, b.max.y, ref enter, ref exit)) {
					nearest = enter;
					hit.collider = col;
				}
			}
			return hit;
		}

		static bool Slab (float origin, float dir, float min, float max, ref float enter, ref float exit)
		{
			if (dir == 0f) {
				return origin >= min && origin <= max;
			}
			float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
			enter = System.Math.Max (enter, System.Math.Min (t1, t2));
			exit = System.Math.Min (exit, System.Math.Max (t1, t2));
			return enter <= exit;
		}

		static List<Collider2D> Colliders ()
		{
			List<Collider2D> colliders = new List<Collider2D> ();
			foreach (GameObject obj in Engine.SceneObjects ()) {
				foreach (Component component in obj.components) {
					Collider2D col = component as Collider2D;
					if (col != null && col.enabled) {
						colliders.Add (col);
					}
				}
			}
			return colliders;
		}

		static bool Ignored (Collider2D a, Collider2D b)
		{
			return ignored [a.gameObject.layer, b.gameObject.layer];
		}

		static bool Overlap (Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		internal static void Reset ()
		{
			touching.Clear ();
			overlapping.Clear ();
		}

		/// <summary>
		/// Moves the bodies, stops those that land on a solid collider with no body of its own, then
		/// sends the collision and trigger messages that the step began or ended.
		/// </summary>
		internal static void Step (float dt)
		{
			List<Collider2D> colliders = Colliders ();
			HashSet<(Collider2D, Collider2D)> nowTouching = new HashSet<(Collider2D, Collider2D)> ();
			foreach (GameObject obj in Engine.SceneObjects ()) {
				Rigidbody2D body = obj.rigidbody2D;
				if (body == null) {
					continue;
				}
				if (!body.isKinematic) {
					body.velocity += gravity * (body.gravityScale * dt);
				}
				float rise = body.velocity.y * dt;
				obj.transform.position += (Vector3)(body.velocity * dt);
				obj.transform.rotation = Quaternion.Euler (0f, 0f, obj.transform.rotation.angle + body.angularVelocity * dt);
				if (body.isKinematic || body.velocity.y > 0f) {
					continue;
				}
				foreach (Collider2D col in colliders) {
					if (col.isTrigger || col.attachedRigidbody != body) {
						continue;
					}
					foreach (Collider2D ground in colliders) {
						if (ground.isTrigger || ground.attachedRigidbody != null || Ignored (col, ground)) {
							continue;
						}
						Bounds b = col.bounds, g = ground.bounds;
						// Lands when its centre was above the top before the move and its bottom is
						// now below it.
						if (b.min.x < g.max.x && g.min.x < b.max.x && b.min.y < g.max.y && b.center.y - rise >= g.max.y) {
							obj.transform.position += new Vector3 (0f, g.max.y - b.min.y);
							body.velocity = Vector2.zero;
							nowTouching.Add ((col, ground));
						}
					}
				}
			}

			HashSet<(Collider2D, Collider2D)> nowOverlapping = new HashSet<(Collider2D, Collider2D)> ();
			Rigidbody2D[] bodies = colliders.ConvertAll (col => col.attachedRigidbody).ToArray ();
			Bounds[] bounds = colliders.ConvertAll (col => col.bounds).ToArray ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders [i], b = colliders [j];
					if ((a.isTrigger || b.isTrigger) && ((object)bodies [i] != null || (object)bodies [j] != null) &&
					    (object)bodies [i] != bodies [j] && !Ignored (a, b) && Overlap (bounds [i], bounds [j])) {
						nowOverlapping.Add ((a, b));
					}
				}
			}

			foreach ((Collider2D, Collider2D) pair in nowTouching) {
				if (!touching.Contains (pair)) {
					Rigidbody2D body = pair.Item1.attachedRigidbody;
					Deliver (pair.Item1.gameObject, "OnCollisionEnter2D", new Collision2D (pair.Item2));
					if (body.gameObject != pair.Item1.gameObject) {
						Deliver (body.gameObject, "OnCollisionEnter2D", new Collision2D (pair.Item2));
					}
					Deliver (pair.Item2.gameObject, "OnCollisionEnter2D", new Collision2D (pair.Item1));
				}
			}
			foreach ((Collider2D, Collider2D) pair in nowOverlapping) {
				if (!overlapping.Contains (pair)) {
					Deliver (pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
					Deliver (pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
				}
			}
			// A pair also ends when one side is disabled or destroyed; only the live side hears it.
			foreach ((Collider2D, Collider2D) pair in overlapping) {
				if (!nowOverlapping.Contains (pair)) {
					Deliver (pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
					Deliver (pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
				}
			}
			touching = nowTouching;
			overlapping = nowOverlapping;
		}

		static void Deliver (GameObject obj, string message, object other)
		{
			if (!obj.destroyed) {
				Engine.Send (obj, message, other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
