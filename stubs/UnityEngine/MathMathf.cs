// Part of the stand-in for the Unity engine's math types: Mathf.
using System;

namespace UnityEngine {

	/// <summary>
	/// Float math helpers with Unity's semantics: Lerp clamps t, Sign(0) is 1, angles in degrees
	/// for the *Angle helpers, Round rounds halves to even.
	/// </summary>
	public static class Mathf {

		public const float PI = 3.14159265358979f;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		/// <summary>The smallest positive float (a denormal).</summary>
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float power) { return (float)Math.Exp(power); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Log10(float f) { return (float)Math.Log10(f); }

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(params float[] values) {
			if (values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m)
					m = values[i];
			return m;
		}
		public static int Min(params int[] values) {
			if (values.Length == 0)
				return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m)
					m = values[i];
			return m;
		}

		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(params float[] values) {
			if (values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}
		public static int Max(params int[] values) {
			if (values.Length == 0)
				return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}

		/// <summary>1 for zero and positive values, -1 for negative ones.</summary>
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		/// <summary>Rounds to the nearest integer; a value halfway between goes to the even one.</summary>
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float value, float min, float max) {
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static int Clamp(int value, int min, int max) {
			if (value < min)
				value = min;
			else if (value > max)
				value = max;
			return value;
		}

		public static float Clamp01(float value) {
			if (value < 0f)
				return 0f;
			if (value > 1f)
				return 1f;
			return value;
		}

		/// <summary>Linear interpolation with t clamped to [0, 1].</summary>
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Clamp01(t);
		}

		/// <summary>Like Lerp, but goes the short way around the circle (degrees).</summary>
		public static float LerpAngle(float a, float b, float t) {
			float delta = Repeat(b - a, 360f);
			if (delta > 180f)
				delta -= 360f;
			return a + delta * Clamp01(t);
		}

		/// <summary>Where value lies between a and b, clamped to [0, 1]; 0 when a equals b.</summary>
		public static float InverseLerp(float a, float b, float value) {
			if (a != b)
				return Clamp01((value - a) / (b - a));
			return 0f;
		}

		/// <summary>Steps current toward target by at most maxDelta, without overshooting.</summary>
		public static float MoveTowards(float current, float target, float maxDelta) {
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}

		/// <summary>MoveTowards for angles in degrees, going the short way around.</summary>
		public static float MoveTowardsAngle(float current, float target, float maxDelta) {
			float deltaAngle = DeltaAngle(current, target);
			if (-maxDelta < deltaAngle && deltaAngle < maxDelta)
				return target;
			target = current + deltaAngle;
			return MoveTowards(current, target, maxDelta);
		}

		/// <summary>The shortest signed difference from current to target, in degrees, in [-180, 180].</summary>
		public static float DeltaAngle(float current, float target) {
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
				delta -= 360f;
			return delta;
		}

		/// <summary>Hermite interpolation between from and to, with t clamped to [0, 1].</summary>
		public static float SmoothStep(float from, float to, float t) {
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		/// <summary>Wraps t into [0, length).</summary>
		public static float Repeat(float t, float length) {
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		/// <summary>Bounces t back and forth between 0 and length.</summary>
		public static float PingPong(float t, float length) {
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		/// <summary>True when a and b differ by less than a millionth of the larger, or by a tiny absolute amount.</summary>
		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(0.000001f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed) {
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		/// <summary>
		/// Critically damped spring toward target, reaching it in about smoothTime seconds, never
		/// overshooting, and moving no faster than maxSpeed.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo) {
				output = originalTo;
				currentVelocity = deltaTime > 0f ? (output - originalTo) / deltaTime : 0f;
			}
			return output;
		}

		/// <summary>
		/// 2D gradient noise, smooth and repeatable, about 0..1 (0.5 on whole-number points).
		/// </summary>
		public static float PerlinNoise(float x, float y) {
			double fx = Math.Floor(x);
			double fy = Math.Floor(y);
			int xi = (int)((long)fx & 255);
			int yi = (int)((long)fy & 255);
			double xf = x - fx;
			double yf = y - fy;
			double u = Fade(xf);
			double v = Fade(yf);
			int aa = perm[perm[xi] + yi];
			int ab = perm[perm[xi] + yi + 1];
			int ba = perm[perm[xi + 1] + yi];
			int bb = perm[perm[xi + 1] + yi + 1];
			double x1 = LerpD(Grad(aa, xf, yf), Grad(ba, xf - 1, yf), u);
			double x2 = LerpD(Grad(ab, xf, yf - 1), Grad(bb, xf - 1, yf - 1), u);
			double n = LerpD(x1, x2, v);
			return (float)((n + 1.0) * 0.5);
		}

		static readonly int[] perm = BuildPermutation();

		static int[] BuildPermutation() {
			// A fixed shuffle of 0..255 (a small LCG with a constant seed), repeated twice so
			// lookups of index + 1 need no wrapping.
			int[] p = new int[256];
			for (int i = 0; i < 256; i++)
				p[i] = i;
			uint state = 0x2545F491u;
			for (int i = 255; i > 0; i--) {
				state = state * 1664525u + 1013904223u;
				int j = (int)((state >> 8) % (uint)(i + 1));
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}
			int[] result = new int[512];
			for (int i = 0; i < 512; i++)
				result[i] = p[i & 255];
			return result;
		}

		static double Fade(double t) {
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		static double LerpD(double a, double b, double t) {
			return a + (b - a) * t;
		}

		static double Grad(int hash, double x, double y) {
			switch (hash & 7) {
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}
	}
}
