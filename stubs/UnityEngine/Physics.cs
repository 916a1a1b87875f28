// Stands in for Unity's physics (Rigidbody, colliders, WheelCollider, Physics, RaycastHit, Collision): the least of it, in the x-y plane the game lives in.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;

		// added since the last step, which applies them
		internal Vector3 force;
		internal float torque;

		public void AddForce(Vector3 force) { this.force += force; }
		public void AddTorque(Vector3 torque) { this.torque += torque.z; }
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force);
			torque += Physics.Cross(position - worldCenterOfMass, force);
		}
		// away from the explosion and upwardsModifier up, less with the distance, none beyond the radius
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = worldCenterOfMass - explosionPosition;
			float falloff = 1f - away.magnitude / explosionRadius;
			if (falloff > 0f) AddForce((away + Vector3.up * upwardsModifier).normalized * explosionForce * falloff);
		}
		public void MovePosition(Vector3 position) { transform.position = position; }

		internal Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

		// about z, as if the mass sat a metre from its centre; a frozen rotation doesn't turn
		internal float inertia { get { return (constraints & RigidbodyConstraints.FreezeRotationZ) != 0 ? float.PositiveInfinity : mass; } }
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
	}

	public class Collider : Component
	{
		public bool isTrigger;
		PhysicMaterial m_material;

		// as Unity, a collider with no material of its own has the default one
		public PhysicMaterial material
		{
			get { return m_material ?? (m_material = new PhysicMaterial()); }
			set { m_material = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Shape s = shape;
				Vector3 v = Physics.Perp(s.u);
				Bounds b = new Bounds(s.c, Vector3.zero);
				b.extents = new Vector3(s.r + s.hx * Mathf.Abs(s.u.x) + s.hy * Mathf.Abs(v.x), s.r + s.hx * Mathf.Abs(s.u.y) + s.hy * Mathf.Abs(v.y), s.r + s.hz);
				return b;
			}
		}

		// its outline in the x-y plane, in the world
		internal virtual Shape shape { get { return Shape.Circle(transform, Vector3.zero, 0f); } }
	}

	// a collider's outline in the x-y plane: a box (centre, unit x axis, half sizes; hz the half depth) or, with no box, a circle of radius r
	internal struct Shape
	{
		public Vector3 c;
		public Vector3 u;
		public float hx, hy, hz, r;

		public bool round { get { return hx == 0f && hy == 0f; } }

		public static Shape Box(Transform t, Vector3 center, Vector3 size)
		{
			Shape s = new Shape();
			s.c = t.TransformPoint(center);
			s.u = Physics.Flat(t.rotation * Vector3.right).normalized;
			Vector3 half = Vector3.Scale(size, t.lossyScale) * 0.5f;
			s.hx = Mathf.Abs(half.x);
			s.hy = Mathf.Abs(half.y);
			s.hz = Mathf.Abs(half.z);
			return s;
		}

		public static Shape Circle(Transform t, Vector3 center, float radius)
		{
			Shape s = new Shape();
			s.c = t.TransformPoint(center);
			s.u = Vector3.right;
			Vector3 scale = t.lossyScale;
			s.r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			return s;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Shape shape { get { return Shape.Box(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Shape shape { get { return Shape.Circle(transform, center, radius); } }
	}

	// as the upright box around it
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Shape shape { get { return Shape.Box(transform, center, new Vector3(2f * radius, height, 2f * radius)); } }
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct WheelHit
	{
		public Collider collider;
		public float forwardSlip;
	}

	// a wheel on a ray down from its centre (Physics.Step rolls it); it rolls with the ground, so its forwardSlip stays 0
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public float mass = 1f;
		public float motorTorque;
		public float brakeTorque;
		public float rpm;
		public bool isGrounded;
		internal WheelHit groundHit;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = groundHit;
			return isGrounded;
		}

		internal override Shape shape { get { return Shape.Circle(transform, center, radius); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;

		// Unity 4's old name for it
		public Vector3 impactForceSum { get { return relativeVelocity; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// as Unity's defaults: shapes this close touch, and no body turns faster (radians a second)
		const float contactOffset = 0.01f;
		const float maxAngularVelocity = 7f;
		// the share of an overlap a step takes away, and the rounds of the contacts' solve
		const float correction = 0.2f;
		const int iterations = 8;

		// the pairs of colliders that touched at the last step
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, ~(1 << 2));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			List<Collider> colliders = new List<Collider>();
			Gather(colliders, null);
			return Cast(colliders, null, origin, direction, distance, layerMask, null, out hitInfo);
		}

		// one fixed step: forces change the bodies' velocities, the wheels push them and hold them up, the contacts keep them out of
		// what they touch, then they move; last, those touching are told
		internal static void Step(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			Gather(colliders, bodies);
			foreach (Rigidbody b in bodies)
			{
				if (!b.isKinematic)
				{
					b.velocity = (b.velocity + ((b.useGravity ? gravity : Vector3.zero) + b.force / b.mass) * dt) * Mathf.Clamp01(1f - b.drag * dt);
					b.angularVelocity.z = Mathf.Clamp((b.angularVelocity.z + b.torque / b.inertia * dt) * Mathf.Clamp01(1f - b.angularDrag * dt), -maxAngularVelocity, maxAngularVelocity);
				}
				b.force = Vector3.zero;
				b.torque = 0f;
			}

			List<Contact> contacts = new List<Contact>();
			List<(GameObject, string, object)> told = new List<(GameObject, string, object)>();
			Shape[] shapes = colliders.ConvertAll(c => c.shape).ToArray();
			Rigidbody[] owners = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			Transform[] roots = colliders.ConvertAll(c => c.transform.root).ToArray();
			for (int i = 0; i < colliders.Count; i++)
			{
				if (colliders[i] is WheelCollider) Roll((WheelCollider)colliders[i], colliders, shapes, contacts, dt);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();

			// a body's colliders against the others near: each pair once, none within one vehicle (as its jointed parts), no wheel (it has its ray)
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = 0; owners[i] != null && j < colliders.Count; j++)
				{
					Collider x = colliders[i], y = colliders[j];
					if ((owners[j] != null && j <= i) || roots[i] == roots[j] || x is WheelCollider || y is WheelCollider || (x.isTrigger && y.isTrigger)) continue;
					Vector3 apart = Flat(shapes[i].c - shapes[j].c);
					float reach = Reach(shapes[i]) + Reach(shapes[j]) + contactOffset;
					if (Dot(apart, apart) > reach * reach) continue;
					Vector3 normal, point;
					float depth = Depth(shapes[i], shapes[j], out normal, out point);
					if (depth < -contactOffset) continue;
					now.Add((x, y));
					bool entered = !touching.Contains((x, y));
					if (x.isTrigger || y.isTrigger)
					{
						if (!entered) continue;
						told.Add((Owner(x, owners[i]), "OnTriggerEnter", y));
						told.Add((Owner(y, owners[j]), "OnTriggerEnter", x));
						continue;
					}
					Rigidbody a = Moving(owners[i]), b = Moving(owners[j]);
					if (a == null && b == null) continue;
					contacts.Add(new Contact(a, b, point, normal, depth, dt));
					Vector3 relative = (owners[j] != null ? owners[j].velocity : Vector3.zero) - owners[i].velocity;
					string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
					told.Add((Owner(x, owners[i]), message, Hit(x, y, relative)));
					told.Add((Owner(y, owners[j]), message, Hit(y, x, -relative)));
				}
			}
			touching = now;

			for (int k = 0; k < iterations; k++)
			{
				foreach (Contact c in contacts) c.Solve();
			}

			foreach (Rigidbody b in bodies)
			{
				if (b.isKinematic) continue;
				// it turns about its centre of mass
				Transform t = b.transform;
				Vector3 centre = b.worldCenterOfMass;
				Quaternion turn = Quaternion.AngleAxis(b.angularVelocity.z * dt * Mathf.Rad2Deg, Vector3.forward);
				t.rotation = turn * t.rotation;
				t.position = centre + turn * (t.position - centre) + b.velocity * dt;
			}

			foreach ((GameObject g, string message, object value) in told)
			{
				if (g.activeInHierarchy) g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			}
		}

		// a wheel stands on what a ray down from its centre meets within its reach: there it pushes its body along the ground
		// (negative torque ahead, to +x), its brake takes speed off (not past a stop), and it holds the body up at the suspension's rest
		static void Roll(WheelCollider w, List<Collider> colliders, Shape[] shapes, List<Contact> contacts, float dt)
		{
			Transform t = w.transform;
			RaycastHit hit;
			w.isGrounded = Cast(colliders, shapes, t.TransformPoint(w.center), t.TransformDirection(Vector3.down), w.radius + w.suspensionDistance, ~0, t.root, out hit);
			w.groundHit = new WheelHit();
			w.groundHit.collider = hit.collider;

			Rigidbody body = Moving(w.attachedRigidbody);
			if (body == null) return;
			Vector3 ahead = w.isGrounded ? new Vector3(hit.normal.y, -hit.normal.x, 0f) : Flat(t.right).normalized;
			if (w.isGrounded)
			{
				float speed = Dot(body.velocity, ahead);
				float brake = Mathf.Min(Mathf.Abs(speed), w.brakeTorque / w.radius / body.mass * dt);
				body.velocity += ahead * (-w.motorTorque / w.radius / body.mass * dt - (speed > 0f ? brake : -brake));
				float rest = w.radius + w.suspensionDistance * (1f - w.suspensionSpring.targetPosition);
				contacts.Add(new Contact(body, Moving(hit.collider.attachedRigidbody), hit.point, hit.normal, rest - hit.distance, dt));
			}
			// turning as it rolls: negative toward +x
			w.rpm = -Dot(body.velocity, ahead) / (2f * Mathf.PI * w.radius) * 60f;
		}

		// the nearest collider a ray enters within distance, on the mask's layers (their shapes given, or found); a wheel's ray (own: its
		// vehicle's root) skips triggers and its own vehicle
		static bool Cast(List<Collider> colliders, Shape[] shapes, Vector3 origin, Vector3 direction, float distance, int layerMask, Transform own, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 ray = Flat(direction).normalized;
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider c = colliders[i];
				if (c is WheelCollider || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (own != null && (c.isTrigger || c.transform.root == own)) continue;
				Shape s = shapes != null ? shapes[i] : c.shape;
				if (Flat(s.c - origin).magnitude > distance + Reach(s)) continue;
				Vector3 normal;
				float at = Enter(s, origin, ray, out normal);
				if (at < 0f || at > distance) continue;
				distance = at;
				hit.collider = c;
				hit.distance = at;
				hit.point = origin + ray * at;
				hit.normal = normal;
			}
			return hit.collider != null;
		}

		// how far along the ray (from o, unit) it enters the shape, and the normal there; -1 when it misses or starts inside
		static float Enter(Shape s, Vector3 o, Vector3 ray, out Vector3 normal)
		{
			Vector3 m = Flat(o - s.c);
			normal = Vector3.zero;
			if (s.round)
			{
				float b = Dot(m, ray), c = Dot(m, m) - s.r * s.r, d = b * b - c;
				if (c <= 0f || b >= 0f || d < 0f) return -1f;
				float at = -b - Mathf.Sqrt(d);
				normal = (m + ray * at) / s.r;
				return at;
			}
			// through the box's two slabs
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 2; i++)
			{
				Vector3 axis = i == 0 ? s.u : Perp(s.u);
				float half = i == 0 ? s.hx : s.hy, p = Dot(m, axis), q = Dot(ray, axis);
				if (Mathf.Abs(q) < 1e-6f)
				{
					if (Mathf.Abs(p) > half) return -1f;
					continue;
				}
				float near = Mathf.Min((-half - p) / q, (half - p) / q), far = Mathf.Max((-half - p) / q, (half - p) / q);
				if (near > enter)
				{
					enter = near;
					normal = q > 0f ? -axis : axis;
				}
				exit = Mathf.Min(exit, far);
			}
			return enter >= 0f && enter <= exit ? enter : -1f;
		}

		// how deep a goes into b (below 0: the gap between them), the way out for a, and where they meet
		static float Depth(Shape a, Shape b, out Vector3 normal, out Vector3 point)
		{
			if (a.round && b.round)
			{
				Vector3 d = Flat(a.c - b.c);
				float length = d.magnitude;
				normal = length > 1e-6f ? d / length : Vector3.up;
				point = b.c + normal * b.r;
				return a.r + b.r - length;
			}
			if (b.round)
			{
				float depth = Depth(b, a, out normal, out point);
				normal = -normal;
				return depth;
			}
			Vector3 v = Perp(b.u), m = Flat(a.c - b.c);
			if (a.round)
			{
				// the circle against the box's nearest point, or from inside, its nearest face
				float x = Dot(m, b.u), y = Dot(m, v);
				if (Mathf.Abs(x) > b.hx || Mathf.Abs(y) > b.hy)
				{
					point = b.c + b.u * Mathf.Clamp(x, -b.hx, b.hx) + v * Mathf.Clamp(y, -b.hy, b.hy);
					Vector3 d = Flat(a.c - point);
					normal = d.normalized;
					return a.r - d.magnitude;
				}
				if (b.hx - Mathf.Abs(x) < b.hy - Mathf.Abs(y))
				{
					normal = x < 0f ? -b.u : b.u;
					point = b.c + normal * b.hx + v * y;
					return a.r + b.hx - Mathf.Abs(x);
				}
				normal = y < 0f ? -v : v;
				point = b.c + b.u * x + normal * b.hy;
				return a.r + b.hy - Mathf.Abs(y);
			}
			// two boxes: along the face normal they overlap least; they meet between the points of each furthest into the other
			float least = float.PositiveInfinity;
			normal = Vector3.up;
			for (int i = 0; i < 4; i++)
			{
				Vector3 axis = i == 0 ? a.u : i == 1 ? Perp(a.u) : i == 2 ? b.u : v;
				float along = Dot(m, axis), overlap = Extent(a, axis) + Extent(b, axis) - Mathf.Abs(along);
				if (overlap >= least) continue;
				least = overlap;
				normal = along < 0f ? -axis : axis;
			}
			point = (Furthest(a, -normal) + Furthest(b, normal)) * 0.5f;
			return least;
		}

		// no point of the shape is further from its centre
		static float Reach(Shape s) { return s.r + s.hx + s.hy; }

		static float Extent(Shape s, Vector3 axis) { return s.hx * Mathf.Abs(Dot(s.u, axis)) + s.hy * Mathf.Abs(Dot(Perp(s.u), axis)); }

		// the box's corner furthest along dir, or the middle of its edge facing dir
		static Vector3 Furthest(Shape s, Vector3 dir)
		{
			float x = Dot(s.u, dir), y = Dot(Perp(s.u), dir);
			return s.c + s.u * s.hx * (x > 0.01f ? 1f : x < -0.01f ? -1f : 0f) + Perp(s.u) * s.hy * (y > 0.01f ? 1f : y < -0.01f ? -1f : 0f);
		}

		// what a collider's owner is told of a touch: its collider, the other, and how fast they met
		static Collision Hit(Collider own, Collider other, Vector3 relativeVelocity)
		{
			ContactPoint p = new ContactPoint();
			p.thisCollider = own;
			p.otherCollider = other;
			Collision c = new Collision();
			c.contacts = new ContactPoint[] { p };
			c.relativeVelocity = relativeVelocity;
			return c;
		}

		// as Unity, a collider's messages go to its body's object, or its own without one
		static GameObject Owner(Collider c, Rigidbody body) { return body != null ? body.gameObject : c.gameObject; }

		static Rigidbody Moving(Rigidbody b)
		{
			if (b == null || !b.isKinematic) return b;
			// a kinematic part carried by a body, as by its joint: what it meets pushes that body
			for (Transform t = b.transform.parent; t != null; t = t.parent)
			{
				Rigidbody carrier = t.GetComponent<Rigidbody>();
				if (carrier != null) return Moving(carrier);
			}
			return null;
		}

		// the colliders (and the bodies) on active objects
		static void Gather(List<Collider> colliders, List<Rigidbody> bodies)
		{
			foreach (GameObject g in Player.objects)
			{
				if (g.transform.parent == null) Gather(g.transform, colliders, bodies);
			}
		}

		static void Gather(Transform t, List<Collider> colliders, List<Rigidbody> bodies)
		{
			if (!t.gameObject.m_active) return;
			foreach (Component c in t.gameObject.components)
			{
				if (c is Collider) colliders.Add((Collider)c);
				if (c is Rigidbody && bodies != null) bodies.Add((Rigidbody)c);
			}
			foreach (Transform child in t.children) Gather(child, colliders, bodies);
		}

		// vectors in the x-y plane
		internal static Vector3 Flat(Vector3 a) { return new Vector3(a.x, a.y, 0f); }
		internal static Vector3 Perp(Vector3 a) { return new Vector3(-a.y, a.x, 0f); }
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y; }
		internal static float Cross(Vector3 a, Vector3 b) { return a.x * b.y - a.y * b.x; }

		// a point where body a is kept from going into b (or the world, null) along the normal
		class Contact
		{
			Rigidbody a, b;
			Vector3 ra, rb, normal;
			float bias, give, impulse;

			public Contact(Rigidbody a, Rigidbody b, Vector3 point, Vector3 normal, float depth, float dt)
			{
				this.a = a;
				this.b = b;
				this.normal = normal;
				ra = a != null ? Flat(point - a.worldCenterOfMass) : Vector3.zero;
				rb = b != null ? Flat(point - b.worldCenterOfMass) : Vector3.zero;
				// an overlap goes out over a few steps, a gap may close in this one
				bias = depth > 0f ? depth * correction / dt : depth / dt;
				give = Give(a, ra) + Give(b, rb);
			}

			// the push that stops them going into each other faster than the bias allows; all pushes so far add up to a push, never a pull
			public void Solve()
			{
				float approach = Dot(Velocity(a, ra) - Velocity(b, rb), normal);
				float push = Mathf.Max(impulse + (bias - approach) / give, 0f) - impulse;
				impulse += push;
				Push(a, ra, normal * push);
				Push(b, rb, normal * -push);
			}

			float Give(Rigidbody body, Vector3 r)
			{
				if (body == null) return 0f;
				float arm = Cross(r, normal);
				return 1f / body.mass + arm * arm / body.inertia;
			}

			static Vector3 Velocity(Rigidbody body, Vector3 r)
			{
				if (body == null) return Vector3.zero;
				float w = body.angularVelocity.z;
				return body.velocity + new Vector3(-w * r.y, w * r.x, 0f);
			}

			static void Push(Rigidbody body, Vector3 r, Vector3 impulse)
			{
				if (body == null) return;
				body.velocity += impulse / body.mass;
				body.angularVelocity.z += Cross(r, impulse) / body.inertia;
			}
		}
	}
}
