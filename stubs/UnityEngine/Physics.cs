// Stand-in for Unity's physics: colliders, rigidbodies, joints and ray casts. Nothing is
// simulated: a rigidbody keeps the velocity it is given, and contacts happen when the host says
// so. Physics.Raycast really tests the ray against the active box, sphere and mesh (bounds)
// colliders on the masked layers and returns the nearest hit; as in Unity, a collider that the
// ray starts inside is not hit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	[Serializable]
	public struct LayerMask
	{
		[SerializeField] int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public float bounciness;

		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Each mode changes velocity at once in this stub. For example, an Impulse of (0, 10,
			// 0) on a mass of 2 adds (0, 5, 0) straight away, whereas Unity gathers forces and
			// applies them at the next physics step.
			switch (mode)
			{
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force / mass * Time.fixedDeltaTime; break;
			}
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			// The position is ignored in this stub, so no torque results, whereas Unity also turns
			// the off-centre part of the force into torque.
			AddForce(force, mode);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			// Torque here is divided by mass, whereas Unity uses the body's inertia tensor.
			angularVelocity += transform.rotation * torque / mass * Time.fixedDeltaTime;
		}

		public void AddTorque(Vector3 torque)
		{
			angularVelocity += torque / mass * Time.fixedDeltaTime;
		}

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
		}

		public Vector3 GetRelativePointVelocity(Vector3 relativePoint)
		{
			return GetPointVelocity(transform.TransformPoint(relativePoint));
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		public PhysicMaterial material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !(t is null); t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r)
						return r;
				}
				return null;
			}
		}

		/// <summary>The collider's box in its own space.</summary>
		internal abstract Bounds LocalBounds { get; }

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				Vector3 e = local.extents;
				for (int i = 0; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return world;
			}
		}

		internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 localOrigin = transform.InverseTransformPoint(ray.origin);
			Vector3 localEnd = transform.InverseTransformPoint(ray.origin + ray.direction);
			Vector3 localDir = localEnd - localOrigin;
			float scale = localDir.magnitude;
			if (scale <= 0f)
				return false;
			Bounds local = LocalBounds;
			float localDistance;
			int axis;
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (local.Contains(localOrigin) || !local.IntersectRay(new Ray(localOrigin, localDir), out localDistance, out axis))
				return false;
			float distance = localDistance / scale;
			if (distance > maxDistance)
				return false;
			Vector3 localPoint = localOrigin + localDir.normalized * localDistance;
			Vector3 normal = Vector3.zero;
			if (axis >= 0)
				normal[axis] = localDir[axis] > 0f ? -1f : 1f;
			// This stub fills textureCoord for a box or mesh-bounds hit with where the point falls
			// on the face, whereas Unity gives a texture coordinate only for a MeshCollider hit
			// and zero for other colliders.
			hit = new RaycastHit
			{
				point = ray.GetPoint(distance),
				normal = transform.TransformDirection(normal).normalized,
				distance = distance,
				collider = this,
				textureCoord = FaceCoordinate(local, localPoint, axis < 0 ? 1 : axis)
			};
			return true;
		}

		/// <summary>Where the point lies on the face across the given axis, 0 to 1 each way.</summary>
		static Vector2 FaceCoordinate(Bounds b, Vector3 p, int axis)
		{
			int u = axis == 0 ? 2 : 0;
			int v = axis == 1 ? 2 : 1;
			Vector3 min = b.min, size = b.size;
			return new Vector2(size[u] > 0f ? (p[u] - min[u]) / size[u] : 0f, size[v] > 0f ? (p[v] - min[v]) / size[v] : 0f);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }

		internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0f || oc.sqrMagnitude < r * r)
				return false;
			float root = (float)Math.Sqrt(disc);
			float t = -b - root;
			if (t < 0f)
				t = -b + root;
			if (t < 0f || t > maxDistance)
				return false;
			Vector3 p = ray.GetPoint(t);
			Vector3 n = (p - c).normalized;
			// The sphere gets a texture coordinate from the longitude and latitude of its normal
			// in this stub, whereas Unity gives zero for a SphereCollider hit.
			hit = new RaycastHit
			{
				point = p,
				normal = n,
				distance = t,
				collider = this,
				textureCoord = new Vector2(0.5f + Mathf.Atan2(n.z, n.x) / (2f * Mathf.PI), 0.5f + Mathf.Asin(Mathf.Clamp(n.y, -1f, 1f)) / Mathf.PI)
			};
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}

		internal override Bounds LocalBounds { get { return sharedMesh ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	/// <summary>What a script's OnCollision message receives: the other body and the contacts.</summary>
	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public const int IgnoreRaycastLayer = 4;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Ray ray = new Ray(origin, direction);
			if (ray.direction == Vector3.zero)
				return false;
			bool found = false;
			foreach (GameObject go in Host.ActiveObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					RaycastHit hit;
					if (c.enabled && c.Raycast(ray, distance, out hit) && (!found || hit.distance < hitInfo.distance))
					{
						hitInfo = hit;
						found = true;
					}
				}
			}
			return found;
		}
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
		public float spring { get; set; }
		public float damper { get; set; }
		public float bounciness { get; set; }
	}

	public enum JointDriveMode
	{
		None = 0,
		Position = 1,
		Velocity = 2,
		PositionAndVelocity = 3
	}

	public struct JointDrive
	{
		public JointDriveMode mode { get; set; }
		public float positionSpring { get; set; }
		public float positionDamper { get; set; }
		public float maximumForce { get; set; }
	}

	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Limited = 1,
		Free = 2
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
	}

	public class ConfigurableJoint : Joint
	{
		public JointDrive angularXDrive;
		public Vector3 targetAngularVelocity;
		public Vector3 targetVelocity;
		public ConfigurableJointMotion xMotion, yMotion, zMotion;
		public ConfigurableJointMotion angularXMotion, angularYMotion, angularZMotion;
		public SoftJointLimit linearLimit;
		public SoftJointLimit lowAngularXLimit;
		public SoftJointLimit highAngularXLimit;
		public SoftJointLimit angularYLimit;
		public SoftJointLimit angularZLimit;
	}
}
