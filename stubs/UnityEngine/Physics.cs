// Stand-in for the Unity engine: colliders as world bounds, Raycast and OverlapSphere over them,
// Rigidbody moving by its velocity each fixed step, CharacterController. No collision solver:
// the host sends OnCollision* and OnTrigger* messages itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Quaternion q = transform.rotation;
				Vector3 e = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				Vector3 ax = q * new Vector3(e.x, 0, 0), ay = q * new Vector3(0, e.y, 0), az = q * new Vector3(0, 0, e.z);
				Vector3 ext = new Vector3(
					Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
					Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
					Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), ext * 2f);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f);
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		/// <summary>
		/// Unity's bounds are the world box around the rotated shape; this box ignores rotation and
		/// is only the scaled radius and height around the center.
		/// </summary>
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(new Vector3(radius * 2, height, radius * 2), transform.lossyScale));
	}

	/// <summary>
	/// Derives from CapsuleCollider here; in Unity it derives from Collider directly.
	/// </summary>
	public class CharacterController : CapsuleCollider
	{
		public float skinWidth = 0.08f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		/// <summary>Moves by motion; a downward move stops on the top of a collider below it.</summary>
		public void Move(Vector3 motion)
		{
			// Unity's Move returns collision flags and slides along obstacles in every direction;
			// this one returns nothing and only stops a downward move on ground found by a ray.
			Vector3 from = transform.position, to = from + motion;
			float foot = height * 0.5f - center.y;
			isGrounded = false;
			if (motion.y <= 0f)
				foreach (RaycastHit hit in Physics.Hits(new Ray(from, Vector3.down), foot - motion.y + skinWidth, Physics.AllLayers))
					if (hit.collider != this)
					{
						if (to.y < hit.point.y + foot)
							to.y = hit.point.y + foot;
						isGrounded = true;
						break;
					}
			transform.position = to;
			velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
		}
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		bool sleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
				return;
			sleeping = false;
			if (mode == ForceMode.Force)
				velocity += force / mass * Time.fixedDeltaTime;
			else if (mode == ForceMode.Acceleration)
				velocity += force * Time.fixedDeltaTime;
			else if (mode == ForceMode.Impulse)
				velocity += force / mass;
			else
				velocity += force;
		}

		public void AddRelativeForce(Vector3 force) => AddRelativeForce(force, ForceMode.Force);
		public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);

		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }

		/// <summary>
		/// No gravity is ever applied here, unlike a Unity Rigidbody, which falls by default.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic || sleeping)
				return;
			if (drag > 0f)
				velocity *= Mathf.Clamp01(1f - drag * dt);
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider == null ? null : collider.transform;
		public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
	}

	public class Collision
	{
		// The stand-in's own constructor: the host builds the collision it reports.
		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			gameObject = other;
			this.relativeVelocity = relativeVelocity;
		}

		public GameObject gameObject { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.GetComponent<Collider>();
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
			Hits(new Ray(origin, direction), maxDistance, layerMask).Any();
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = Hits(ray, maxDistance, layerMask).FirstOrDefault();
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Tests each collider's bounds box against the sphere, where Unity tests the actual
		/// shapes.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
			Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();

		/// <summary>
		/// Does nothing here; in Unity it makes physics ignore contacts between the two colliders.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }

		static IEnumerable<Collider> Colliders(int layerMask) =>
			Engine.SceneComponents(false).OfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);

		// The hits along a ray, nearest first; like Unity, a collider holding the origin is not hit.
		internal static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				// The normal is the reversed ray direction here; Unity gives the surface normal at
				// the hit.
				if (!b.Contains(ray.origin) && b.IntersectRay(ray, out float d) && d <= maxDistance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = -ray.direction, distance = d, collider = c });
			}
			return hits.OrderBy(h => h.distance);
		}
	}
}
