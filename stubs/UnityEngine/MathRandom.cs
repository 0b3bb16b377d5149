// Part of the stand-in for the Unity engine's math types: Random.
using System;

namespace UnityEngine {

	/// <summary>
	/// Unity's global random number generator (xorshift128). It starts from an unpredictable seed;
	/// setting seed restarts it, so the same seed gives the same sequence.
	/// </summary>
	public static class Random {

		static uint s0, s1, s2, s3;
		static int currentSeed;

		static Random() {
			seed = Environment.TickCount ^ Guid.NewGuid().GetHashCode();
		}

		/// <summary>The seed last used to start the generator; setting it restarts the sequence.</summary>
		public static int seed {
			get { return currentSeed; }
			set {
				currentSeed = value;
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
				if ((s0 | s1 | s2 | s3) == 0u)
					s3 = 1u;
			}
		}

		static uint NextUInt() {
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>A random float in [0, 1], both ends included.</summary>
		public static float value {
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		/// <summary>
		/// A random int from min up to but not including max (min when they are equal; when max is
		/// below min, from just above max up to min).
		/// </summary>
		public static int Range(int min, int max) {
			if (min == max)
				return min;
			if (min < max) {
				long span = (long)max - min;
				return (int)(min + (long)(NextUInt() % (ulong)span));
			}
			long back = (long)min - max;
			return (int)(min - (long)(NextUInt() % (ulong)back));
		}

		/// <summary>A random float from min to max, both included.</summary>
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}

		/// <summary>A random point inside or on a sphere of radius 1, evenly spread by volume.</summary>
		public static Vector3 insideUnitSphere {
			get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
		}

		/// <summary>A random point inside or on a circle of radius 1, evenly spread by area.</summary>
		public static Vector2 insideUnitCircle {
			get {
				double angle = value * 2.0 * Math.PI;
				double r = Math.Sqrt(value);
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}

		/// <summary>A random point on the surface of a sphere of radius 1, evenly spread.</summary>
		public static Vector3 onUnitSphere {
			get {
				double z = value * 2.0 - 1.0;
				double phi = value * 2.0 * Math.PI;
				double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
				return new Vector3((float)(r * Math.Cos(phi)), (float)(r * Math.Sin(phi)), (float)z);
			}
		}

		/// <summary>A random rotation, evenly spread over all rotations.</summary>
		public static Quaternion rotation {
			get {
				double u1 = value;
				double u2 = value * 2.0 * Math.PI;
				double u3 = value * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
