using UnityEngine;

/// <summary>
/// Persistent camera that glides after the plane, or after a ghost replaying a run, keeping
/// cameraOffset from it.
/// </summary>
public class IxdalioPSCamera : MonoBehaviour {

	public static IxdalioPSCamera instance;
	public Transform follow;
	public Vector3 cameraOffset = new Vector3 (3, 0, -10);
	[Tooltip ("How much of the way to the target the camera closes each second.")]
	public float followSpeed = 5;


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


	public void Follow (Transform target) {
		follow = target;
	}


	public void StartPosition (Vector2 position) {
		transform.position = (Vector3)position + cameraOffset;
	}


	/// <summary>
	/// Runs after everything it may follow has moved this frame.
	/// </summary>
	public void LateUpdate () {
		if (follow != null) {
			Vector3 target = follow.position + cameraOffset;
			transform.position = transform.position + (target - transform.position) * Mathf.Clamp01 (Time.deltaTime * followSpeed);
		}
	}

}
