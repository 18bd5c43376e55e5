using UnityEngine;

/// <summary>
/// Persistent sound player: music on one source, one-shot effects on the other.
/// </summary>
public class SoundController : MonoBehaviour {

	public static SoundController instance;
	public AudioSource musicSource;
	public AudioSource effectSource;


	public void OnApplicationQuit () {
		instance = null;
	}


	public void Awake () {
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			transform.parent = null;
			DontDestroyOnLoad (gameObject);
		}
	}


	/// <summary>
	/// A clip that already plays is left alone, so switching screens does not restart the music.
	/// </summary>
	public void PlayMusic (AudioClip clip, float volume, float pitch, bool loop) {
		if (musicSource.clip == clip && musicSource.isPlaying) {
			return;
		}
		musicSource.clip = clip;
		musicSource.volume = volume;
		musicSource.pitch = pitch;
		musicSource.loop = loop;
		musicSource.Play ();
	}


	public void Play (AudioClip clip) {
		Play (clip, 1, 1);
	}


	public void Play (AudioClip clip, float volume, float pitch) {
		effectSource.pitch = pitch;
		effectSource.PlayOneShot (clip, volume);
	}

}
