// Stands in for the Unity engine's physics, plainly: rigid bodies fall under gravity, colliders
// are world axis-aligned boxes, solid contacts push the body out along the shallowest axis, and
// trigger and collision enter/stay/exit messages go to the scripts on both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody body)
						return body;
				return null;
			}
		}

		internal virtual Vector3 Center => transform.position;
		internal virtual Vector3 Extents => Vector3.zero;
		internal bool Live => enabled && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center => transform.position + Vector3.Scale(transform.lossyScale, center);
		internal override Vector3 Extents
		{
			// The box ignores the transform's rotation and stays axis-aligned in world space,
			// unlike Unity's box collider, which turns with its object.
			get { var s = Vector3.Scale(transform.lossyScale, size); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 Center => transform.position + Vector3.Scale(transform.lossyScale, center);
		internal override Vector3 Extents
		{
			// A sphere collides here as the cube that bounds it, so its corners touch where
			// Unity's sphere would not.
			get { var s = transform.lossyScale; return Vector3.one * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
	}

	public class Collision
	{
		public GameObject gameObject => collider.gameObject;
		public Collider collider { get; }

		internal Collision(Collider collider) { this.collider = collider; }
	}

	public static class Physics
	{
		// Boxes this close count as touching, so a resting body stays in contact.
		const float contact = 0.01f;
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			contacts.Clear();
		}

		#region Step

		internal static void Simulate(float dt)
		{
			var bodies = Engine.components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToList();
			foreach (var body in bodies)
				if (!body.isKinematic)
				{
					body.velocity += gravity * dt;
					body.transform.position += body.velocity * dt;
				}
			var colliders = Engine.components.OfType<Collider>().Where(c => c.Live).ToList();
			var owners = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new Dictionary<(Collider, Collider), bool>();
			var done = new HashSet<Rigidbody>();
			foreach (var body in bodies)
			{
				foreach (var a in colliders.Where(c => owners[c] == body))
					foreach (var b in colliders)
						if (owners[b] != body && (owners[b] == null || !done.Contains(owners[b])) && a.Live && b.Live)
							Touch(body, a, b, now);
				done.Add(body);
			}
			foreach (var pair in contacts)
				if (!now.ContainsKey(pair.Key) && pair.Key.Item1.Live && pair.Key.Item2.Live)
					Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
			contacts = now;
		}

		static void Touch(Rigidbody body, Collider a, Collider b, Dictionary<(Collider, Collider), bool> now)
		{
			Vector3 d = a.Center - b.Center, ea = a.Extents, eb = b.Extents;
			int axis = 0;
			float depth = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ea[i] + eb[i] - Math.Abs(d[i]);
				if (o < depth) { depth = o; axis = i; }
			}
			bool trigger = a.isTrigger || b.isTrigger;
			// A kinematic body makes no solid contact here. Because it is then marked done, a
			// dynamic body touching it is never checked either. In Unity, a dynamic body collides
			// with a kinematic one.
			if (depth <= -contact || !trigger && body.isKinematic)
				return;
			if (!trigger && depth > 0)
			{
				float sign = d[axis] >= 0 ? 1 : -1;
				var p = body.transform.position;
				p[axis] += sign * depth;
				body.transform.position = p;
				var v = body.velocity;
				if (v[axis] * sign < 0)
					v[axis] = 0;
				body.velocity = v;
			}
			now[(a, b)] = trigger;
			Send(a, b, trigger, contacts.ContainsKey((a, b)) ? "Stay" : "Enter");
		}

		static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				Engine.Send(a.gameObject, "OnTrigger" + phase, b);
				Engine.Send(b.gameObject, "OnTrigger" + phase, a);
			}
			else
			{
				Engine.Send(a.gameObject, "OnCollision" + phase, new Collision(b));
				Engine.Send(b.gameObject, "OnCollision" + phase, new Collision(a));
			}
		}

		#endregion
	}
}
