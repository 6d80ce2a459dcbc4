// Part of the plain stand-in for the Unity engine: colliders, bodies, the physics queries and the
// physics step. No solver: colliders are world-space boxes (axis-aligned) and capsules (a sphere is
// a capsule of length 0); bodies move by their velocity and are pushed out of what they hit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
	}

	public class Collider : Component
	{
		/// <summary>The material with the collider it belongs to (a tuple, so Instantiate's copy keeps the original's owner).</summary>
		Tuple<Collider, PhysicMaterial> mat;
		public bool enabled = true, isTrigger;
		/// <summary>Each collider has its own material, made on first use; an instantiated copy gets a copy of it.</summary>
		public PhysicMaterial material
		{
			get
			{
				if (mat == null || !ReferenceEquals(mat.Item1, this))
				{
					PhysicMaterial m = new PhysicMaterial(), old = mat?.Item2;
					if (old != null) { m.dynamicFriction = old.dynamicFriction; m.staticFriction = old.staticFriction; m.bounciness = old.bounciness; }
					mat = Tuple.Create(this, m);
				}
				return mat.Item2;
			}
			set { mat = Tuple.Create(this, value); }
		}
		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.gameObject.GetComponent<Rigidbody>(); if (rb) return rb; }
				return null;
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 position) { Shape s = GetShape(); return Geo.Clamp(position, s.min, s.max); }
		internal virtual Shape GetShape() { Vector3 p = transform.position; return Shape.Capsule(p, p, 0); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		/// <summary>The box's bounds: a turned box is taken as the axis-aligned box around it.</summary>
		internal override Shape GetShape()
		{
			Transform t = transform;
			Vector3 h = Vector3.Scale(size, t.lossyScale) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 e = Geo.Abs(r * new Vector3(h.x, 0, 0)) + Geo.Abs(r * new Vector3(0, h.y, 0)) + Geo.Abs(r * new Vector3(0, 0, h.z));
			Vector3 c = t.TransformPoint(center);
			return Shape.Box(c - e, c + e);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Shape GetShape()
		{
			Vector3 s = Geo.Abs(transform.lossyScale), c = transform.TransformPoint(center);
			return Shape.Capsule(c, c, radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2;
		/// <summary>0, 1, 2: the capsule lies along the local X, Y, Z axis.</summary>
		public int direction = 1;
		internal override Shape GetShape()
		{
			Vector3 s = Geo.Abs(transform.lossyScale);
			float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
			float across = direction == 0 ? Mathf.Max(s.y, s.z) : direction == 2 ? Mathf.Max(s.x, s.y) : Mathf.Max(s.x, s.z);
			Vector3 axis = transform.rotation * (direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up);
			return Shape.Upright(transform.TransformPoint(center), axis, radius * across, height * along);
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2;
		public CollisionFlags collisionFlags { get; private set; }
		public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0; } }
		public Vector3 velocity { get; private set; }
		float fallSpeed;
		/// <summary>Contacts closer than this count as touching.</summary>
		const float Skin = 0.01f;

		/// <summary>The controller is a capsule along the world Y axis, whatever its rotation.</summary>
		internal override Shape GetShape()
		{
			Vector3 s = Geo.Abs(transform.lossyScale);
			return Shape.Upright(transform.TransformPoint(center), Vector3.up, radius * Mathf.Max(s.x, s.z), height * s.y);
		}

		/// <summary>Moves by motion in small steps, pushed out of solid colliders and sliding along them;
		/// each collider touched gets one OnControllerColliderHit to this object.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			Shape from = GetShape(), sweep = Shape.Box(Vector3.Min(from.min, from.min + motion), Vector3.Max(from.max, from.max + motion));
			List<(Collider c, Shape s)> solids = Physics.Colliders(-1)
				.Where(c => !c.isTrigger && !c.transform.IsChildOf(t) && !Physics.Ignored(this, c))
				.Select(c => (c, c.GetShape())).Where(x => Geo.BoundsNear(sweep, x.Item2, Skin)).ToList();
			Dictionary<Collider, ControllerColliderHit> hits = new Dictionary<Collider, ControllerColliderHit>(ReferenceEqualityComparer.Instance);
			CollisionFlags flags = CollisionFlags.None;
			float length = motion.magnitude;
			int steps = Mathf.Clamp(Mathf.CeilToInt(length / Mathf.Max(0.05f, from.r * 0.5f)), 1, 500);
			Vector3 step = motion / steps;
			float travelled = 0;
			for (int i = 0; i < steps; i++)
			{
				Vector3 before = t.position;
				t.position = before + step;
				for (int pass = 0; pass < 4; pass++)
				{
					bool pushed = false;
					foreach ((Collider c, Shape other) in solids)
					{
						if (!Geo.Contact(GetShape(), other, out Vector3 n, out float depth, out Vector3 point)) continue;
						bool touching = depth > -Skin && (motion.sqrMagnitude == 0 || Vector3.Dot(motion, n) < -1e-6f);
						if (depth <= 0 && !touching) continue;
						if (depth > 0) { t.position += n * depth; pushed = true; if (Vector3.Dot(step, n) < 0) step -= n * Vector3.Dot(step, n); }
						flags |= n.y > 0.05f ? CollisionFlags.Below : n.y < -0.05f ? CollisionFlags.Above : CollisionFlags.Sides;
						if (!hits.ContainsKey(c))
							hits[c] = new ControllerColliderHit(this, c, point, n, length > 0 ? motion / length : Vector3.zero, travelled + (t.position - before).magnitude);
					}
					if (!pushed) break;
				}
				travelled += (t.position - before).magnitude;
			}
			collisionFlags = flags;
			velocity = Time.deltaTime > 0 ? (t.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit h in hits.Values) Messages.Send(gameObject, "OnControllerColliderHit", h);
			return flags;
		}

		/// <summary>Moves at speed (units per second, y ignored) for Time.deltaTime, falling under gravity
		/// while not grounded. Returns isGrounded.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			fallSpeed += Physics.gravity.y * dt;
			Move(new Vector3(speed.x, fallSpeed, speed.z) * dt);
			if (isGrounded) fallSpeed = 0;
			return isGrounded;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, freezeRotation;
		public float mass = 1, drag;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>A force acts for one fixed step: velocity changes by force / mass * fixedDeltaTime.</summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
		/// <summary>A force from the explosion toward the body's centre (the explosion taken upwardsModifier lower),
		/// falling off linearly to nothing at radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
		{
			Vector3 centre = Center();
			float distance = Vector3.Distance(ClosestPointOnBounds(explosionPosition), explosionPosition);
			if (explosionRadius > 0 && distance > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
			Vector3 dir = centre - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			if (dir.sqrMagnitude < 1e-12f) dir = Vector3.up;
			AddForce(dir.normalized * explosionForce * falloff);
		}
		/// <summary>The closest point on the bounds of the colliders that belong to this body.</summary>
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 best = transform.position;
			float bestDist = float.PositiveInfinity;
			foreach (Collider c in Colliders())
			{
				Vector3 p = c.ClosestPointOnBounds(position);
				float d = (p - position).sqrMagnitude;
				if (d < bestDist) { bestDist = d; best = p; }
			}
			return best;
		}
		internal IEnumerable<Collider> Colliders()
		{
			return gameObject.GetComponentsInChildren<Collider>().Where(c => c.enabled && c.attachedRigidbody == this);
		}
		Vector3 Center()
		{
			Shape? all = null;
			foreach (Collider c in Colliders()) { Shape s = c.GetShape(); all = all == null ? s : Shape.Box(Vector3.Min(all.Value.min, s.min), Vector3.Max(all.Value.max, s.max)); }
			return all == null ? transform.position : (all.Value.min + all.Value.max) * 0.5f;
		}
	}

	public struct JointMotor
	{
		public float targetVelocity, force;
		public bool freeSpin;
	}

	/// <summary>Holds its body in place; while useMotor is on and the motor has force, turns it about axis
	/// at motor.targetVelocity degrees per second.</summary>
	public class HingeJoint : Component
	{
		public Vector3 axis = Vector3.right;
		public JointMotor motor;
		public bool useMotor;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		/// <summary>Points from the other collider toward this one.</summary>
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	/// <summary>What a body collided with: the other collider, its object and body.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class ControllerColliderHit
	{
		internal ControllerColliderHit(CharacterController controller, Collider collider, Vector3 point, Vector3 normal, Vector3 moveDirection, float moveLength)
		{
			this.controller = controller; this.collider = collider; this.point = point; this.normal = normal;
			this.moveDirection = moveDirection; this.moveLength = moveLength;
		}
		public CharacterController controller { get; }
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Vector3 moveDirection { get; }
		public float moveLength { get; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int kIgnoreRaycastLayer = 1 << 2, kDefaultRaycastLayers = ~kIgnoreRaycastLayer, kAllLayers = -1;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static readonly HashSet<Key> ignored = new HashSet<Key>();
		/// <summary>The touching pairs of the last step, and whether each was a trigger pair.</summary>
		static Dictionary<Key, Pair> touching = new Dictionary<Key, Pair>();
		class Pair { public Collider a, b; public bool trigger; public Vector3 normal, point; }

#pragma warning disable CA2255
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register() { Engine.physicsStep = Step; }
#pragma warning restore CA2255

		/// <summary>An unordered pair of colliders by reference (instantiated copies share their original's instance id).</summary>
		readonly struct Key : IEquatable<Key>
		{
			public readonly Collider a, b;
			public Key(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Key o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Key k && Equals(k); }
			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			}
		}
		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains(new Key(a, b)); }
		/// <summary>The two colliders no longer collide with each other (queries still see both).</summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignored.Add(new Key(collider1, collider2)); else ignored.Remove(new Key(collider1, collider2));
		}

		/// <summary>The enabled colliders of active scene objects in the layer mask.</summary>
		internal static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Live())
				if (go.active && (layerMask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
			return list;
		}

		// Raycasts: the nearest collider the ray enters within distance (triggers too); a ray that starts
		// inside a collider does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = kDefaultRaycastLayers)
		{
			return Raycast(origin, direction, out RaycastHit _, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = kDefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			if (direction.sqrMagnitude < 1e-12f) return false;
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
				if (Geo.Ray(c.GetShape(), origin, dir, out float t, out Vector3 n) && t <= distance && (!found || t < hitInfo.distance))
				{
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = n };
					found = true;
				}
			return found;
		}
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = kDefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = kDefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = kDefaultRaycastLayers)
		{
			return Linecast(start, end, out RaycastHit _, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = kDefaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		/// <summary>The colliders whose bounds touch the sphere (the engine tested bounding volumes only).</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = kAllLayers)
		{
			return Colliders(layerMask).Where(c => { Shape s = c.GetShape(); return (Geo.Clamp(position, s.min, s.max) - position).sqrMagnitude <= radius * radius; }).ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = kDefaultRaycastLayers)
		{
			return CheckCapsule(position, position, radius, layerMask);
		}
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = kDefaultRaycastLayers)
		{
			Shape probe = Shape.Capsule(start, end, radius);
			foreach (Collider c in Colliders(layerMask))
				if (Geo.Contact(probe, c.GetShape(), out Vector3 _, out float depth, out Vector3 _) && depth >= 0) return true;
			return false;
		}

		static bool IsBody(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }
		/// <summary>The object that moves the collider: its Rigidbody's, else a parent CharacterController's, else its own.</summary>
		static GameObject Owner(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null) return rb.gameObject;
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<CharacterController>()) return t.gameObject;
			return c.gameObject;
		}
		static bool Dynamic(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb != null && !rb.isKinematic && !rb.GetComponent<HingeJoint>();
		}
		static Vector3 Velocity(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null) return rb.velocity;
			return c is CharacterController cc ? cc.velocity : Vector3.zero;
		}

		/// <summary>One physics step: bodies move, hinge motors turn, bodies are pushed out of solid colliders,
		/// then touching pairs get their trigger or collision messages.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<GameObject> live = Engine.Live().Where(g => g.active).ToList();
			foreach (GameObject go in live)
				foreach (Component comp in go.components.ToArray())
				{
					if (comp is HingeJoint h)
					{
						if (go.GetComponent<Rigidbody>() is Rigidbody held) held.velocity = Vector3.zero;
						if (h.useMotor && h.motor.force > 0 && h.motor.targetVelocity != 0) go.transform.Rotate(h.axis, h.motor.targetVelocity * dt, Space.Self);
					}
					else if (comp is Rigidbody rb && !rb.isKinematic && !go.GetComponent<HingeJoint>())
					{
						if (rb.useGravity) rb.velocity += gravity * dt;
						if (rb.drag > 0) rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
						go.transform.position += rb.velocity * dt;
						if (!rb.freezeRotation && rb.angularVelocity.sqrMagnitude > 0)
							go.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * go.transform.rotation;
					}
				}

			ignored.RemoveWhere(k => k.a.destroyed || k.b.destroyed);
			List<Collider> all = Colliders(-1);
			Shape[] shapes = all.Select(c => c.GetShape()).ToArray();
			bool[] body = all.Select(IsBody).ToArray();
			GameObject[] owner = all.Select(Owner).ToArray();
			List<Pair> found = new List<Pair>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (!body[i] && !body[j]) continue;
					if (owner[i] == owner[j] || Ignored(all[i], all[j]) || !Geo.BoundsNear(shapes[i], shapes[j])) continue;
					if (!Geo.Contact(shapes[i], shapes[j], out Vector3 n, out float depth, out Vector3 point) || depth < -1e-3f) continue;
					found.Add(new Pair { a = all[i], b = all[j], trigger = all[i].isTrigger || all[j].isTrigger, normal = n, point = point });
				}

			// Relative velocities before the push-out, then a plain solid response for moving bodies.
			Dictionary<Pair, Vector3> relative = found.ToDictionary(p => p, p => Velocity(p.a) - Velocity(p.b));
			foreach (Pair p in found)
			{
				if (p.trigger) continue;
				bool da = Dynamic(p.a), db = Dynamic(p.b);
				if (!da && !db) continue;
				if (!Geo.Contact(p.a.GetShape(), p.b.GetShape(), out Vector3 n, out float depth, out Vector3 _)) continue;
				float e = (p.a.material.bounciness + p.b.material.bounciness) * 0.5f;
				float share = da && db ? 0.5f : 1;
				if (da) Separate(p.a.attachedRigidbody, n, depth * share, e);
				if (db) Separate(p.b.attachedRigidbody, -n, depth * share, e);
			}

			Dictionary<Key, Pair> now = new Dictionary<Key, Pair>();
			foreach (Pair p in found) now[new Key(p.a, p.b)] = p;
			Dictionary<Key, Pair> before = touching;
			touching = now;
			HashSet<Collider> alive = new HashSet<Collider>(all, ReferenceEqualityComparer.Instance);
			foreach (KeyValuePair<Key, Pair> old in before)
			{
				bool still = now.TryGetValue(old.Key, out Pair cur);
				if (still && cur.trigger == old.Value.trigger) continue;
				// A pair that ended because an object went away, was turned off or its collider disabled ends silently.
				if (alive.Contains(old.Value.a) && alive.Contains(old.Value.b)) Report(old.Value, "Exit", Velocity(old.Value.a) - Velocity(old.Value.b));
			}
			foreach (Pair p in found)
				Report(p, before.TryGetValue(new Key(p.a, p.b), out Pair old) && old.trigger == p.trigger ? "Stay" : "Enter", relative[p]);
		}

		static void Separate(Rigidbody rb, Vector3 n, float depth, float bounciness)
		{
			if (depth > 0) rb.transform.position += n * depth;
			float into = Vector3.Dot(rb.velocity, n);
			if (into < 0) rb.velocity -= n * (into * (1 + bounciness));
		}

		/// <summary>Sends OnTrigger* (each side gets the other collider) or OnCollision* (each side gets a
		/// Collision about the other) to both colliders' objects and their bodies' objects.</summary>
		static void Report(Pair p, string phase, Vector3 relativeVelocity)
		{
			if (p.trigger)
			{
				Send(p.a, "OnTrigger" + phase, p.b);
				Send(p.b, "OnTrigger" + phase, p.a);
				return;
			}
			Send(p.a, "OnCollision" + phase, MakeCollision(p.a, p.b, p.point, p.normal, relativeVelocity));
			Send(p.b, "OnCollision" + phase, MakeCollision(p.b, p.a, p.point, -p.normal, -relativeVelocity));
		}
		static Collision MakeCollision(Collider self, Collider other, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
		{
			ContactPoint cp = new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other };
			return new Collision { collider = other, relativeVelocity = relativeVelocity, contacts = new[] { cp } };
		}
		static void Send(Collider to, string message, object arg)
		{
			if (to.destroyed || to.gameObject.destroyed) return;
			Messages.Send(to.gameObject, message, arg);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject) Messages.Send(rb.gameObject, message, arg);
		}
	}

	/// <summary>A collider in world space: an axis-aligned box, or a capsule (segment a-b swept by radius r).</summary>
	internal struct Shape
	{
		public bool box;
		public Vector3 min, max, a, b;
		public float r;
		public static Shape Box(Vector3 min, Vector3 max) { return new Shape { box = true, min = min, max = max, a = (min + max) * 0.5f, b = (min + max) * 0.5f }; }
		public static Shape Capsule(Vector3 a, Vector3 b, float r)
		{
			Vector3 e = new Vector3(r, r, r);
			return new Shape { a = a, b = b, r = r, min = Vector3.Min(a, b) - e, max = Vector3.Max(a, b) + e };
		}
		/// <summary>A capsule of full height h around centre c along the unit axis.</summary>
		public static Shape Upright(Vector3 c, Vector3 axis, float r, float h)
		{
			float half = Mathf.Max(0, h * 0.5f - r);
			return Capsule(c - axis * half, c + axis * half, r);
		}
	}

	internal static class Geo
	{
		public static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		public static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
		{
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}
		public static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float l2 = ab.sqrMagnitude;
			return l2 < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
		}
		public static bool BoundsNear(Shape s, Shape o, float e = 1e-3f)
		{
			return s.min.x <= o.max.x + e && o.min.x <= s.max.x + e && s.min.y <= o.max.y + e && o.min.y <= s.max.y + e && s.min.z <= o.max.z + e && o.min.z <= s.max.z + e;
		}

		/// <summary>Signed distance from p to the shape (negative inside) and the outward normal there.</summary>
		public static float Distance(Shape s, Vector3 p, out Vector3 n)
		{
			if (!s.box)
			{
				Vector3 d = p - OnSegment(s.a, s.b, p);
				float len = d.magnitude;
				n = len > 1e-6f ? d / len : Vector3.up;
				return len - s.r;
			}
			Vector3 q = Clamp(p, s.min, s.max), out_ = p - q;
			if (out_.sqrMagnitude > 0) { n = out_.normalized; return out_.magnitude; }
			float best = float.PositiveInfinity;
			n = Vector3.up;
			for (int axis = 0; axis < 3; axis++)
			{
				float lo = p[axis] - s.min[axis], hi = s.max[axis] - p[axis];
				if (lo < best) { best = lo; n = Vector3.zero; n[axis] = -1; }
				if (hi < best) { best = hi; n = Vector3.zero; n[axis] = 1; }
			}
			return -best;
		}

		/// <summary>Whether two shapes touch or overlap: n points from o toward s, depth is how far s must move
		/// along n to come free (negative: the gap between them), point is midway between their surfaces.</summary>
		public static bool Contact(Shape s, Shape o, out Vector3 n, out float depth, out Vector3 point)
		{
			n = Vector3.up; depth = 0; point = s.a;
			if (!BoundsNear(s, o)) return false;
			if (s.box && o.box)
			{
				Vector3 lo = Vector3.Max(s.min, o.min), hi = Vector3.Min(s.max, o.max);
				depth = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++)
				{
					float overlap = hi[axis] - lo[axis];
					if (overlap < depth)
					{
						depth = overlap;
						n = Vector3.zero;
						n[axis] = s.min[axis] + s.max[axis] >= o.min[axis] + o.max[axis] ? 1 : -1;
					}
				}
				point = (lo + hi) * 0.5f;
				return true;
			}
			if (s.box)
			{
				bool hit = Contact(o, s, out n, out depth, out point);
				n = -n;
				return hit;
			}
			// The capsule's deepest point against o: the signed distance of a convex shape is convex along
			// the segment, so a ternary search finds it.
			float t0 = 0, t1 = 1;
			if ((s.b - s.a).sqrMagnitude > 1e-12f)
				for (int i = 0; i < 40; i++)
				{
					float m1 = t0 + (t1 - t0) / 3, m2 = t1 - (t1 - t0) / 3;
					if (Distance(o, Vector3.Lerp(s.a, s.b, m1), out _) <= Distance(o, Vector3.Lerp(s.a, s.b, m2), out _)) t1 = m2; else t0 = m1;
				}
			Vector3 p = Vector3.Lerp(s.a, s.b, (t0 + t1) * 0.5f);
			float d = Distance(o, p, out n);
			depth = s.r - d;
			point = p - n * ((d + s.r) * 0.5f);
			return true;
		}

		/// <summary>Where a ray from outside first enters the shape: t along the unit direction and the normal.</summary>
		public static bool Ray(Shape s, Vector3 o, Vector3 dir, out float t, out Vector3 n)
		{
			t = 0; n = Vector3.zero;
			// A ray from inside does not hit the shape; for a sphere or capsule that includes its surface, so a
			// sphere shrunk to nothing (scale 0) is not hit by a ray from its centre.
			float from = Distance(s, o, out _);
			if (from < 0 || from == 0 && !s.box) return false;
			if (s.box)
			{
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++)
				{
					if (Math.Abs(dir[axis]) < 1e-12f)
					{
						if (o[axis] < s.min[axis] || o[axis] > s.max[axis]) return false;
						continue;
					}
					float ta = (s.min[axis] - o[axis]) / dir[axis], tb = (s.max[axis] - o[axis]) / dir[axis];
					if (ta > tb) { float x = ta; ta = tb; tb = x; }
					if (ta > enter) { enter = ta; n = Vector3.zero; n[axis] = dir[axis] > 0 ? -1 : 1; }
					exit = Math.Min(exit, tb);
				}
				if (enter > exit || enter < 0) return false;
				t = enter;
				return true;
			}
			t = float.PositiveInfinity;
			RaySphere(s.a, s.r, o, dir, ref t);
			RaySphere(s.b, s.r, o, dir, ref t);
			Vector3 ab = s.b - s.a;
			float len = ab.magnitude;
			if (len > 1e-6f)
			{
				Vector3 u = ab / len, d2 = dir - u * Vector3.Dot(dir, u), oc = o - s.a, o2 = oc - u * Vector3.Dot(oc, u);
				float A = d2.sqrMagnitude, B = Vector3.Dot(o2, d2), C = o2.sqrMagnitude - s.r * s.r, disc = B * B - A * C;
				if (A > 1e-12f && disc >= 0)
				{
					float tc = (-B - Mathf.Sqrt(disc)) / A, along = Vector3.Dot(o + dir * tc - s.a, u);
					if (tc >= 0 && along >= 0 && along <= len && tc < t) t = tc;
				}
			}
			if (float.IsPositiveInfinity(t)) return false;
			Vector3 hit = o + dir * t;
			n = (hit - OnSegment(s.a, s.b, hit)).normalized;
			return true;
		}
		static void RaySphere(Vector3 c, float r, Vector3 o, Vector3 dir, ref float t)
		{
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0) return;
			float ts = -b - Mathf.Sqrt(disc);
			if (ts >= 0 && ts < t) t = ts;
		}
	}
}
