// Stands in for Unity's 2D physics: bodies move by velocity with drag, and overlapping colliders raise
// OnTriggerEnter2D / OnCollisionEnter2D. No penetration solving, no gravity (the game is top-down).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		[NonSerialized] public Vector2 velocity;
		[NonSerialized] public float angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public bool isKinematic;
		[NonSerialized] Vector2 force;
		[NonSerialized] float torque;

		public void AddForce (Vector2 f) { AddForce (f, ForceMode2D.Force); }

		public void AddForce (Vector2 f, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}

		public void AddTorque (float t) { torque += t; }

		// Below this speed a body comes to rest at exactly zero.
		const float restSpeed = 0.01f;

		internal void Step (float dt)
		{
			if (!isKinematic) {
				velocity += force / mass * dt;
				velocity *= 1f / (1f + dt * drag);
				angularVelocity += torque / (mass * 0.01f) * Mathf.Rad2Deg * dt;
				angularVelocity *= 1f / (1f + dt * angularDrag);
				if (velocity.sqrMagnitude < restSpeed * restSpeed) velocity = Vector2.zero;
				if (Mathf.Abs (angularVelocity) < restSpeed) angularVelocity = 0;
			}
			force = Vector2.zero;
			torque = 0;
			transform.position += (Vector3)(velocity * dt);
			if (angularVelocity != 0) transform.rotation = transform.rotation * Quaternion.Euler (0, 0, angularVelocity * dt);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D> (); } }

		internal Vector2 center {
			get {
				Vector3 s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2 (offset.x * s.x, offset.y * s.y);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float worldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Abs (s.y)); }
		}
	}

	// Boxes stay axis-aligned: the rotation of the object is not applied.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1, 1);

		internal Vector2 halfSize {
			get { Vector3 s = transform.lossyScale; return new Vector2 (size.x * Mathf.Abs (s.x), size.y * Mathf.Abs (s.y)) / 2f; }
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class LayerMask
	{
		/// <summary>
		/// Stand-in only: the layer names of the project's settings; Unity's built-in ones are set.
		/// </summary>
		public static string[] layerNames = new string[32];

		static LayerMask ()
		{
			layerNames [0] = "Default";
			layerNames [1] = "TransparentFX";
			layerNames [2] = "Ignore Raycast";
			layerNames [4] = "Water";
			layerNames [5] = "UI";
		}

		public static int NameToLayer (string layerName) { return Array.IndexOf (layerNames, layerName); }

		public static string LayerToName (int layer) { return layer >= 0 && layer < 32 ? layerNames [layer] ?? "" : ""; }
	}

	public static class Physics2D
	{
		static bool[,] ignoredLayers = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)> ();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		public static void IgnoreLayerCollision (int layer1, int layer2) { IgnoreLayerCollision (layer1, layer2, true); }

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore)
		{
			ignoredLayers [layer1, layer2] = ignore;
			ignoredLayers [layer2, layer1] = ignore;
		}

		public static void IgnoreCollision (Collider2D collider1, Collider2D collider2) { IgnoreCollision (collider1, collider2, true); }

		public static void IgnoreCollision (Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (ignore) {
				ignoredPairs.Add ((collider1, collider2));
				ignoredPairs.Add ((collider2, collider1));
			} else {
				ignoredPairs.Remove ((collider1, collider2));
				ignoredPairs.Remove ((collider2, collider1));
			}
		}

		internal static void Reset ()
		{
			ignoredPairs.Clear ();
			touching.Clear ();
		}

		// Moves the bodies, then sends the enter messages for pairs that began to overlap in this step.
		internal static void Step (float dt)
		{
			List<GameObject> live = Engine.all.Where (g => g.activeInHierarchy).ToList ();
			foreach (Rigidbody2D body in live.SelectMany (g => g.components).OfType<Rigidbody2D> ().ToList ())
				if (!body.IsDead) body.Step (dt);

			List<Collider2D> colliders = live.SelectMany (g => g.components).OfType<Collider2D> ().Where (c => c.enabled).ToList ();
			List<Rigidbody2D> bodies = colliders.Select (c => c.attachedRigidbody).ToList ();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders [i], b = colliders [j];
					if (bodies [i] == null && bodies [j] == null || bodies [i] == bodies [j]) continue;
					if (ignoredLayers [Layer (a), Layer (b)] || ignoredPairs.Contains ((a, b))) continue;
					if (!Overlap (a, b)) continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) entered.Add ((a, b));
				}
			touching = now;
			// Only enter messages are raised here. A pair that stops overlapping just drops out of
			// touching with no exit message, and no stay messages are sent, unlike Unity.
			foreach ((Collider2D a, Collider2D b) in entered) {
				if (a.IsDead || b.IsDead || ignoredPairs.Contains ((a, b))) continue;
				if (a.isTrigger || b.isTrigger) {
					Send (a, "OnTriggerEnter2D", b);
					Send (b, "OnTriggerEnter2D", a);
				} else {
					Send (a, "OnCollisionEnter2D", new Collision2D { collider = b });
					Send (b, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}

		static int Layer (Collider2D c) { return Math.Max (0, Math.Min (31, c.gameObject.layer)); }

		// To the collider's object and, where it differs, to its body's object.
		static void Send (Collider2D to, string message, object arg)
		{
			if (to.IsDead) return;
			Engine.Send (to.gameObject, message, arg);
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) Engine.Send (body.gameObject, message, arg);
		}

		static bool Overlap (Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D && b is CircleCollider2D) {
				float r = ((CircleCollider2D)a).worldRadius + ((CircleCollider2D)b).worldRadius;
				return (a.center - b.center).sqrMagnitude < r * r;
			}
			if (a is BoxCollider2D && b is BoxCollider2D) {
				Vector2 d = a.center - b.center;
				Vector2 h = ((BoxCollider2D)a).halfSize + ((BoxCollider2D)b).halfSize;
				return Mathf.Abs (d.x) < h.x && Mathf.Abs (d.y) < h.y;
			}
			if (a is BoxCollider2D) return CircleBox ((CircleCollider2D)b, (BoxCollider2D)a);
			return CircleBox ((CircleCollider2D)a, (BoxCollider2D)b);
		}

		static bool CircleBox (CircleCollider2D circle, BoxCollider2D box)
		{
			Vector2 c = circle.center, m = box.center, h = box.halfSize;
			Vector2 nearest = new Vector2 (Mathf.Clamp (c.x, m.x - h.x, m.x + h.x), Mathf.Clamp (c.y, m.y - h.y, m.y + h.y));
			float r = circle.worldRadius;
			return (c - nearest).sqrMagnitude < r * r;
		}
	}
}
