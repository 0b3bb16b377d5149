// Stand-in for the Unity engine's physics components: Rigidbody, the colliders, RaycastHit, Collision, ContactPoint.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	/// <summary>A body moved by the physics step: velocity, gravity, drag and spin; forces apply at the next step.</summary>
	public class Rigidbody : Component
	{
		Vector3 vel = Vector3.zero;
		Vector3 angVel = Vector3.zero;
		float massValue = 1f;
		float linearDrag = 0f;
		float spinDrag = 0.05f;
		bool gravity = true;
		bool kinematic;
		bool freezeRot;
		// Velocity changes from AddForce/AddTorque, applied at the next physics step.
		internal Vector3 pendingVelocity = Vector3.zero;
		internal Vector3 pendingSpin = Vector3.zero;

		public Rigidbody () { Physics.Install(); }

		public Vector3 velocity { get { return vel; } set { vel = value; } }
		/// <summary>World-space spin in radians per second.</summary>
		public Vector3 angularVelocity { get { return angVel; } set { angVel = value; } }
		public float mass { get { return massValue; } set { massValue = Mathf.Max(value, 1e-7f); } }
		public float drag { get { return linearDrag; } set { linearDrag = Mathf.Max(value, 0f); } }
		public float angularDrag { get { return spinDrag; } set { spinDrag = Mathf.Max(value, 0f); } }
		public bool useGravity { get { return gravity; } set { gravity = value; } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; } }
		public bool freezeRotation { get { return freezeRot; } set { freezeRot = value; if (value) angVel = Vector3.zero; } }

		/// <summary>The velocity change this push makes over one physics step.</summary>
		Vector3 Change (Vector3 v, ForceMode mode) {
			switch (mode) {
				case ForceMode.Force: return v * (Time.fixedDeltaTime / massValue);
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / massValue;
				default: return v;
			}
		}

		public void AddForce (Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce (Vector3 force, ForceMode mode) {
			if (!kinematic) pendingVelocity += Change(force, mode);
		}
		public void AddRelativeForce (Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce (Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

		/// <summary>Torque turns into spin as if the body's inertia were its mass about every axis.</summary>
		public void AddTorque (Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque (Vector3 torque, ForceMode mode) {
			if (!kinematic) pendingSpin += Change(torque, mode);
		}
		public void AddRelativeTorque (Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
		public void AddRelativeTorque (Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
	}

	/// <summary>The world-space shape of a collider: a sphere or an oriented box.</summary>
	internal struct Shape
	{
		internal bool isSphere;
		internal Vector3 center;
		internal float radius;
		internal Quaternion rotation;
		internal Vector3 half;
	}

	public abstract class Collider : Component
	{
		bool enabledFlag = true;
		bool trigger;

		protected Collider () { Physics.Install(); }

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger { get { return trigger; } set { trigger = value; } }
		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>The world-space axis-aligned box around the collider.</summary>
		public Bounds bounds {
			get { Shape s = GetShape(); return new Bounds(s.center, Physics.Extents(s) * 2f); }
		}

		internal abstract Shape GetShape ();
		/// <summary>Enabled, not destroyed, on an active object in the scene.</summary>
		internal bool Live { get { return !destroyed && enabledFlag && gameObject != null && gameObject.Live; } }

		static float MaxAbs (Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
		static Vector3 Abs (Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }

		internal Shape Sphere (Vector3 localCenter, float r) {
			return new Shape { isSphere = true, center = transform.TransformPoint(localCenter), radius = Mathf.Abs(r) * MaxAbs(transform.lossyScale), rotation = transform.rotation };
		}
		internal Shape Box (Vector3 localCenter, Vector3 localSize) {
			return new Shape { center = transform.TransformPoint(localCenter), rotation = transform.rotation, half = Abs(Vector3.Scale(localSize, transform.lossyScale)) * 0.5f };
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 localCenter = Vector3.zero;
		float r = 0.5f;
		public Vector3 center { get { return localCenter; } set { localCenter = value; } }
		public float radius { get { return r; } set { r = value; } }
		internal override Shape GetShape () { return Sphere(localCenter, r); }
	}

	public class BoxCollider : Collider
	{
		Vector3 localCenter = Vector3.zero;
		Vector3 localSize = Vector3.one;
		public Vector3 center { get { return localCenter; } set { localCenter = value; } }
		public Vector3 size { get { return localSize; } set { localSize = value; } }
		internal override Shape GetShape () { return Box(localCenter, localSize); }
	}

	/// <summary>Treated as the box around the capsule.</summary>
	public class CapsuleCollider : Collider
	{
		Vector3 localCenter = Vector3.zero;
		float r = 0.5f;
		float h = 2f;
		int axis = 1;
		public Vector3 center { get { return localCenter; } set { localCenter = value; } }
		public float radius { get { return r; } set { r = value; } }
		public float height { get { return h; } set { h = value; } }
		/// <summary>The capsule's long axis: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction { get { return axis; } set { axis = value; } }
		internal override Shape GetShape () {
			Vector3 size = new Vector3(2f * r, 2f * r, 2f * r);
			size[Mathf.Clamp(axis, 0, 2)] = Mathf.Max(h, 2f * r);
			return Box(localCenter, size);
		}
	}

	/// <summary>Treated as a unit box scaled by the object's transform.</summary>
	public class MeshCollider : Collider
	{
		internal override Shape GetShape () { return Box(Vector3.zero, Vector3.one); }
	}

	public struct RaycastHit
	{
		Vector3 hitPoint, hitNormal;
		float hitDistance;
		Collider hitCollider;

		internal RaycastHit (Vector3 point, Vector3 normal, float distance, Collider collider) {
			hitPoint = point; hitNormal = normal; hitDistance = distance; hitCollider = collider;
		}

		public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
		public Vector3 normal { get { return hitNormal; } set { hitNormal = value; } }
		public float distance { get { return hitDistance; } set { hitDistance = value; } }
		public Collider collider { get { return hitCollider; } }
		public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
		/// <summary>The hit Rigidbody's transform, or the collider's when it has none.</summary>
		public Transform transform {
			get {
				if (hitCollider == null) return null;
				Rigidbody rb = hitCollider.attachedRigidbody;
				return rb != null ? rb.transform : hitCollider.transform;
			}
		}
	}

	public struct ContactPoint
	{
		Vector3 contactPoint, contactNormal;
		Collider self, other;

		internal ContactPoint (Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider) {
			contactPoint = point; contactNormal = normal; self = thisCollider; other = otherCollider;
		}

		public Vector3 point { get { return contactPoint; } }
		/// <summary>Points from the other collider toward this one.</summary>
		public Vector3 normal { get { return contactNormal; } }
		public Collider thisCollider { get { return self; } }
		public Collider otherCollider { get { return other; } }
	}

	/// <summary>What OnCollisionEnter receives: the other collider and where they touched.</summary>
	public class Collision
	{
		readonly Collider other;
		readonly ContactPoint[] points;
		readonly Vector3 relVel;

		internal Collision (Collider other, ContactPoint[] contacts, Vector3 relativeVelocity) {
			this.other = other; points = contacts; relVel = relativeVelocity;
		}

		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
		public Transform transform { get { return other != null ? other.transform : null; } }
		public Rigidbody rigidbody { get { return other != null ? other.attachedRigidbody : null; } }
		public ContactPoint[] contacts { get { return points; } }
		/// <summary>The other body's velocity relative to this one.</summary>
		public Vector3 relativeVelocity { get { return relVel; } }
	}
}
