// Stand-in for the UIToolkit plug-in: UIAnimation, a tween of one property of a UIObject, stepped each frame in game time (Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAnimation
{
	static readonly List<UIAnimation> active = new List<UIAnimation>();

	readonly UIObject target;
	readonly string property;
	readonly float duration;
	readonly Func<float, float> ease;
	readonly Action<float> apply;
	float elapsed;
	bool stopped;

	UIAnimation (UIObject target, string property, float duration, Func<float, float> ease, Action<float> apply) {
		this.target = target;
		this.property = property;
		this.duration = duration;
		this.ease = ease ?? (t => t);
		this.apply = apply;
	}

	/// <summary>Starts a tween: the value is set to its start at once; a running tween of the same
	/// property on the same object stops, so the newest one decides.</summary>
	internal static UIAnimation Run (UIObject target, string property, float duration, Func<float, float> ease, Action<float> apply) {
		foreach (UIAnimation a in active)
			if (a.target == target && a.property == property) a.stopped = true;
		active.RemoveAll(a => a.stopped);
		UIAnimation anim = new UIAnimation(target, property, duration, ease, apply);
		if (duration <= 0f) {
			apply(anim.ease(1f));
			anim.stopped = true;
			return anim;
		}
		PluginClock.EnsureExists();
		apply(anim.ease(0f));
		active.Add(anim);
		return anim;
	}

	/// <summary>Advances every running tween by the frame's game time.</summary>
	internal static void StepAll (float deltaTime) {
		foreach (UIAnimation a in active.ToArray()) {
			if (a.stopped) continue;
			UIToolkit owner = a.target.Manager;
			if (!ReferenceEquals(owner, null) && owner == null) { a.stopped = true; continue; }
			a.elapsed += deltaTime;
			float t = Math.Min(1f, a.elapsed / a.duration);
			try { a.apply(a.ease(t)); }
			catch (Exception e) { a.stopped = true; Engine.ReportException(e); }
			if (t >= 1f) a.stopped = true;
		}
		active.RemoveAll(a => a.stopped);
	}

	internal static void Clear () { active.Clear(); }
}
