// Stand-in for Unity's physics, axis-aligned: boxes overlap by their world bounds, a rigidbody moves
// by its velocity and stops at solid boxes. Trigger and collision messages go to the objects
// involved. Written from the game's needs, not the engine's source.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// Only BoxCollider reports bounds here, so any other collider never overlaps anything,
		/// whereas in Unity spheres, capsules and mesh colliders collide too.
		/// </summary>
		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				// A rotated box is tested by the axis-aligned box around its eight world corners,
				// so it can overlap where Unity's oriented box would not.
				Vector3 corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = m.MultiplyPoint3x4(corner);
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	internal static class Physics
	{
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Clear()
		{
			triggers.Clear();
			contacts.Clear();
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			return a.Bounds(out amin, out amax) && b.Bounds(out bmin, out bmax)
				&& amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Sends a physics message to the collider's object and, when another, to its rigidbody's.
		static void Notify(Collider c, string message, object argument)
		{
			List<GameObject> targets = new List<GameObject> { c.gameObject };
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) targets.Add(body.gameObject);
			foreach (GameObject g in targets)
				foreach (Component component in g.components.ToList())
					if (!component.destroyed) Engine.Call(component, message, argument);
		}

		internal static void Step(float dt)
		{
			List<Collider> colliders = Engine.ActiveComponents().OfType<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in Engine.ActiveComponents().OfType<Rigidbody>().ToList())
			{
				// Bodies move only by their set velocity, with no gravity, and a hit zeroes the
				// whole velocity, whereas Unity applies gravity by default.
				if (body.velocity.sqrMagnitude == 0) continue;
				Transform root = body.transform;
				Vector3 velocity = body.velocity, before = root.position;
				List<Collider> own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
				System.Func<float, List<(Collider, Collider)>> hitsAt = f =>
				{
					root.position = before + velocity * dt * f;
					return (from a in own from b in colliders
						where !b.isTrigger && b.transform.root != a.transform.root && Overlap(a, b) select (a, b)).ToList();
				};
				List<(Collider, Collider)> hits = hitsAt(1);
				if (hits.Count == 0) continue;
				// Stops it where it touches, so that pushing on stays one contact.
				float free = 0, blocked = 1;
				for (int i = 0; i < 10; i++)
				{
					float f = (free + blocked) / 2;
					if (hitsAt(f).Count == 0) free = f; else blocked = f;
				}
				hitsAt(free);
				body.velocity = Vector3.zero;
				foreach ((Collider a, Collider b) in hits)
				{
					touching.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					Vector3 normal = -velocity.normalized;
					Collision collision = new Collision { relativeVelocity = velocity, contacts = new[] { new ContactPoint { point = a.transform.position, normal = normal } }, collider = b };
					Notify(a, "OnCollisionEnter", collision);
					Notify(b, "OnCollisionEnter", new Collision { relativeVelocity = -velocity, contacts = new[] { new ContactPoint { point = a.transform.position, normal = -normal } }, collider = a });
				}
			}
			contacts = touching;

			HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// Trigger messages go out here even when neither side has a rigidbody, which
					// Unity requires for trigger events.
					if ((a.isTrigger || b.isTrigger) && a.transform.root != b.transform.root && Overlap(a, b)) overlapping.Add((a, b));
				}
			foreach ((Collider a, Collider b) in overlapping.Where(p => !triggers.Contains(p)))
			{
				Notify(a, "OnTriggerEnter", b);
				Notify(b, "OnTriggerEnter", a);
			}
			foreach ((Collider a, Collider b) in triggers.Where(p => !overlapping.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy))
			{
				Notify(a, "OnTriggerExit", b);
				Notify(b, "OnTriggerExit", a);
			}
			triggers = overlapping;
		}
	}
}
