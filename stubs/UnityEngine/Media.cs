// Stand-in for the Unity engine, not Unity's own code: art, sound, effects, UI and the ad service
// are blank placeholders here. Clips, sprites and animator controllers carry a name only; sources,
// animators and particle systems keep the state the scripts set and draw or play nothing.
using System;

namespace UnityEngine {

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class Sprite : Object {
		public Sprite (string name) { this.name = name; }
	}

	public class RuntimeAnimatorController : Object {
		public RuntimeAnimatorController (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void PlayOneShot (AudioClip clip, float volumeScale) {}
	}

	public class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController;

		public void Play (string stateName) {}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Emit (int count) {}
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color (1, 1, 1, 1);
	}
}

namespace UnityEngine.Advertisements {

	// Stand-in for the ad service: no network and no real ads. It is ready once initialised, and
	// Show only says that a test ad was shown.
	public static class Advertisement {
		static bool initialized;

		public static void Initialize (string gameId, bool testMode) { initialized = true; }
		public static bool IsReady () { return initialized; }
		public static void Show () { Console.WriteLine ("Advertisement: a test ad was shown"); }
	}
}
