// Part of the stand-in for the Unity engine's math types: Vector2, Vector3, Vector4.
using System;
using System.Globalization;

namespace UnityEngine {

	/// <summary>
	/// A 2D vector or point. Converts implicitly to and from Vector3 (z dropped, or set to 0).
	/// == allows a difference of 1e-5 in length; Equals compares exactly.
	/// </summary>
	public struct Vector2 {

		const float kEpsilon = 0.00001f;

		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		/// <summary>This vector with length 1, or zero when it is too short to have a direction.</summary>
		public Vector2 normalized {
			get {
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize() {
			float mag = magnitude;
			if (mag > kEpsilon)
				this = this / mag;
			else
				this = zero;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		public static bool operator ==(Vector2 lhs, Vector2 rhs) {
			return (lhs - rhs).sqrMagnitude < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector2 lhs, Vector2 rhs) {
			return !(lhs == rhs);
		}

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public override bool Equals(object obj) {
			if (!(obj is Vector2))
				return false;
			Vector2 other = (Vector2)obj;
			return x.Equals(other.x) && y.Equals(other.y);
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		/// <summary>"(x, y)" with one decimal, e.g. "(1.0, 2.0)".</summary>
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	/// <summary>
	/// A 3D vector or point. Unity axes: left-handed, x right, y up, z forward.
	/// == allows a difference of 1e-5 in length; Equals compares exactly.
	/// </summary>
	public struct Vector3 {

		const float kEpsilon = 0.00001f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this[int index] {
			get {
				switch (index) {
					case 0: return x;
					case 1: return y;
					case 2: return z;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set {
				switch (index) {
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		/// <summary>This vector with length 1, or zero when it is too short to have a direction.</summary>
		public Vector3 normalized {
			get {
				Vector3 v = this;
				v.Normalize();
				return v;
			}
		}

		public void Normalize() {
			float mag = magnitude;
			if (mag > kEpsilon)
				this = this / mag;
			else
				this = zero;
		}

		/// <summary>Multiplies this vector by scale, component by component.</summary>
		public void Scale(Vector3 scale) {
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		/// <summary>a and b multiplied component by component.</summary>
		public static Vector3 Scale(Vector3 a, Vector3 b) {
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static float Dot(Vector3 lhs, Vector3 rhs) {
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		/// <summary>Cross product; in Unity's left-handed axes Cross(up, forward) is right.</summary>
		public static Vector3 Cross(Vector3 lhs, Vector3 rhs) {
			return new Vector3(
				lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.x * rhs.y - lhs.y * rhs.x);
		}

		/// <summary>Linear interpolation with t clamped to [0, 1].</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>Moves current toward target by at most maxDistanceDelta, without overshooting.</summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 diff = target - current;
			float sqrDist = diff.sqrMagnitude;
			if (sqrDist == 0f || (maxDistanceDelta >= 0f && sqrDist <= maxDistanceDelta * maxDistanceDelta))
				return target;
			float dist = (float)Math.Sqrt(sqrDist);
			return current + diff / dist * maxDistanceDelta;
		}

		/// <summary>The unsigned angle between the two directions in degrees, 0 to 180.</summary>
		public static float Angle(Vector3 from, Vector3 to) {
			double denominator = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < 1e-15)
				return 0f;
			double dot = Math.Max(-1.0, Math.Min(1.0, Dot(from, to) / denominator));
			return (float)(Math.Acos(dot) * (180.0 / Math.PI));
		}

		/// <summary>The part of vector along onNormal (zero when onNormal is zero).</summary>
		public static Vector3 Project(Vector3 vector, Vector3 onNormal) {
			float sqrMag = Dot(onNormal, onNormal);
			if (sqrMag < Mathf.Epsilon)
				return zero;
			float dot = Dot(vector, onNormal);
			return new Vector3(onNormal.x * dot / sqrMag, onNormal.y * dot / sqrMag, onNormal.z * dot / sqrMag);
		}

		/// <summary>vector with its part along planeNormal removed.</summary>
		public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) {
			return vector - Project(vector, planeNormal);
		}

		/// <summary>vector shortened to maxLength if it is longer.</summary>
		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength) {
			float sqrMag = vector.sqrMagnitude;
			if (sqrMag > maxLength * maxLength) {
				float mag = (float)Math.Sqrt(sqrMag);
				return new Vector3(vector.x / mag * maxLength, vector.y / mag * maxLength, vector.z / mag * maxLength);
			}
			return vector;
		}

		/// <summary>
		/// Spherical interpolation with t clamped to [0, 1]: the direction turns from a to b at an
		/// even angular rate and the length goes linearly from a's to b's.
		/// </summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			double magA = a.magnitude;
			double magB = b.magnitude;
			if (magA < kEpsilon || magB < kEpsilon)
				return Lerp(a, b, t);
			Vector3 dirA = a / (float)magA;
			Vector3 dirB = b / (float)magB;
			double angle = AngleRad(dirA, dirB);
			double mag = magA + (magB - magA) * t;
			if (angle < 1e-6)
				return Lerp(dirA, dirB, t).normalized * (float)mag;
			Vector3 axis = RotationAxis(dirA, dirB);
			return RotateAround(dirA, axis, angle * t) * (float)mag;
		}

		/// <summary>
		/// Turns current toward target by at most maxRadiansDelta and changes its length toward
		/// target's by at most maxMagnitudeDelta, never overshooting either.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float magA = current.magnitude;
			float magB = target.magnitude;
			if (magA < kEpsilon || magB < kEpsilon)
				return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 dirA = current / magA;
			Vector3 dirB = target / magB;
			float mag = Mathf.MoveTowards(magA, magB, maxMagnitudeDelta);
			double angle = AngleRad(dirA, dirB);
			if (angle < 1e-6)
				return dirB * mag;
			double step = Math.Min(angle, maxRadiansDelta);
			Vector3 axis = RotationAxis(dirA, dirB);
			return RotateAround(dirA, axis, step) * mag;
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Mathf.Infinity, Time.deltaTime);
		}

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed) {
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		/// <summary>
		/// Critically damped spring toward target, reaching it in about smoothTime seconds, never
		/// overshooting, and moving no faster than maxSpeed.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
			smoothTime = Mathf.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 originalTo = target;
			change = ClampMagnitude(change, maxSpeed * smoothTime);
			target = current - change;
			Vector3 temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			Vector3 output = target + (change + temp) * exp;
			if (Dot(originalTo - current, output - originalTo) > 0f) {
				output = originalTo;
				currentVelocity = zero;
			}
			return output;
		}

		// Angle in radians between two unit vectors.
		static double AngleRad(Vector3 dirA, Vector3 dirB) {
			double dot = (double)dirA.x * dirB.x + (double)dirA.y * dirB.y + (double)dirA.z * dirB.z;
			return Math.Acos(Math.Max(-1.0, Math.Min(1.0, dot)));
		}

		// Unit axis turning dirA toward dirB; any perpendicular one when they are opposite.
		static Vector3 RotationAxis(Vector3 dirA, Vector3 dirB) {
			Vector3 axis = Cross(dirA, dirB);
			if (axis.sqrMagnitude > 1e-12f)
				return axis.normalized;
			axis = Cross(dirA, right);
			if (axis.sqrMagnitude < 1e-6f)
				axis = Cross(dirA, up);
			return axis.normalized;
		}

		// Rotates v by angle radians about the unit axis, turning the way Cross(v, toward) points.
		static Vector3 RotateAround(Vector3 v, Vector3 axis, double angle) {
			double c = Math.Cos(angle);
			double s = Math.Sin(angle);
			double d = (double)axis.x * v.x + (double)axis.y * v.y + (double)axis.z * v.z;
			double cx = (double)axis.y * v.z - (double)axis.z * v.y;
			double cy = (double)axis.z * v.x - (double)axis.x * v.z;
			double cz = (double)axis.x * v.y - (double)axis.y * v.x;
			return new Vector3(
				(float)(v.x * c + cx * s + axis.x * d * (1 - c)),
				(float)(v.y * c + cy * s + axis.y * d * (1 - c)),
				(float)(v.z * c + cz * s + axis.z * d * (1 - c)));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 lhs, Vector3 rhs) {
			return (lhs - rhs).sqrMagnitude < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs) {
			return !(lhs == rhs);
		}

		public override bool Equals(object obj) {
			if (!(obj is Vector3))
				return false;
			Vector3 other = (Vector3)obj;
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		/// <summary>"(x, y, z)" with one decimal, e.g. "(1.0, 2.0, 3.0)".</summary>
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// A 4D vector. Converts implicitly to and from Vector3 and Vector2 (missing parts are 0).
	/// == allows a difference of 1e-5 in length; Equals compares exactly.
	/// </summary>
	public struct Vector4 {

		const float kEpsilon = 0.00001f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}


		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z + w * w); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }

		public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
		public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
		public static Vector4 operator -(Vector4 a) { return new Vector4(-a.x, -a.y, -a.z, -a.w); }
		public static Vector4 operator *(Vector4 a, float d) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }
		public static Vector4 operator *(float d, Vector4 a) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }
		public static Vector4 operator /(Vector4 a, float d) { return new Vector4(a.x / d, a.y / d, a.z / d, a.w / d); }

		public static bool operator ==(Vector4 lhs, Vector4 rhs) {
			return (lhs - rhs).sqrMagnitude < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector4 lhs, Vector4 rhs) {
			return !(lhs == rhs);
		}

		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }
		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0f, 0f); }
		public static implicit operator Vector2(Vector4 v) { return new Vector2(v.x, v.y); }

		public override bool Equals(object obj) {
			if (!(obj is Vector4))
				return false;
			Vector4 other = (Vector4)obj;
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		/// <summary>"(x, y, z, w)" with one decimal, e.g. "(1.0, 2.0, 3.0, 4.0)".</summary>
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
