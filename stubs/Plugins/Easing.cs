// Stand-in for the UIToolkit plug-in's easing functions: each maps the elapsed fraction t (0..1) to the progress of a tween.
using System;

namespace Easing
{
	public static class Linear
	{
		public static float easeIn (float t) { return t; }
	}

	public static class Quartic
	{
		public static float easeInOut (float t) {
			t *= 2f;
			if (t < 1f) return 0.5f * t * t * t * t;
			t -= 2f;
			return -0.5f * (t * t * t * t - 2f);
		}
	}

	public static class Sinusoidal
	{
		public static float easeIn (float t) { return 1f - (float)Math.Cos(t * Math.PI / 2.0); }
		public static float easeOut (float t) { return (float)Math.Sin(t * Math.PI / 2.0); }
	}

	public static class Circular
	{
		public static float easeIn (float t) { return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t)); }
		public static float easeOut (float t) {
			t -= 1f;
			return (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
		}
	}

	public static class Elastic
	{
		/// <summary>A sine wave growing out of rest: period 0.3, amplitude 1.</summary>
		public static float easeIn (float t) {
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			const float period = 0.3f;
			float s = period / 4f;
			t -= 1f;
			return -(float)(Math.Pow(2, 10 * t) * Math.Sin((t - s) * (2 * Math.PI) / period));
		}
	}

	public static class Bounce
	{
		public static float easeOut (float t) {
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
