// Stand-in for the Unity engine's physics, kept plain: rigidbodies integrate velocity, box colliders are
// axis-aligned boxes, raycasts, trigger and collision messages, and one contact response (landing on top).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 pendingAcceleration;

		public Vector3 position => transform.position;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			pendingAcceleration += mode == ForceMode.Acceleration ? force : force / mass;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				// Rotation is ignored, so a turned box keeps its unrotated extents. Unity's bounds
				// are the world box that encloses the rotated collider.
				Vector3 s = transform.lossyScale;
				Vector3 world = Vector3.Scale(size, s);
				return new Bounds(transform.position + Vector3.Scale(center, s),
					new Vector3(Math.Abs(world.x), Math.Abs(world.y), Math.Abs(world.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
		static HashSet<Collider> present = new HashSet<Collider>();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		/// <summary>The project's layer collision matrix: pairs on these layers send no messages.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.UnionWith(new[] { (layer1, layer2), (layer2, layer1) });

		static List<Collider> Colliders() => Engine.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

		static bool Overlaps(Bounds a, Bounds b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

		// Boxes that touch count as in contact, so a box set down on top of another still reports it.
		static bool Touches(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

		/// <summary>The nearest enabled collider that the ray enters within max; one it starts inside is passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float max)
		{
			hit = default;
			Vector3 d = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
			float best = max;
			foreach (var c in Colliders())
			{
				Bounds b = c.bounds;
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					if (Math.Abs(v[axis]) < 1e-9f)
					{
						miss = o[axis] < lo[axis] || o[axis] > hi[axis];
						continue;
					}
					float t1 = (lo[axis] - o[axis]) / v[axis], t2 = (hi[axis] - o[axis]) / v[axis];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || near > far || near < 0f || near > best) continue;
				best = near;
				hit = new RaycastHit { collider = c, distance = near };
			}
			return hit.collider != null;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			var colliders = Colliders();
			var solidStatic = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
			foreach (var rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
			{
				Vector3 acceleration = rb.pendingAcceleration + (rb.useGravity ? gravity : Vector3.zero);
				rb.pendingAcceleration = Vector3.zero;
				if (rb.isKinematic || rb.constraints == RigidbodyConstraints.FreezeAll) continue;
				var own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
				var before = own.Select(c => c.bounds.min.y).ToList();
				rb.velocity += acceleration * dt;
				rb.transform.position += rb.velocity * dt;
				float angle = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0f) rb.transform.rotation = Quaternion.AngleAxis(angle, rb.angularVelocity) * rb.transform.rotation;
				for (int i = 0; i < own.Count; i++)
					foreach (var other in solidStatic)
					{
						Bounds mine = own[i].bounds, theirs = other.bounds;
						// Only a body moving down onto the top of a static solid is pushed back.
						// Moving bodies pass through each other, and ignored layer pairs still
						// land, whereas Unity resolves contact on every side and drops ignored
						// pairs entirely.
						if (rb.velocity.y <= 0f && before[i] >= theirs.max.y - 1e-4f && Overlaps(mine, theirs))
						{
							rb.transform.position += new Vector3(0, theirs.max.y - mine.min.y, 0);
							rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
						}
					}
			}
			Contacts(colliders);
		}

		static void Contacts(List<Collider> colliders)
		{
			var now = new HashSet<Collider>(colliders);
			foreach (var key in contacts.Keys.Where(k => !now.Contains(k.Item1) || !now.Contains(k.Item2)).ToList()) contacts.Remove(key);
			var moving = colliders.Select(c => (c, rb: c.attachedRigidbody)).ToList();
			for (int i = 0; i < moving.Count; i++)
				for (int j = i + 1; j < moving.Count; j++)
				{
					var (a, ra) = moving[i];
					var (b, rbB) = moving[j];
					if ((ra == null && rbB == null) || ra == rbB || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
					var key = (a, b);
					bool overlapping = Touches(a.bounds, b.bounds);
					bool trigger = a.isTrigger || b.isTrigger;
					if (overlapping && !contacts.ContainsKey(key))
					{
						// A pair in which either collider was absent from the previous step is
						// recorded without a message and never gets an Enter message. Unity sends
						// Enter when a newly placed collider starts out overlapping.
						bool announce = present.Contains(a) && present.Contains(b);
						contacts[key] = announce;
						if (announce) Message(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
					}
					else if (!overlapping && contacts.TryGetValue(key, out bool announced))
					{
						contacts.Remove(key);
						// No OnCollisionExit, OnCollisionStay or OnTriggerStay is ever sent here.
						// Unity sends all three.
						if (announced && trigger) Message(a, b, "OnTriggerExit");
					}
				}
			present = now;
		}

		static void Message(Collider a, Collider b, string message)
		{
			bool collision = message == "OnCollisionEnter";
			Engine.SendToObject(a.gameObject, message, collision ? new Collision { collider = b } : b);
			Engine.SendToObject(b.gameObject, message, collision ? new Collision { collider = a } : a);
		}
	}
}
