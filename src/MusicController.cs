using UnityEngine;

/// <summary>
/// Background music of the scene from a MusicContainer: the in-game track chosen by
/// StateKeeper.currentMusic, then the completed or failed track. Plays only while
/// StateKeeper.MusicOn.
/// </summary>
public class MusicController : MonoBehaviour
{
	private static MusicController instance;
	public static MusicController Instance {
		get {
			if(instance == null)
				new GameObject("MusicController").AddComponent<AudioSource>().gameObject.AddComponent<MusicController>();
			return instance;
		}
	}

	private MusicContainer musics;

	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if(instance == this)
			instance = null;
	}

	void Start() {
		Play();
	}

	public void LoadMusics(MusicContainer container) {
		musics = container;
	}

	public void Play() {
		if(musics == null || musics.inGameMusics == null || musics.inGameMusics.Length == 0)
			return;
		int idx = StateKeeper.Instance.currentMusic % musics.inGameMusics.Length;
		PlayClip(musics.inGameMusics[idx], true);
	}

	public void Stop() {
		audio.Stop();
	}

	/// <summary>
	/// By name from the older input screen (InputMenu).
	/// </summary>
	void MusicPlay() { Play(); }
	void MusicStop() { Stop(); }

	public void FadeTo(AudioClip clip) {
		PlayClip(clip, true);
	}

	public void MissionEnded(bool success) {
		if(musics != null)
			PlayClip(success ? musics.completedMusic : musics.failedMusic, false);
	}

	private void PlayClip(AudioClip clip, bool loop) {
		audio.Stop();
		if(clip == null || !StateKeeper.Instance.MusicOn)
			return;
		audio.clip = clip;
		audio.loop = loop;
		audio.Play();
	}
}
