// Part of the stand-in for the Unity engine: plain 2D physics of world-axis boxes (gravity, landing on tops, tipping off edges, triggers).
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		internal virtual Vector2 Size { get { return Vector2.zero; } }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !(t is null); t = t.m_Parent)
				{
					Rigidbody2D body = t.m_GameObject.GetComponent<Rigidbody2D>();
					if (!(body is null)) return body;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				// The size is scaled but not rotated, so a rotated collider keeps its unrotated
				// box here, while Unity's bounds grow to enclose the rotated shape.
				Vector3 s = transform.lossyScale, c = transform.TransformPoint(offset);
				Vector2 size = Size;
				return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		// A top that rose under a body since the last step (a moving ground) may hold it up to Sink deep;
		// a body whose centre is past an edge tips off it at TipSpeed.
		const float Sink = 0.05f, TipSpeed = 0.5f;
		internal static readonly HashSet<(Collider2D, Collider2D)> s_Overlaps = new HashSet<(Collider2D, Collider2D)>();

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}

		// One fixed step: move the bodies, land dynamic ones on solid tops, then send the trigger messages.
		internal static void Simulate(float dt)
		{
			var colliders = new List<Collider2D>();
			var bodies = new List<Rigidbody2D>();
			foreach (GameObject go in Engine.s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					if (c is Collider2D col && col.enabled) colliders.Add(col);
					else if (c is Rigidbody2D rb) bodies.Add(rb);
				}
			}
			var owners = new Dictionary<Collider2D, Rigidbody2D>();
			foreach (Collider2D c in colliders) owners[c] = c.attachedRigidbody;
			foreach (Rigidbody2D body in bodies) Move(body, colliders, owners, dt);

			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Pairs of two solid colliders are skipped, so this stub never sends
					// OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D, which Unity
					// sends for them.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (owners[a] is null && owners[b] is null || ReferenceEquals(owners[a], owners[b])) continue;
					if (Overlap(a.bounds, b.bounds)) now.Add((a, b));
				}
			foreach ((Collider2D a, Collider2D b) in now)
				Notify(a, b, s_Overlaps.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach ((Collider2D a, Collider2D b) in s_Overlaps)
				if (!now.Contains((a, b))) Notify(a, b, "OnTriggerExit2D");
			s_Overlaps.Clear();
			s_Overlaps.UnionWith(now);
		}

		static void Notify(Collider2D a, Collider2D b, string message)
		{
			if (a.isActiveAndEnabled) a.gameObject.Send(message, b, true);
			if (b.isActiveAndEnabled) b.gameObject.Send(message, a, true);
		}

		static void Move(Rigidbody2D body, List<Collider2D> colliders, Dictionary<Collider2D, Rigidbody2D> owners, float dt)
		{
			if (body.m_Destroyed || !body.gameObject.activeInHierarchy) return;
			if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
			var own = new List<Collider2D>();
			var before = new List<Bounds>();
			foreach (Collider2D c in colliders)
				if (!c.isTrigger && ReferenceEquals(owners[c], body)) { own.Add(c); before.Add(c.bounds); }
			Transform t = body.transform;
			t.position += (Vector3)(body.velocity * dt);
			if (body.angularVelocity != 0) t.rotation = Quaternion.Euler(0, 0, t.rotation.eulerAngles.z + body.angularVelocity * dt);
			// Solid colliders only stop a falling body from above. A rising body passes through
			// what is over it and nothing blocks sideways motion, unlike Unity's solver, which
			// resolves contacts in every direction.
			if (body.isKinematic || body.velocity.y > 0) return;
			float lift = 0;
			bool landed = false;
			Bounds rest = default(Bounds);
			for (int i = 0; i < own.Count; i++)
			{
				Bounds was = before[i], now = own[i].bounds;
				foreach (Collider2D other in colliders)
				{
					if (other.isTrigger || other.transform.IsChildOf(t)) continue;
					Bounds o = other.bounds;
					float top = o.max.y;
					if (was.min.y < top - Sink || now.min.y > top || now.min.x >= o.max.x || now.max.x <= o.min.x) continue;
					if (!landed || top - now.min.y > lift) { lift = top - now.min.y; rest = o; }
					landed = true;
				}
			}
			if (!landed) return;
			t.position += new Vector3(0, lift, 0);
			// A body whose centre is past the edge it came down on does not rest there: it tips off that edge.
			body.velocity = new Vector2(t.position.x < rest.min.x ? -TipSpeed : t.position.x > rest.max.x ? TipSpeed : 0, 0);
			body.angularVelocity = 0;
		}
	}
}
