/*
 * Holds one shared, scene-surviving set of particle effects; Play and Emit move the effect at the
 * given index to a position and fire it there.
 */
using UnityEngine;

/// <summary>
/// Persistent set of effects, moved to where they are needed and played there.
/// </summary>
public class IxdalioPSFXController : MonoBehaviour {

	public static IxdalioPSFXController instance;
	[Tooltip ("0 crash, 1 dust, 2 pickup, 3 ghost smoke, 4 checkpoint, 5 ghost death, 6 ghost start.")]
	public ParticleSystem[] effects;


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
	/// The index must follow the order the effects were filled in, where 4 is the checkpoint
	/// effect.
	/// </summary>
	public void Play (int effect, Vector3 position) {
		effects[effect].transform.position = position;
		effects[effect].Play ();
	}


	public void Emit (int effect, Vector3 position, int count) {
		effects[effect].transform.position = position;
		effects[effect].Emit (count);
	}

}
