/*
 * Keeps one AudioHolder across scene loads: Instance builds a new object with an AudioSource when
 * none exists, Awake keeps the first holder and destroys later copies, and each sound method plays
 * its clip once, only when a clip is set and sound is on.
 */
using UnityEngine;

/// <summary>
/// The UI sounds, played only while StateKeeper.SoundOn. Kept across scene loads.
/// </summary>
public class AudioHolder : MonoBehaviour
{
	private static AudioHolder instance;
	public static AudioHolder Instance {
		get {
			if(instance == null)
				new GameObject("AudioHolder").AddComponent<AudioSource>().gameObject.AddComponent<AudioHolder>();
			return instance;
		}
	}

	public AudioClip click;
	public AudioClip confirm;
	public AudioClip cancel;
	public AudioClip denied;
	public AudioClip cash;

	void Awake() {
		if(instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Click() { Play(click); }
	public void Confirm() { Play(confirm); }
	public void Cancel() { Play(cancel); }
	public void Denied() { Play(denied); }
	public void Cash() { Play(cash); }

	private void Play(AudioClip clip) {
		if(clip != null && StateKeeper.Instance.SoundOn)
			audio.PlayOneShot(clip);
	}
}
