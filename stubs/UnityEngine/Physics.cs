// Stand-in for the Unity 4 engine's physics: 3D box colliders for Physics.Raycast, and 2D colliders
// with raycasts, point tests and Rigidbody2D motion that calls the collision and trigger callbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box around its transform, scaled with it.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>The nearest box that the ray enters within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { distance = distance };
			// Only BoxColliders are tested, with their rotation ignored, so any other 3D collider
			// is never hit, while Unity tests every collider shape.
			foreach (BoxCollider b in Engine.FindAll(typeof(BoxCollider)).Cast<BoxCollider>().Where(b => b.enabled)) {
				Vector3 c = b.transform.TransformPoint(b.center), s = Vector3.Scale(b.transform.lossyScale, b.size);
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(c, axis) - Math.Abs(Get(s, axis)) / 2, hi = lo + Math.Abs(Get(s, axis));
					if (Math.Abs(d) < 1e-6f) {
						if (o < lo || o > hi)
							far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near >= 0 && near <= hitInfo.distance)
					hitInfo = new RaycastHit { distance = near, point = ray.origin + ray.direction * near, collider = b };
			}
			return hitInfo.collider != null;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}

	/// <summary>A 2D shape in the board's plane: its transform's points with z dropped.</summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		/// <summary>The outline's points in world space; closed shapes have an inside.</summary>
		internal abstract Vector2[] Outline(out bool closed);

		internal virtual bool IsCircle(out Vector2 center, out float radius)
		{
			center = Vector2.zero;
			radius = 0;
			return false;
		}

		protected Vector2[] World(IEnumerable<Vector2> points)
		{
			return points.Select(p => (Vector2)transform.TransformPoint(p)).ToArray();
		}

		public Bounds bounds
		{
			get {
				Vector2 c;
				float r;
				bool closed;
				Vector2[] pts = IsCircle(out c, out r) ? new[] { c - new Vector2(r, r), c + new Vector2(r, r) } : Outline(out closed);
				float z = transform.position.z;
				return new Bounds {
					min = new Vector3(pts.Min(p => p.x), pts.Min(p => p.y), z),
					max = new Vector3(pts.Max(p => p.x), pts.Max(p => p.y), z)
				};
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			Vector2 c;
			float r;
			bool closed;
			if (IsCircle(out c, out r))
				return (point - c).magnitude <= r;
			Vector2[] pts = Outline(out closed);
			return closed && Inside(pts, point);
		}

		static bool Inside(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		static IEnumerable<Tuple<Vector2, Vector2>> Segments(Vector2[] pts, bool closed)
		{
			for (int i = 0; i + 1 < pts.Length; i++)
				yield return Tuple.Create(pts[i], pts[i + 1]);
			if (closed && pts.Length > 2)
				yield return Tuple.Create(pts[pts.Length - 1], pts[0]);
		}

		/// <summary>How far along the ray the shape starts: 0 when it holds the origin, -1 when missed.</summary>
		internal float RayDistance(Vector2 origin, Vector2 dir)
		{
			if (OverlapPoint(origin))
				return 0;
			if (dir == Vector2.zero)
				return -1;
			Vector2 c;
			float r, best = -1;
			bool closed;
			if (IsCircle(out c, out r)) {
				Vector2 oc = origin - c;
				float b = Vector2.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
				float t = disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
				return t >= 0 ? t : -1;
			}
			foreach (var s in Segments(Outline(out closed), closed)) {
				Vector2 e = s.Item2 - s.Item1, w = s.Item1 - origin;
				float den = dir.x * e.y - dir.y * e.x;
				if (Math.Abs(den) < 1e-9f)
					continue;
				float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * dir.y - w.y * dir.x) / den;
				if (t >= 0 && u >= 0 && u <= 1 && (best < 0 || t < best))
					best = t;
			}
			return best;
		}

		/// <summary>Whether a circle touches this shape; the normal points from the shape to the circle.</summary>
		internal bool Touches(Vector2 center, float radius, out Vector2 normal, out float depth)
		{
			normal = Vector2.zero;
			depth = 0;
			Vector2 c;
			float r;
			if (IsCircle(out c, out r)) {
				Vector2 apart = center - c;
				depth = radius + r - apart.magnitude;
				normal = apart == Vector2.zero ? new Vector2(0, 1) : apart.normalized;
				return depth > 0;
			}
			bool closed;
			Vector2[] pts = Outline(out closed);
			Vector2 nearest = center;
			float best = float.PositiveInfinity;
			foreach (var s in Segments(pts, closed)) {
				Vector2 e = s.Item2 - s.Item1;
				float t = e.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(center - s.Item1, e) / e.sqrMagnitude) : 0;
				Vector2 q = s.Item1 + e * t;
				if ((center - q).magnitude < best) {
					best = (center - q).magnitude;
					nearest = q;
				}
			}
			if (closed && Inside(pts, center)) {
				normal = (nearest - center).normalized;
				depth = best + radius;
				return true;
			}
			normal = (center - nearest).normalized;
			depth = radius - best;
			return depth > 0 && best > 0;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool IsCircle(out Vector2 center, out float r)
		{
			Vector3 s = transform.lossyScale;
			center = transform.position;
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			return true;
		}

		internal override Vector2[] Outline(out bool closed)
		{
			closed = true;
			return new Vector2[0];
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2[] Outline(out bool closed)
		{
			closed = true;
			float x = size.x / 2, y = size.y / 2;
			return World(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
		}
	}

	/// <summary>A closed polygon.</summary>
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0, 0.5f) };

		internal override Vector2[] Outline(out bool closed)
		{
			closed = true;
			return World(points);
		}
	}

	/// <summary>An open line through its points.</summary>
	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

		internal override Vector2[] Outline(out bool closed)
		{
			closed = false;
			return World(points);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;

		/// <summary>Applied as an impulse of one fixed step.</summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
		/// <summary>
		/// The position is ignored, so no torque results, unlike Unity, which also turns the body
		/// when the force acts off its centre of mass.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		/// <summary>Contacts slower than this along the normal stop instead of bouncing.</summary>
		public static float velocityThreshold = 1f;
		internal static Dictionary<Tuple<Collider2D, Collider2D>, bool> contacts = new Dictionary<Tuple<Collider2D, Collider2D>, bool>();

		/// <summary>The nearest enabled collider on the mask's layers along the ray, one holding the origin first.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D { distance = distance };
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0)) {
				float t = c.RayDistance(origin, dir);
				if (t >= 0 && t <= hit.distance)
					hit = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
			}
			return hit;
		}

		static List<Collider2D> Colliders()
		{
			return Engine.FindAll(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled).ToList();
		}

		/// <summary>Moves each body by its velocity in short steps; a solid contact pushes it out and
		/// reflects its velocity about the normal. Then calls Enter, Stay and Exit on both objects.</summary>
		internal static void Step(float dt)
		{
			var now = new Dictionary<Tuple<Collider2D, Collider2D>, bool>();
			List<Collider2D> all = Colliders();
			foreach (Rigidbody2D rb in Engine.FindAll(typeof(Rigidbody2D)).Cast<Rigidbody2D>()) {
				// Contacts are found only through a CircleCollider2D on the body's own object, so
				// bodies of other shapes move without colliding, whereas Unity collides every
				// shape.
				CircleCollider2D body = rb.GetComponent<CircleCollider2D>();
				int steps = Math.Max(1, (int)Math.Ceiling(rb.velocity.magnitude * dt / 0.05f));
				for (int i = 0; i < steps; i++) {
					rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * (dt / steps));
					if (body == null || !body.enabled)
						continue;
					foreach (Collider2D other in all) {
						Vector2 c, normal;
						float r, depth;
						if (other.gameObject == rb.gameObject || now.ContainsKey(Tuple.Create(other, (Collider2D)body)))
							continue;
						body.IsCircle(out c, out r);
						if (!other.Touches(c, r, out normal, out depth))
							continue;
						bool trigger = body.isTrigger || other.isTrigger;
						now[Tuple.Create((Collider2D)body, other)] = trigger;
						if (trigger)
							continue;
						rb.transform.position = rb.transform.position + (Vector3)(normal * depth);
						float along = Vector2.Dot(rb.velocity, normal);
						if (along < 0)
							rb.velocity = rb.velocity - normal * (along * (-along >= velocityThreshold ? 2 : 1));
					}
				}
			}
			var before = contacts;
			contacts = now;
			foreach (var pair in now)
				Send(pair.Key, pair.Value, before.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
			foreach (var pair in before.Where(p => !now.ContainsKey(p.Key)))
				Send(pair.Key, pair.Value, "Exit2D");
		}

		static void Send(Tuple<Collider2D, Collider2D> pair, bool trigger, string what)
		{
			// Trigger pairs get no Stay message here, though Unity sends OnTriggerStay2D.
			if (trigger && what == "Stay2D")
				return;
			Collider2D a = pair.Item1, b = pair.Item2;
			foreach (var side in new[] { Tuple.Create(a, b), Tuple.Create(b, a) }) {
				if (!side.Item1 || !side.Item2)
					return;
				object info = trigger ? (object)side.Item2 : new Collision2D { collider = side.Item2 };
				foreach (MonoBehaviour m in side.Item1.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (m && m.enabled)
						Engine.Call(m, (trigger ? "OnTrigger" : "OnCollision") + what, info);
			}
		}
	}
}
