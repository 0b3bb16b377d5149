// Stand-in for the Unity engine's audio: AudioSource, AudioClip, AudioListener (silent; playback is tracked in time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A sound of a given length; the host creates clips with new AudioClip(name, length).</summary>
	public sealed class AudioClip : Object
	{
		readonly float seconds;
		public AudioClip (string name, float length) { this.name = name; seconds = Mathf.Max(0f, length); }
		public float length { get { return seconds; } }
	}

	public class AudioListener : Behaviour
	{
		static float masterVolume = 1f;
		/// <summary>Master volume, 0..1.</summary>
		public static float volume { get { return masterVolume; } set { masterVolume = Mathf.Clamp01(value); } }
		/// <summary>While true, no source advances.</summary>
		public static bool pause { get; set; }
	}

	/// <summary>A silent sound source. Playback runs in unscaled game time (sound is not slowed by
	/// Time.timeScale), at pitch speed: isPlaying turns false after the clip's length unless looping.</summary>
	public class AudioSource : Behaviour
	{
		/// <summary>Called whenever a clip starts (Play or PlayOneShot), for the host's printout.</summary>
		public static Action<AudioSource, AudioClip> Played;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float pitch { get { return pitchValue; } set { Sync(); pitchValue = value; } }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		float vol = 1f;
		float pitchValue = 1f;

		/// <summary>Run-time state; a clone starts with its own (a copied reference from another component is dropped).</summary>
		class Run
		{
			internal AudioSource owner;
			internal AudioClip playingClip;
			internal bool playing, paused;
			internal float position, lastSync;
			internal readonly List<float> oneShots = new List<float>();
		}
		Run run;
		Run State {
			get {
				if (run == null || run.owner != this) run = new Run { owner = this, lastSync = Time.unscaledTime };
				return run;
			}
		}

		void Sync () {
			Run r = State;
			float now = Time.unscaledTime, dt = now - r.lastSync;
			r.lastSync = now;
			if (dt <= 0f || r.paused || AudioListener.pause) return;
			float step = dt * Mathf.Abs(pitchValue);
			if (r.playing) {
				float len = r.playingClip != null ? r.playingClip.length : 0f;
				r.position += step;
				if (r.position >= len) {
					if (loop && len > 0f) r.position %= len;
					else { r.playing = false; r.position = 0f; r.playingClip = null; }
				}
			}
			for (int i = r.oneShots.Count - 1; i >= 0; i--) {
				r.oneShots[i] -= step;
				if (r.oneShots[i] <= 0f) r.oneShots.RemoveAt(i);
			}
		}

		public bool isPlaying {
			get {
				Sync();
				Run r = State;
				return !r.paused && (r.playing || r.oneShots.Count > 0);
			}
		}
		/// <summary>Playback position in seconds.</summary>
		public float time {
			get { Sync(); return State.position; }
			set { Sync(); State.position = Mathf.Max(0f, value); }
		}

		/// <summary>Plays the clip from the start, or resumes it when paused.</summary>
		public void Play () {
			Sync();
			Run r = State;
			if (r.paused) { r.paused = false; return; }
			if (clip == null) return;
			r.playing = true;
			r.playingClip = clip;
			r.position = 0f;
			if (Played != null) Played(this, clip);
		}
		public void PlayOneShot (AudioClip shot) { PlayOneShot(shot, 1f); }
		public void PlayOneShot (AudioClip shot, float volumeScale) {
			if (shot == null) return;
			Sync();
			State.oneShots.Add(shot.length);
			if (Played != null) Played(this, shot);
		}
		public void Stop () {
			Sync();
			Run r = State;
			r.playing = false;
			r.paused = false;
			r.position = 0f;
			r.playingClip = null;
			r.oneShots.Clear();
		}
		public void Pause () {
			Sync();
			Run r = State;
			if (r.playing || r.oneShots.Count > 0) r.paused = true;
		}

		internal void OnAwake () {
			run = null;
			if (playOnAwake && enabled) Play();
		}
	}
}
