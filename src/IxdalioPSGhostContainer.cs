/*
 * Keeps a single ghost container alive across scenes, detached from any parent, and on Start gives
 * its transform to the recorder as ghostPlaneContainer.
 */
using UnityEngine;

public class IxdalioPSGhostContainer : MonoBehaviour {

	
	public static IxdalioPSGhostContainer instance;

	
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

	
	public void Start () {
		IxdalioPSRecorder.instance.ghostPlaneContainer = transform;
	}
	
	
}
