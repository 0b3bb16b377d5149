// Part of the stand-in for the Unity engine's math types: Rect, Bounds and Ray.
using System;
using System.Globalization;

namespace UnityEngine {

	/// <summary>
	/// A 2D rectangle from (x, y) with width and height. Setting xMin/yMin moves that edge and
	/// keeps the opposite one; setting xMax/yMax changes the width/height. Contains takes the
	/// min edges as inside and the max edges as outside. == compares exactly.
	/// </summary>
	public struct Rect {

		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height) {
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public Rect(Rect source) {
			m_XMin = source.m_XMin;
			m_YMin = source.m_YMin;
			m_Width = source.m_Width;
			m_Height = source.m_Height;
		}

		/// <summary>The rectangle from (xmin, ymin) to (xmax, ymax).</summary>
		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) {
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x {
			get { return m_XMin; }
			set { m_XMin = value; }
		}

		public float y {
			get { return m_YMin; }
			set { m_YMin = value; }
		}

		public float width {
			get { return m_Width; }
			set { m_Width = value; }
		}

		public float height {
			get { return m_Height; }
			set { m_Height = value; }
		}

		public Vector2 position {
			get { return new Vector2(m_XMin, m_YMin); }
			set {
				m_XMin = value.x;
				m_YMin = value.y;
			}
		}

		public Vector2 size {
			get { return new Vector2(m_Width, m_Height); }
			set {
				m_Width = value.x;
				m_Height = value.y;
			}
		}

		/// <summary>The middle point; setting it moves the rectangle, keeping its size.</summary>
		public Vector2 center {
			get { return new Vector2(x + m_Width / 2f, y + m_Height / 2f); }
			set {
				m_XMin = value.x - m_Width / 2f;
				m_YMin = value.y - m_Height / 2f;
			}
		}

		/// <summary>Same as x; setting it keeps xMax where it was (the width changes).</summary>
		public float xMin {
			get { return m_XMin; }
			set {
				float oldXMax = xMax;
				m_XMin = value;
				m_Width = oldXMax - m_XMin;
			}
		}

		/// <summary>Same as y; setting it keeps yMax where it was (the height changes).</summary>
		public float yMin {
			get { return m_YMin; }
			set {
				float oldYMax = yMax;
				m_YMin = value;
				m_Height = oldYMax - m_YMin;
			}
		}

		/// <summary>x + width; setting it changes the width, keeping x.</summary>
		public float xMax {
			get { return m_XMin + m_Width; }
			set { m_Width = value - m_XMin; }
		}

		/// <summary>y + height; setting it changes the height, keeping y.</summary>
		public float yMax {
			get { return m_YMin + m_Height; }
			set { m_Height = value - m_YMin; }
		}

		/// <summary>True when point lies in [xMin, xMax) by [yMin, yMax).</summary>
		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		/// <summary>Contains for the point's x and y; z is ignored.</summary>
		public bool Contains(Vector3 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		/// <summary>True when the two rectangles share some area (touching edges do not count).</summary>
		public bool Overlaps(Rect other) {
			return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs) {
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
		}

		public static bool operator !=(Rect lhs, Rect rhs) {
			return !(lhs == rhs);
		}

		public override bool Equals(object obj) {
			if (!(obj is Rect))
				return false;
			Rect other = (Rect)obj;
			return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height);
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
		}

		/// <summary>"(x:1.00, y:2.00, width:3.00, height:4.00)".</summary>
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	/// <summary>
	/// An axis-aligned box given by its center and extents (half its size). Contains and
	/// Intersects include the faces. == allows a tiny difference, as for Vector3.
	/// </summary>
	public struct Bounds {

		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) {
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center {
			get { return m_Center; }
			set { m_Center = value; }
		}

		/// <summary>Twice the extents; setting it keeps the center.</summary>
		public Vector3 size {
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents {
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		/// <summary>center - extents; setting it keeps max where it was.</summary>
		public Vector3 min {
			get { return m_Center - m_Extents; }
			set { SetMinMax(value, max); }
		}

		/// <summary>center + extents; setting it keeps min where it was.</summary>
		public Vector3 max {
			get { return m_Center + m_Extents; }
			set { SetMinMax(min, value); }
		}

		void SetMinMax(Vector3 min, Vector3 max) {
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		/// <summary>True when point is inside the box or on its faces.</summary>
		public bool Contains(Vector3 point) {
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		/// <summary>Grows the box just enough to hold point.</summary>
		public void Encapsulate(Vector3 point) {
			Vector3 lo = min;
			Vector3 hi = max;
			SetMinMax(
				new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		/// <summary>Grows the box just enough to hold bounds.</summary>
		public void Encapsulate(Bounds bounds) {
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		/// <summary>True when the two boxes overlap or touch.</summary>
		public bool Intersects(Bounds bounds) {
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 olo = bounds.min;
			Vector3 ohi = bounds.max;
			return lo.x <= ohi.x && hi.x >= olo.x
				&& lo.y <= ohi.y && hi.y >= olo.y
				&& lo.z <= ohi.z && hi.z >= olo.z;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs) {
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs) {
			return !(lhs == rhs);
		}

		public override bool Equals(object obj) {
			if (!(obj is Bounds))
				return false;
			Bounds other = (Bounds)obj;
			return center.Equals(other.center) && extents.Equals(other.extents);
		}

		public override int GetHashCode() {
			return center.GetHashCode() ^ (extents.GetHashCode() << 2);
		}

		/// <summary>"Center: (x, y, z), Extents: (x, y, z)".</summary>
		public override string ToString() {
			return "Center: " + m_Center.ToString() + ", Extents: " + m_Extents.ToString();
		}
	}

	/// <summary>A half-line from origin along direction; direction is always kept normalized.</summary>
	public struct Ray {

		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction) {
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin {
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction {
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}

		/// <summary>The point distance units along the ray.</summary>
		public Vector3 GetPoint(float distance) {
			return m_Origin + m_Direction * distance;
		}

		/// <summary>"Origin: (x, y, z), Dir: (x, y, z)".</summary>
		public override string ToString() {
			return "Origin: " + m_Origin.ToString() + ", Dir: " + m_Direction.ToString();
		}
	}
}
