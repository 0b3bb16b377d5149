// Stand-in for the Unity engine's legacy animation: Animation, AnimationState, AnimationClip (clips play for their length in game time; nothing moves).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	/// <summary>A clip of a given length; the host creates clips with new AnimationClip(name, length).</summary>
	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public AnimationClip () {}
		public AnimationClip (string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>The playback of one clip in an Animation.</summary>
	[Serializable]
	public sealed class AnimationState
	{
		readonly Animation anim;
		readonly AnimationClip stateClip;
		readonly string stateName;
		internal bool playing;
		internal float t;
		/// <summary>Game time at which a cross-fade ends this state (infinity when not fading out).</summary>
		internal float stopAt = float.PositiveInfinity;
		float speedValue = 1f;

		internal AnimationState (Animation anim, AnimationClip clip, string name, WrapMode mode) {
			this.anim = anim; stateClip = clip; stateName = name; wrapMode = mode;
		}

		public string name { get { return stateName; } }
		public AnimationClip clip { get { return stateClip; } }
		public float length { get { return stateClip.length; } }
		public WrapMode wrapMode { get; set; }
		public float speed { get { return speedValue; } set { anim.Sync(); speedValue = value; } }
		public float time { get { anim.Sync(); return t; } set { anim.Sync(); t = value; } }
		public float normalizedTime {
			get { anim.Sync(); return length > 0f ? t / length : 0f; }
			set { anim.Sync(); t = value * length; }
		}
		public bool enabled {
			get { anim.Sync(); return playing; }
			set { anim.Sync(); playing = value; if (value) stopAt = float.PositiveInfinity; }
		}

		/// <summary>Clip ends (non looping modes): the game time left until this state stops, else infinity.</summary>
		internal float TimeToEnd () {
			if (!playing || speedValue == 0f) return float.PositiveInfinity;
			if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return float.PositiveInfinity;
			float left = speedValue > 0f ? (length - t) / speedValue : t / -speedValue;
			return Mathf.Max(0f, left);
		}
		internal void Advance (float dt) {
			if (!playing) return;
			t += dt * speedValue;
			if (wrapMode == WrapMode.ClampForever) t = Mathf.Clamp(t, 0f, length);
		}
		internal void Begin () {
			playing = true;
			stopAt = float.PositiveInfinity;
			t = speedValue < 0f ? length : 0f;
		}
		internal void End () {
			playing = false;
			stopAt = float.PositiveInfinity;
			t = 0f;
		}
	}

	/// <summary>Legacy animation player. Play/CrossFade start a clip that runs for its length in game
	/// time (Time.time, at the state's speed) and then stops unless its wrap mode loops.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		List<(AnimationClip clip, string name)> clips = new List<(AnimationClip, string)>();
		WrapMode mode = WrapMode.Default;
		/// <summary>Run-time states; never copied to a clone, which builds its own.</summary>
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<string> queue = new List<string>();
		float lastSync = float.NaN;

		public WrapMode wrapMode {
			get { return mode; }
			set { mode = value; foreach (AnimationState s in AllStates()) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { Sync(); return StateOf(name); } }

		AnimationState StateOf (string name) {
			if (name == null) return null;
			if (states.TryGetValue(name, out AnimationState s)) return s;
			foreach (var c in clips)
				if (c.name == name && c.clip != null) {
					WrapMode wm = mode != WrapMode.Default ? mode : c.clip.wrapMode;
					s = new AnimationState(this, c.clip, name, wm);
					states[name] = s;
					return s;
				}
			return null;
		}
		List<AnimationState> AllStates () {
			List<AnimationState> res = new List<AnimationState>();
			foreach (var c in clips) { AnimationState s = StateOf(c.name); if (s != null && !res.Contains(s)) res.Add(s); }
			return res;
		}

		public void AddClip (AnimationClip newClip, string newName) {
			if (newClip == null) return;
			clips.RemoveAll(c => c.name == newName);
			states.Remove(newName);
			clips.Add((newClip, newName));
		}
		public int GetClipCount () { return clips.Count; }

		/// <summary>Brings every state up to the current game time, in order of the events
		/// (clips ending, cross-fades ending, queued clips starting).</summary>
		internal void Sync () {
			float now = Time.time;
			if (float.IsNaN(lastSync) || now < lastSync) { lastSync = now; return; }
			float at = lastSync, left = now - lastSync;
			lastSync = now;
			for (int guard = 0; guard < 1000; guard++) {
				float step = left;
				foreach (AnimationState s in states.Values) {
					if (!s.playing) continue;
					step = Mathf.Min(step, s.TimeToEnd());
					step = Mathf.Min(step, Mathf.Max(0f, s.stopAt - at));
				}
				foreach (AnimationState s in states.Values) s.Advance(step);
				at += step;
				left -= step;
				bool ended = false;
				foreach (AnimationState s in states.Values)
					if (s.playing && (s.TimeToEnd() <= 0f || s.stopAt <= at)) { s.End(); ended = true; }
				if (ended && queue.Count > 0 && !AnyPlaying()) StartQueued();
				if (left <= 0f) break;
			}
		}
		bool AnyPlaying () {
			foreach (AnimationState s in states.Values) if (s.playing) return true;
			return false;
		}
		void StartQueued () {
			while (queue.Count > 0) {
				AnimationState s = StateOf(queue[0]);
				queue.RemoveAt(0);
				if (s != null) { s.Begin(); return; }
			}
		}

		public bool isPlaying { get { Sync(); return AnyPlaying(); } }
		public bool IsPlaying (string name) {
			Sync();
			AnimationState s = StateOf(name);
			return s != null && s.playing;
		}

		public bool Play () { return clip != null && Play(DefaultName()); }
		public bool Play (string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>Stops the others and plays the clip; one already playing goes on without rewinding.</summary>
		public bool Play (string animation, PlayMode playMode) {
			Sync();
			AnimationState target = StateOf(animation);
			if (target == null) return false;
			queue.Clear();
			foreach (AnimationState s in AllStates()) if (s != target && s.playing) s.End();
			if (!target.playing) target.Begin();
			target.stopAt = float.PositiveInfinity;
			return true;
		}
		string DefaultName () {
			foreach (var c in clips) if (c.clip == clip) return c.name;
			if (StateOf(clip.name) == null) AddClip(clip, clip.name);
			return clip.name;
		}

		public void CrossFade (string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade (string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
		/// <summary>Plays the clip and lets the others end when the fade is over.</summary>
		public void CrossFade (string animation, float fadeLength, PlayMode playMode) {
			Sync();
			AnimationState target = StateOf(animation);
			if (target == null) return;
			queue.Clear();
			foreach (AnimationState s in AllStates()) {
				if (s == target || !s.playing) continue;
				if (fadeLength <= 0f) s.End();
				else s.stopAt = Mathf.Min(s.stopAt, Time.time + fadeLength);
			}
			if (!target.playing) target.Begin();
			target.stopAt = float.PositiveInfinity;
		}

		public AnimationState PlayQueued (string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		/// <summary>Plays the clip once every clip now playing has ended (at once with QueueMode.PlayNow).</summary>
		public AnimationState PlayQueued (string animation, QueueMode queueMode) {
			Sync();
			AnimationState s = StateOf(animation);
			if (s == null) return null;
			if (queueMode == QueueMode.PlayNow || !AnyPlaying()) s.Begin();
			else queue.Add(animation);
			return s;
		}

		public void Stop () {
			Sync();
			queue.Clear();
			foreach (AnimationState s in states.Values) s.End();
		}
		public void Stop (string name) {
			Sync();
			AnimationState s = StateOf(name);
			if (s != null) s.End();
		}

		public IEnumerator GetEnumerator () { Sync(); return AllStates().GetEnumerator(); }

		internal void OnAwake () {
			if (playAutomatically && clip != null) Play();
		}
	}
}
