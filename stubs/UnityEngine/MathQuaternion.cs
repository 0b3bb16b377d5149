// Part of the stand-in for the Unity engine's math types: Quaternion.
using System;
using System.Globalization;

namespace UnityEngine {

	/// <summary>
	/// A rotation, as a unit quaternion (x, y, z, w). Unity conventions: left-handed axes with y up
	/// and z forward, so AngleAxis(90, up) turns forward to right and Euler(90, 0, 0) turns it down;
	/// Euler angles are applied z (roll), then x (pitch), then y (yaw). q * v rotates v, and
	/// a * b rotates by b first, then by a. new Quaternion() is all zeros, not identity.
	/// </summary>
	public struct Quaternion {

		const float kEpsilon = 0.000001f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// The rotation as Euler angles in degrees, each in [0, 360): rotating z, then x, then y
		/// by them gives this rotation. x is kept within 90 degrees of 0 (so as 0..90 or 270..360).
		/// Setting it replaces the rotation with Euler(value).
		/// </summary>
		public Vector3 eulerAngles {
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		static float Dot(Quaternion a, Quaternion b) {
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>The rotation that applies z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			double hx = x * Math.PI / 360.0;
			double hy = y * Math.PI / 360.0;
			double hz = z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// yaw(y) * pitch(x) * roll(z), multiplied out.
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler) {
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>The rotation of angle degrees about axis (identity when axis is zero).</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			double len = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (len < 1e-12)
				return identity;
			double half = angle * Math.PI / 360.0;
			double s = Math.Sin(half) / len;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward) {
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>
		/// The rotation that turns Vector3.forward to forward, with its up as close to upwards as
		/// possible. Identity when forward is zero; when upwards is parallel to forward, the
		/// shortest turn from Vector3.forward.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			double fx = forward.x, fy = forward.y, fz = forward.z;
			double flen = Math.Sqrt(fx * fx + fy * fy + fz * fz);
			if (flen < 1e-12)
				return identity;
			fx /= flen; fy /= flen; fz /= flen;
			// right = upwards x forward
			double rx = upwards.y * fz - upwards.z * fy;
			double ry = upwards.z * fx - upwards.x * fz;
			double rz = upwards.x * fy - upwards.y * fx;
			double rlen = Math.Sqrt(rx * rx + ry * ry + rz * rz);
			if (rlen < 1e-9)
				return FromToRotation(Vector3.forward, forward);
			rx /= rlen; ry /= rlen; rz /= rlen;
			// up = forward x right
			double ux = fy * rz - fz * ry;
			double uy = fz * rx - fx * rz;
			double uz = fx * ry - fy * rx;
			// Columns of the rotation matrix are right, up, forward.
			return FromMatrix(rx, ux, fx, ry, uy, fy, rz, uz, fz);
		}

		/// <summary>The shortest rotation that turns direction fromDirection to toDirection.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			double ax = fromDirection.x, ay = fromDirection.y, az = fromDirection.z;
			double bx = toDirection.x, by = toDirection.y, bz = toDirection.z;
			double alen = Math.Sqrt(ax * ax + ay * ay + az * az);
			double blen = Math.Sqrt(bx * bx + by * by + bz * bz);
			if (alen < 1e-12 || blen < 1e-12)
				return identity;
			ax /= alen; ay /= alen; az /= alen;
			bx /= blen; by /= blen; bz /= blen;
			double d = ax * bx + ay * by + az * bz;
			if (d >= 1.0 - 1e-12)
				return identity;
			if (d <= -1.0 + 1e-12) {
				// Opposite: half a turn about any axis perpendicular to from.
				double px = 0, py = -az, pz = ay; // right x from
				if (py * py + pz * pz < 1e-12) {
					px = az; py = 0; pz = -ax; // up x from
				}
				double plen = Math.Sqrt(px * px + py * py + pz * pz);
				return new Quaternion((float)(px / plen), (float)(py / plen), (float)(pz / plen), 0f);
			}
			// The half-way quaternion: (from x to, 1 + from . to), normalized.
			double cx = ay * bz - az * by;
			double cy = az * bx - ax * bz;
			double cz = ax * by - ay * bx;
			double cw = 1.0 + d;
			double len = Math.Sqrt(cx * cx + cy * cy + cz * cz + cw * cw);
			return new Quaternion((float)(cx / len), (float)(cy / len), (float)(cz / len), (float)(cw / len));
		}

		/// <summary>The opposite rotation.</summary>
		public static Quaternion Inverse(Quaternion rotation) {
			float n = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z + rotation.w * rotation.w;
			if (n <= 0f)
				return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		/// <summary>The angle in degrees between two rotations, 0 to 180.</summary>
		public static float Angle(Quaternion a, Quaternion b) {
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return IsEqualUsingDot(dot) ? 0f : (float)(Math.Acos(dot) * 2.0 * (180.0 / Math.PI));
		}

		/// <summary>Spherical interpolation along the shorter arc, t clamped to [0, 1]; the result is normalized.</summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		/// <summary>Normalized linear interpolation along the shorter arc, t clamped to [0, 1].</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			double sign = Dot(a, b) < 0f ? -1.0 : 1.0;
			double s = 1.0 - t;
			return Normalized(
				a.x * s + b.x * sign * t,
				a.y * s + b.y * sign * t,
				a.z * s + b.z * sign * t,
				a.w * s + b.w * sign * t);
		}

		/// <summary>Turns from toward to by at most maxDegreesDelta degrees, without overshooting.</summary>
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle(from, to);
			if (angle == 0f)
				return to;
			return SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
		}

		static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
			double ax = a.x, ay = a.y, az = a.z, aw = a.w;
			double bx = b.x, by = b.y, bz = b.z, bw = b.w;
			double alen = Math.Sqrt(ax * ax + ay * ay + az * az + aw * aw);
			double blen = Math.Sqrt(bx * bx + by * by + bz * bz + bw * bw);
			if (alen < 1e-12 || blen < 1e-12)
				return identity;
			ax /= alen; ay /= alen; az /= alen; aw /= alen;
			bx /= blen; by /= blen; bz /= blen; bw /= blen;
			double cos = ax * bx + ay * by + az * bz + aw * bw;
			if (cos < 0) {
				cos = -cos;
				bx = -bx; by = -by; bz = -bz; bw = -bw;
			}
			double wa, wb;
			if (cos > 0.9999) {
				wa = 1.0 - t;
				wb = t;
			}
			else {
				double theta = Math.Acos(Math.Min(1.0, cos));
				double sin = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / sin;
				wb = Math.Sin(t * theta) / sin;
			}
			return Normalized(ax * wa + bx * wb, ay * wa + by * wb, az * wa + bz * wb, aw * wa + bw * wb);
		}

		static Quaternion Normalized(double qx, double qy, double qz, double qw) {
			double len = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
			if (len < 1e-12)
				return identity;
			return new Quaternion((float)(qx / len), (float)(qy / len), (float)(qz / len), (float)(qw / len));
		}

		static bool IsEqualUsingDot(float dot) {
			return dot > 1f - kEpsilon;
		}

		// Rotation matrix (row r, column c as mRC) to quaternion.
		static Quaternion FromMatrix(double m00, double m01, double m02, double m10, double m11, double m12, double m20, double m21, double m22) {
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0) {
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22) {
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22) {
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else {
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalized(qx, qy, qz, qw);
		}

		// For R = Ry * Rx * Rz: m12 = -sin x, m02 / m22 = tan y, m10 / m11 = tan z.
		static Vector3 ToEuler(Quaternion q) {
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double n = qx * qx + qy * qy + qz * qz + qw * qw;
			if (n < 1e-12)
				return Vector3.zero;
			double s = 2.0 / n;
			double m02 = s * (qx * qz + qy * qw);
			double m10 = s * (qx * qy + qz * qw);
			double m11 = 1.0 - s * (qx * qx + qz * qz);
			double m12 = s * (qy * qz - qx * qw);
			double m20 = s * (qx * qz - qy * qw);
			double m22 = 1.0 - s * (qx * qx + qy * qy);
			double m00 = 1.0 - s * (qy * qy + qz * qz);
			double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
			double ex, ey, ez;
			if (cosX > 1e-4) {
				ex = Math.Atan2(-m12, cosX);
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else {
				// Looking straight up or down: only y - z (or y + z) is defined, so z is 0.
				ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
				ey = Math.Atan2(-m20, m00);
				ez = 0;
			}
			const double r2d = 180.0 / Math.PI;
			return new Vector3(Wrap360(ex * r2d), Wrap360(ey * r2d), Wrap360(ez * r2d));
		}

		static float Wrap360(double degrees) {
			double d = degrees % 360.0;
			if (d < 0)
				d += 360.0;
			float f = (float)d;
			if (f >= 360f)
				f = 0f;
			return f;
		}

		/// <summary>The rotation lhs applied after rhs.</summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs) {
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>point rotated by rotation.</summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		/// <summary>True when the two are the same rotation within about 0.16 degrees (q and -q count as different).</summary>
		public static bool operator ==(Quaternion lhs, Quaternion rhs) {
			return IsEqualUsingDot(Dot(lhs, rhs));
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs) {
			return !(lhs == rhs);
		}

		public override bool Equals(object obj) {
			if (!(obj is Quaternion))
				return false;
			Quaternion other = (Quaternion)obj;
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		/// <summary>"(x, y, z, w)" with one decimal.</summary>
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
