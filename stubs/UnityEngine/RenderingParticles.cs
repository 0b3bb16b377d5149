// Stand-in for the Unity engine's particles: ParticleSystem and the legacy ParticleEmitter (they record their state in game time; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Particles counted as bursts and continuous emission, each particle living a fixed time.</summary>
	internal class ParticleLife
	{
		internal Component owner;
		readonly List<(float time, int count)> bursts = new List<(float, int)>();
		readonly List<(float start, float end, float rate)> streams = new List<(float, float, float)>();

		internal void Burst (float now, int count) { if (count > 0) bursts.Add((now, count)); }
		internal void Stream (float start, float end, float rate) { if (rate > 0f && end > start) streams.Add((start, end, rate)); }
		internal void Clear () { bursts.Clear(); streams.Clear(); }

		/// <summary>Particles alive at a time: those emitted within the last lifetime.</summary>
		internal int Alive (float now, float lifetime) {
			float from = now - lifetime;
			int n = 0;
			bursts.RemoveAll(b => b.time <= from);
			foreach (var b in bursts) if (b.time <= now) n += b.count;
			streams.RemoveAll(s => s.end <= from);
			float continuous = 0f;
			foreach (var s in streams) continuous += Mathf.Max(0f, Mathf.Min(s.end, now) - Mathf.Max(s.start, from)) * s.rate;
			return n + Mathf.FloorToInt(continuous);
		}
	}

	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		bool emissionOn = true;
		float rate = 10f;

		enum Mode { Stopped, Playing, Paused }
		/// <summary>Run-time state; a clone starts with its own (a copied reference from another component is dropped).</summary>
		class Run
		{
			internal ParticleSystem owner;
			internal Mode mode;
			internal float time, lastSync, streamStart;
			internal readonly ParticleLife life = new ParticleLife();
		}
		Run run;
		Run State {
			get {
				if (run == null || run.owner != this) run = new Run { owner = this, lastSync = Time.time };
				return run;
			}
		}

		/// <summary>Brings the state up to the current game time: a system that does not loop stops once its
		/// duration has passed and its last particles have died.</summary>
		void Sync () {
			Run r = State;
			float now = Time.time, dt = now - r.lastSync;
			r.lastSync = now;
			if (r.mode != Mode.Playing || dt <= 0f) return;
			float before = r.time;
			r.time += dt;
			if (!loop && before < duration && r.time >= duration) {
				float end = now - (r.time - duration);
				r.life.Stream(r.streamStart, end, emissionOn ? rate : 0f);
				r.streamStart = float.PositiveInfinity;
			}
			if (!loop && r.time >= duration + startLifetime) {
				r.mode = Mode.Stopped;
				r.time = 0f;
			}
		}
		void CloseStream () {
			Run r = State;
			if (!float.IsPositiveInfinity(r.streamStart)) r.life.Stream(r.streamStart, Time.time, emissionOn ? rate : 0f);
			r.streamStart = float.PositiveInfinity;
		}
		void OpenStream () {
			Run r = State;
			if (float.IsPositiveInfinity(r.streamStart) && (loop || r.time < duration)) r.streamStart = Time.time;
		}

		public float emissionRate {
			get { return rate; }
			set { Sync(); if (State.mode == Mode.Playing) { CloseStream(); rate = value; OpenStream(); } else rate = value; }
		}
		public bool enableEmission {
			get { return emissionOn; }
			set { Sync(); if (State.mode == Mode.Playing) { CloseStream(); emissionOn = value; OpenStream(); } else emissionOn = value; }
		}

		public bool isPlaying { get { Sync(); return State.mode == Mode.Playing; } }
		/// <summary>
		/// Each particle lives exactly startLifetime seconds here, and the count has no upper
		/// limit. Unity caps a system at maxParticles, which defaults to 1000.
		/// </summary>
		public int particleCount {
			get {
				Sync();
				Run r = State;
				int n = r.life.Alive(Time.time, startLifetime);
				if (!float.IsPositiveInfinity(r.streamStart) && emissionOn)
					n += Mathf.FloorToInt(Mathf.Min(Time.time - r.streamStart, startLifetime) * rate);
				return n;
			}
		}

		IEnumerable<ParticleSystem> Systems (bool withChildren) {
			if (!withChildren) { yield return this; yield break; }
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) yield return p;
		}

		public void Play () { Play(true); }
		public void Play (bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.PlaySelf(); }
		void PlaySelf () {
			Sync();
			Run r = State;
			if (r.mode == Mode.Playing) return;
			r.mode = Mode.Playing;
			r.lastSync = Time.time;
			OpenStream();
		}
		public void Stop () { Stop(true); }
		public void Stop (bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren)) {
				p.Sync();
				p.CloseStream();
				p.State.mode = Mode.Stopped;
				p.State.time = 0f;
			}
		}
		public void Pause () { Pause(true); }
		public void Pause (bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren)) {
				p.Sync();
				if (p.State.mode != Mode.Playing) continue;
				p.CloseStream();
				p.State.mode = Mode.Paused;
			}
		}
		public void Clear () { Clear(true); }
		public void Clear (bool withChildren) {
			foreach (ParticleSystem p in Systems(withChildren)) {
				p.Sync();
				p.State.life.Clear();
				if (!float.IsPositiveInfinity(p.State.streamStart)) p.State.streamStart = Time.time;
			}
		}
		/// <summary>Emits particles at once, playing or not.</summary>
		public void Emit (int count) { Sync(); State.life.Burst(Time.time, count); }

		internal void OnAwake () {
			run = null;
			if (playOnAwake) Play(false);
		}
	}

	/// <summary>The legacy particle emitter: Emit adds particles that live minEnergy..maxEnergy seconds.</summary>
	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		ParticleLife life;
		ParticleLife Life {
			get {
				if (life == null || life.owner != this) life = new ParticleLife { owner = this };
				return life;
			}
		}

		/// <summary>Emits a number of particles between minEmission and maxEmission.</summary>
		public void Emit () { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
		public void Emit (int count) { Life.Burst(Time.time, count); }
		public void ClearParticles () { Life.Clear(); }
		/// <summary>
		/// Every particle is counted as living maxEnergy seconds, and minEnergy plays no part.
		/// Unity's legacy emitter instead gives each particle a random lifetime between minEnergy
		/// and maxEnergy.
		/// </summary>
		public int particleCount { get { return Life.Alive(Time.time, maxEnergy); } }
	}
}
