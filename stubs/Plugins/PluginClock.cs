// Stand-in for the frame driver of the UIToolkit and ad SDK plug-ins: one hidden object kept across scenes whose Update reads the toolkit's touches, steps its tweens and runs the ad SDK's deferred callbacks, once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PluginClock : MonoBehaviour
{
	const string ObjectName = "UIToolkit clock";
	static PluginClock instance;
	static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
	AudioSource source;

	/// <summary>Makes the object if the engine does not hold it; when the engine was reset and forgot it,
	/// the old run's toolkits, touches, tweens and callbacks are dropped first.</summary>
	internal static void Ensure () {
		if (instance != null && GameObject.Find(ObjectName) == instance.gameObject) return;
		if (!ReferenceEquals(instance, null)) {
			UIToolkit.Forget();
			UIAnimation.Clear();
			later.Clear();
		}
		GameObject go = new GameObject(ObjectName);
		go.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(go);
		instance = go.AddComponent<PluginClock>();
		instance.source = go.AddComponent<AudioSource>();
		instance.source.playOnAwake = false;
	}

	/// <summary>Makes the object if there has been none yet (a cheaper Ensure).</summary>
	internal static void EnsureExists () {
		if (instance == null) Ensure();
	}

	/// <summary>Runs the action in the next frame's update.</summary>
	internal static void Later (Action action) {
		Ensure();
		later.Add((Time.frameCount, action));
	}

	internal static void PlaySound (AudioClip clip) {
		EnsureExists();
		instance.source.PlayOneShot(clip);
	}

	void Update () {
		if (instance != this) return;
		UIToolkit.ProcessTouches();
		UIAnimation.StepAll(Time.deltaTime);
		foreach (var item in later.ToArray()) {
			if (item.frame >= Time.frameCount) continue;
			later.Remove(item);
			try { item.action(); } catch (Exception e) { Engine.ReportException(e); }
		}
	}
}
