// Stand-in for the Unity engine's physics, written for this project from the game's calls: colliders
// are their world bounds (box, sphere, capsule); queries (OverlapSphere, Raycast, SphereCast) and the
// trigger/collision messages of each physics step are computed from those bounds (a sphere's contacts from
// its sphere); rigidbodies integrate velocity and gravity, rest on solid colliders below them and fall asleep once settled.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum ConfigurableJointMotion { Locked, Limited, Free }

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public PhysicMaterial material;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				Vector3 e = local.extents;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
		internal bool Live { get { return _enabled && !_destroyed && gameObject.activeInHierarchy; } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Physics.RayHits(this, ray, maxDistance, 0f, out hitInfo); }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override Bounds LocalBounds
		{
			get
			{
				Vector3 size = Vector3.one * radius * 2f;
				size[direction] = Mathf.Max(height, radius * 2f);
				return new Bounds(center, size);
			}
		}
	}

	public class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f, sleepVelocity = 0.14f;
		public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyInterpolation interpolation;
		[NonSerialized] internal int _stillSteps;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * dt / mass; break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
			WakeUp();
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }
		/// <summary>
		/// The position is ignored here, so no torque comes from pushing off the centre of mass,
		/// unlike Unity, where a force at such a point also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			// The upwards modifier is added to the direction here, whereas Unity treats the
			// explosion as centred that far below the given position.
			Vector3 dir = (d.normalized + Vector3.up * upwardsModifier).normalized;
			AddForce(dir * explosionForce * falloff, mode);
		}
		/// <summary>
		/// The ForceMode is ignored and the torque is divided by mass here, unlike Unity, which
		/// follows the mode and scales by the inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime / mass; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public bool IsSleeping() { return _stillSteps >= 10; }
		public void WakeUp() { _stillSteps = 0; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor, axis = Vector3.right, connectedAnchor;
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}
	public struct SoftJointLimit { public float limit, spring, damper, bounciness; }
	public class CharacterJoint : Joint { public Vector3 swingAxis = Vector3.up; public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit; }
	public class FixedJoint : Joint { }
	public class SpringJoint : Joint { public float spring = 10f, damper = 0.2f, minDistance, maxDistance; }
	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
		public Quaternion targetRotation = Quaternion.identity;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static readonly string[] Names = new string[32];
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		static Dictionary<long, KeyValuePair<Collider, Collider>> _contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Reset() { _contacts.Clear(); }

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Engine.AllObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			// Each collider is measured by its world bounds here, so a sphere or capsule counts as
			// its box, unlike Unity, which tests the real shape.
			return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		// Ray against a collider's bounds grown by radius (a sphere cast when radius > 0).
		internal static bool RayHits(Collider c, Ray ray, float maxDistance, float radius, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// Spheres and capsules are hit on their bounding box here, so the normal is always
			// along one axis, unlike Unity, which hits the curved surface.
			Bounds b = c.bounds;
			b.Expand(radius * 2f);
			Vector3 o = ray.origin, d = ray.direction;
			float tMin = 0f, tMax = maxDistance;
			int axisHit = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < b.min[i] || o[i] > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin) { tMin = t1; axisHit = i; }
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			if (axisHit < 0) return false; // as Unity's: a ray starting inside a collider does not hit it
			hit.collider = c;
			hit.distance = tMin;
			hit.point = o + d * tMin;
			Vector3 n = Vector3.zero;
			if (axisHit >= 0) n[axisHit] = -Mathf.Sign(d[axisHit]);
			hit.normal = n;
			return true;
		}
		static IEnumerable<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
		{
			foreach (Collider c in Colliders(layerMask))
			{
				// Triggers are always skipped by raycasts and sphere casts here, while Unity hits
				// them by default unless queriesHitTriggers is turned off.
				if (c.isTrigger) continue;
				if (RayHits(c, ray, maxDistance, radius, out RaycastHit hit)) yield return hit;
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = Cast(ray, 0f, maxDistance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray, out RaycastHit _, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Cast(ray, 0f, maxDistance, layerMask).ToArray(); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { return Raycast(start, end - start, (end - start).magnitude, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Cast(ray, radius, maxDistance, layerMask).ToArray(); }

		// Touching bounds overlap, within a rounding's width: a body lifted onto a floor rests on it.
		static bool Overlap(Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++) if (a.min[i] > b.max[i] + 1e-4f || b.min[i] > a.max[i] + 1e-4f) return false;
			return true;
		}
		// A step's contacts: a sphere meets what lies within its radius of its centre (as OverlapSphere finds
		// them), another sphere by the distance of their centres; other colliders meet where their bounds overlap.
		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sphere = a as SphereCollider ?? b as SphereCollider;
			if (sphere == null) return Overlap(a.bounds, b.bounds);
			Collider other = sphere == a ? b : a;
			SphereCollider otherSphere = other as SphereCollider;
			float reach = sphere.WorldRadius + (otherSphere != null ? otherSphere.WorldRadius : 0f);
			float distance = otherSphere != null ? (otherSphere.WorldCenter - sphere.WorldCenter).sqrMagnitude : other.bounds.SqrDistance(sphere.WorldCenter);
			return distance <= reach * reach;
		}
		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		// One physics step: bodies move, then contacts are found and their messages sent.
		internal static void Step(float dt)
		{
			List<Collider> all = Colliders(AllLayers).ToList();
			foreach (Rigidbody body in Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r).ToArray())
				Integrate(body, dt, all);

			var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.Live || !b.Live || a.attachedRigidbody == b.attachedRigidbody && a.attachedRigidbody != null) continue;
					if (a.transform.root == b.transform.root && a.attachedRigidbody == null && b.attachedRigidbody == null && a.transform.IsChildOf(b.transform) | b.transform.IsChildOf(a.transform)) continue;
					// Two colliders with no rigidbody still get contact messages here when they
					// meet, unlike Unity, which sends none unless one side has a rigidbody.
					if (!Overlap(a, b)) continue;
					now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
				}
			foreach (var pair in now)
				Notify(pair.Value.Key, pair.Value.Value, _contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (var pair in _contacts)
				if (!now.ContainsKey(pair.Key) && pair.Value.Key && pair.Value.Value) Notify(pair.Value.Key, pair.Value.Value, "Exit");
			_contacts = now;
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			if (!a || !b) return;
			bool trigger = a.isTrigger || b.isTrigger;
			if (!trigger && phase == "Stay") { Send(a, b, "OnCollisionStay", false); Send(b, a, "OnCollisionStay", false); return; }
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Send(a, b, message, trigger);
			Send(b, a, message, trigger);
		}
		static void Send(Collider to, Collider other, string message, bool trigger)
		{
			if (!to || !other) return;
			object arg = trigger ? (object)other : new Collision { collider = other, relativeVelocity = (other.attachedRigidbody ? other.attachedRigidbody.velocity : Vector3.zero) - (to.attachedRigidbody ? to.attachedRigidbody.velocity : Vector3.zero) };
			var targets = new List<GameObject> { to.gameObject };
			Rigidbody body = to.attachedRigidbody;
			if (body && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			foreach (GameObject go in targets)
				foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
					if (m.enabled && go.activeInHierarchy) Engine.Call(m, message, arg, false);
		}

		static void Integrate(Rigidbody body, float dt, List<Collider> all)
		{
			if (body.isKinematic) { body.velocity = Vector3.zero; return; }
			if (body.IsSleeping() && body.velocity.sqrMagnitude == 0f) return;
			Vector3 start = body.transform.position;
			if (body.useGravity) body.velocity += gravity * dt;
			body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
			Vector3 v = body.velocity;
			if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			body.velocity = v;
			// Moving bodies get no collision response but the lift onto colliders below, so they
			// pass through walls and other dynamic bodies, unlike in Unity.
			body.transform.position = start + v * dt;
			// Any one rotation-freeze flag stops rotation about every axis here, while Unity
			// freezes each axis on its own.
			if (body.angularVelocity.sqrMagnitude > 0f && !body.freezeRotation && (body.constraints & RigidbodyConstraints.FreezeRotation) == 0)
				body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * Mathf.Rad2Deg * dt, body.angularVelocity) * body.transform.rotation;
			body.angularVelocity *= Mathf.Clamp01(1f - body.angularDrag * dt);

			// Rest on solid colliders below: the body's lowest point is lifted to their top.
			Collider[] own = body.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger).ToArray();
			if (own.Length > 0 && body.detectCollisions)
			{
				var mine = own[0].bounds;
				foreach (Collider c in own) mine.Encapsulate(c.bounds);
				foreach (Collider floor in all)
				{
					if (floor.isTrigger || !floor.Live || own.Contains(floor)) continue;
					Rigidbody other = floor.attachedRigidbody;
					if (other != null && !other.isKinematic) continue;
					Bounds f = floor.bounds;
					if (!Overlap(mine, f) || body.velocity.y > 0f) continue;
					float lift = f.max.y - mine.min.y;
					if (lift <= 0f || lift > Mathf.Max(0.5f, -body.velocity.y * dt * 2f + 0.05f)) continue;
					body.transform.position += Vector3.up * lift;
					mine.center += Vector3.up * lift;
					body.velocity = new Vector3(body.velocity.x * (1f - Mathf.Clamp01(5f * dt)), 0f, body.velocity.z * (1f - Mathf.Clamp01(5f * dt)));
					body.angularVelocity *= 1f - Mathf.Clamp01(5f * dt);
				}
			}
			bool still = (body.transform.position - start).sqrMagnitude < 1e-6f && body.velocity.sqrMagnitude < body.sleepVelocity * body.sleepVelocity;
			body._stillSteps = still ? body._stillSteps + 1 : 0;
			if (body.IsSleeping()) { body.velocity = Vector3.zero; body.angularVelocity = Vector3.zero; }
		}
	}
}
