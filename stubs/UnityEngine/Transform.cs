// Stand-in for the Unity engine: the Transform hierarchy (local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTr;
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Transform parent {
			get { return parentTr; }
			set { SetParent(value, true); }
		}
		public void SetParent (Transform p) { SetParent(p, true); }
		/// <summary>
		/// Only position and rotation are restored when worldPositionStays is true, and localScale
		/// is left as it was, unlike Unity, which also changes localScale to keep the world scale.
		/// </summary>
		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException in this stub, unlike
		/// Unity, which throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild (int index) { return children[index]; }
		public void DetachChildren () { foreach (Transform c in children.ToArray()) c.parent = null; }
		public bool IsChildOf (Transform p) { for (Transform t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }
		/// <summary>Gives this transform's place (parent, children, local values) to t, which replaces it on its object.</summary>
		internal void HandOver (Transform t) {
			t.localPos = localPos; t.localRot = localRot; t.localScl = localScl;
			t.parentTr = parentTr;
			if (parentTr != null) parentTr.children[parentTr.children.IndexOf(this)] = t;
			foreach (Transform c in children) { c.parentTr = t; t.children.Add(c); }
			children.Clear();
			parentTr = null;
		}
		public Transform Find (string path) {
			Transform cur = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in cur.children) if (c.name == part && !c.gameObject.destroyed) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public Transform FindChild (string path) { return Find(path); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTr == null ? m : parentTr.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position {
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
			set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This stub multiplies the local scales of the transform and its ancestors component by
		/// component and ignores their rotations, unlike Unity, whose lossyScale takes the parents'
		/// rotations into account.
		/// </summary>
		public Vector3 lossyScale {
			get {
				Vector3 s = localScl;
				for (Transform t = parentTr; t != null; t = t.parentTr) s = Vector3.Scale(s, t.localScl);
				return s;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint (Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint (Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection (float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector (Vector3 v) { return localToWorldMatrix.MultiplyVector(v); }
		public Vector3 InverseTransformVector (Vector3 v) { return worldToLocalMatrix.MultiplyVector(v); }

		public void Translate (Vector3 t) { Translate(t, Space.Self); }
		public void Translate (Vector3 t, Space relativeTo) {
			position += relativeTo == Space.Self ? TransformDirection(t) : t;
		}
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate (float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate (Vector3 t, Transform relativeTo) {
			position += relativeTo != null ? relativeTo.TransformDirection(t) : t;
		}

		public void Rotate (Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate (Vector3 euler, Space relativeTo) {
			Quaternion q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate (float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate (float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate (Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate (Vector3 axis, float angle, Space relativeTo) {
			if (relativeTo == Space.Self) localRot = localRot * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt (Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt (Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
