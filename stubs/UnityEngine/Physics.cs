// Stands in for the Unity engine: colliders, rigidbodies, raycasts, the physics step and triggers.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } }
		public Vector3 direction { get { return d; } }
	}

	public struct RaycastHit
	{
		Collider col;
		Vector3 pt;
		float dist;
		internal RaycastHit(Collider collider, Vector3 point, float distance) { col = collider; pt = point; dist = distance; }
		public Collider collider { get { return col; } }
		public Vector3 point { get { return pt; } }
		public float distance { get { return dist; } }
	}

	// Colliders live in world space: the centre and size or radius follow the transform's position
	// and lossy scale; rotation is ignored.
	public abstract class Collider : Component
	{
		bool on = true, trigger;

		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger { get { return trigger; } set { trigger = value; } }

		internal bool Usable { get { return !destroyed && on && go.Live; } }
		internal abstract Shape GetShape();

		// Hits this collider only, if it is enabled on an active object and the ray starts outside it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			if (!Usable || !GetShape().Hit(ray, out t) || t > distance) return false;
			hitInfo = new RaycastHit(this, ray.origin + ray.direction * t, t);
			return true;
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			var c = (Collider)original;
			on = c.on;
			trigger = c.trigger;
		}
	}

	public sealed class BoxCollider : Collider
	{
		Vector3 c = Vector3.zero, s = new Vector3(1, 1, 1);

		public Vector3 center { get { return c; } set { c = value; } }
		public Vector3 size { get { return s; } set { s = value; } }

		internal override Shape GetShape()
		{
			Vector3 scale = transform.lossyScale;
			Vector3 h = Vector3.Scale(s, scale) * 0.5f;
			return new Shape { box = true, c = transform.position + Vector3.Scale(c, scale), h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z)) };
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			var b = (BoxCollider)original;
			c = b.c;
			s = b.s;
		}
	}

	public sealed class SphereCollider : Collider
	{
		Vector3 c = Vector3.zero;
		float r = 0.5f;

		public Vector3 center { get { return c; } set { c = value; } }
		public float radius { get { return r; } set { r = value; } }

		// The radius grows with the largest axis of the scale.
		internal override Shape GetShape()
		{
			Vector3 scale = transform.lossyScale;
			float k = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			return new Shape { c = transform.position + Vector3.Scale(c, scale), r = r * k };
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			var s = (SphereCollider)original;
			c = s.c;
			r = s.r;
		}
	}

	public sealed class Rigidbody : Component
	{
		float m = 1;
		bool gravity = true, kinematic;
		internal Vector3 velocity = Vector3.zero;

		public float mass { get { return m; } set { m = value; } }
		public bool useGravity { get { return gravity; } set { gravity = value; } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; } }

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			var b = (Rigidbody)original;
			m = b.m;
			gravity = b.gravity;
			kinematic = b.kinematic;
			velocity = b.velocity;
		}
	}

	// A box (centre, half extents) or a sphere (centre, radius) in world space.
	struct Shape
	{
		internal bool box;
		internal Vector3 c, h;
		internal float r;

		float HalfZ { get { return box ? h.z : r; } }

		// Distance along the ray to where it enters the shape; false if it misses or starts inside.
		internal bool Hit(Ray ray, out float t)
		{
			Vector3 o = ray.origin, d = ray.direction;
			t = 0;
			if (!box) {
				Vector3 m = o - c;
				float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
				if (cc <= 0) return false;
				float disc = b * b - cc;
				if (b > 0 || disc < 0) return false;
				t = -b - Mathf.Sqrt(disc);
				return true;
			}
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float oi = o.Axis(i), di = d.Axis(i), lo = c.Axis(i) - h.Axis(i), hi = c.Axis(i) + h.Axis(i);
				if (Mathf.Abs(di) < 1e-9f) {
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tMin) tMin = t1;
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMin < 0) return false;
			t = tMin;
			return true;
		}

		internal static bool Overlap(Shape a, Shape b)
		{
			if (a.box && b.box)
				return Mathf.Abs(a.c.x - b.c.x) < a.h.x + b.h.x && Mathf.Abs(a.c.y - b.c.y) < a.h.y + b.h.y && Mathf.Abs(a.c.z - b.c.z) < a.h.z + b.h.z;
			if (!a.box && !b.box)
				return (a.c - b.c).sqrMagnitude < (a.r + b.r) * (a.r + b.r);
			Shape s = a.box ? b : a, x = a.box ? a : b;
			Vector3 q = new Vector3(Mathf.Clamp(s.c.x, x.c.x - x.h.x, x.c.x + x.h.x), Mathf.Clamp(s.c.y, x.c.y - x.h.y, x.c.y + x.h.y), Mathf.Clamp(s.c.z, x.c.z - x.h.z, x.c.z + x.h.z));
			return (s.c - q).sqrMagnitude < s.r * s.r;
		}

		// Penetration in the xy plane (the game is flat) of shapes whose z extents overlap: the
		// normal points from b to a, depth is how far a must move along it to come free.
		internal static bool Contact(Shape a, Shape b, int seed, out Vector3 normal, out float depth)
		{
			normal = Vector3.zero;
			depth = 0;
			if (Mathf.Abs(a.c.z - b.c.z) >= a.HalfZ + b.HalfZ) return false;
			float dx = a.c.x - b.c.x, dy = a.c.y - b.c.y;
			if (!a.box && !b.box) {
				float dist = Mathf.Sqrt(dx * dx + dy * dy);
				depth = a.r + b.r - dist;
				if (depth <= 0) return false;
				normal = dist > 1e-6f ? new Vector3(dx / dist, dy / dist, 0) : Spread(seed);
				return true;
			}
			if (a.box && b.box) {
				float ox = a.h.x + b.h.x - Mathf.Abs(dx), oy = a.h.y + b.h.y - Mathf.Abs(dy);
				if (ox <= 0 || oy <= 0) return false;
				if (ox < oy) { depth = ox; normal = new Vector3(dx < 0 ? -1 : 1, 0, 0); }
				else { depth = oy; normal = new Vector3(0, dy < 0 ? -1 : 1, 0); }
				return true;
			}
			// A circle against a rectangle, worked out for the circle and turned round if a is the box.
			Shape s = a.box ? b : a, x = a.box ? a : b;
			float sx = s.c.x - x.c.x, sy = s.c.y - x.c.y;
			float qx = Mathf.Clamp(sx, -x.h.x, x.h.x), qy = Mathf.Clamp(sy, -x.h.y, x.h.y);
			float ex = sx - qx, ey = sy - qy, e = Mathf.Sqrt(ex * ex + ey * ey);
			if (e > 1e-6f) {
				depth = s.r - e;
				if (depth <= 0) return false;
				normal = new Vector3(ex / e, ey / e, 0);
			} else {
				// The centre is inside the rectangle: out by the nearest side.
				float fx = x.h.x - Mathf.Abs(sx), fy = x.h.y - Mathf.Abs(sy);
				if (fx < fy) { depth = fx + s.r; normal = new Vector3(sx < 0 ? -1 : 1, 0, 0); }
				else { depth = fy + s.r; normal = new Vector3(0, sy < 0 ? -1 : 1, 0); }
			}
			if (a.box) normal = -normal;
			return true;
		}

		// A direction that differs from pair to pair, for bodies exactly on top of each other.
		static Vector3 Spread(int seed)
		{
			float angle = seed * 2.39996f;
			return new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> touching = new HashSet<long>();
		const int Iterations = 20;
		const float MaxStep = 0.05f;

		// The nearest hit among enabled colliders of active scene objects, triggers included.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Component c in Engine.components) {
				var col = c as Collider;
				RaycastHit h;
				if (col != null && col.Raycast(ray, out h, distance) && (!found || h.distance < hitInfo.distance)) {
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			touching.Clear();
		}

		// Non-kinematic bodies fall along gravity and are pushed out of solid (non-trigger)
		// colliders; two such bodies share the push by their masses.
		internal static void Simulate(float dt)
		{
			var bodies = new Dictionary<GameObject, Rigidbody>();
			foreach (Component c in Engine.components) {
				var rb = c as Rigidbody;
				if (rb == null || rb.destroyed || !rb.go.Live || rb.isKinematic || bodies.ContainsKey(rb.go)) continue;
				bodies[rb.go] = rb;
				if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
				rb.transform.position = rb.transform.position + rb.velocity * dt;
			}
			var cols = new List<Collider>();
			foreach (Component c in Engine.components) {
				var col = c as Collider;
				if (col != null && col.Usable && !col.isTrigger) cols.Add(col);
			}
			int n = cols.Count;
			var body = new Rigidbody[n];
			var shapes = new Shape[n];
			var moving = new List<int>();
			var still = new List<int>();
			var sameObject = new Dictionary<GameObject, List<int>>();
			for (int i = 0; i < n; i++) {
				bodies.TryGetValue(cols[i].go, out body[i]);
				(body[i] != null ? moving : still).Add(i);
				shapes[i] = cols[i].GetShape();
				List<int> list;
				if (!sameObject.TryGetValue(cols[i].go, out list)) sameObject[cols[i].go] = list = new List<int>();
				list.Add(i);
			}
			// Bodies among themselves first, then against the colliders that do not move, so that
			// each round ends with nothing inside a wall.
			for (int iteration = 0; iteration < Iterations; iteration++) {
				bool moved = false;
				for (int p = 0; p < moving.Count; p++)
					for (int q = p + 1; q < moving.Count; q++)
						moved |= Resolve(cols, moving[p], moving[q], body, shapes, sameObject);
				foreach (int i in moving)
					foreach (int j in still)
						moved |= Resolve(cols, i, j, body, shapes, sameObject);
				if (!moved) break;
			}
		}

		static bool Resolve(List<Collider> cols, int i, int j, Rigidbody[] body, Shape[] shapes, Dictionary<GameObject, List<int>> sameObject)
		{
			Rigidbody a = body[i], b = body[j];
			if (cols[i].go == cols[j].go) return false;
			Vector3 normal;
			float depth;
			if (!Shape.Contact(shapes[i], shapes[j], cols[i].id * 7919 + cols[j].id, out normal, out depth) || depth < 1e-5f) return false;
			// Between two bodies a round moves them only a little, so that none is pushed through a wall.
			if (a != null && b != null) depth = Mathf.Min(depth, MaxStep);
			float wa = a == null ? 0 : 1 / Mathf.Max(a.mass, 1e-6f), wb = b == null ? 0 : 1 / Mathf.Max(b.mass, 1e-6f);
			float sum = wa + wb;
			if (a != null) Move(a, normal * (depth * wa / sum), sameObject, shapes);
			if (b != null) Move(b, normal * (-depth * wb / sum), sameObject, shapes);
			// Inelastic: the bodies stop closing in along the normal.
			Vector3 va = a == null ? Vector3.zero : a.velocity, vb = b == null ? Vector3.zero : b.velocity;
			float closing = Vector3.Dot(va - vb, normal);
			if (closing < 0) {
				float impulse = -closing / sum;
				if (a != null) a.velocity = a.velocity + normal * (impulse * wa);
				if (b != null) b.velocity = b.velocity - normal * (impulse * wb);
			}
			return true;
		}

		static void Move(Rigidbody rb, Vector3 delta, Dictionary<GameObject, List<int>> sameObject, Shape[] shapes)
		{
			rb.transform.position = rb.transform.position + delta;
			foreach (int k in sameObject[rb.go]) shapes[k].c = shapes[k].c + delta;
		}

		// Where a trigger overlaps another collider, both objects' scripts get OnTriggerEnter on the
		// first frame and OnTriggerStay on every frame of the overlap.
		internal static void Triggers()
		{
			var cols = new List<Collider>();
			foreach (Component c in Engine.components) {
				var col = c as Collider;
				if (col != null && col.Usable && !col.destroyPending && !col.go.destroyPending) cols.Add(col);
			}
			var shapes = new Shape[cols.Count];
			for (int i = 0; i < cols.Count; i++) shapes[i] = cols[i].GetShape();
			var now = new HashSet<long>();
			var pairs = new List<KeyValuePair<Collider, Collider>>();
			var entered = new List<bool>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if ((!a.isTrigger && !b.isTrigger) || a.go == b.go || !Shape.Overlap(shapes[i], shapes[j])) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					pairs.Add(new KeyValuePair<Collider, Collider>(a, b));
					entered.Add(!touching.Contains(key));
				}
			touching = now;
			for (int i = 0; i < pairs.Count; i++) {
				Collider a = pairs[i].Key, b = pairs[i].Value;
				if (entered[i]) {
					Engine.Send(a.go, "OnTriggerEnter", b);
					Engine.Send(b.go, "OnTriggerEnter", a);
				}
				Engine.Send(a.go, "OnTriggerStay", b);
				Engine.Send(b.go, "OnTriggerStay", a);
			}
		}
	}
}
