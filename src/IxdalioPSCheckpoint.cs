using UnityEngine;

/// <summary>
/// A checkpoint, or the goal. The player keeps the last checkpoint passed and is put back at it
/// after a crash.
/// </summary>
public class IxdalioPSCheckpoint : MonoBehaviour {

	public void Activate () {
		IxdalioPSFXController.instance.Play (4, transform.position);
	}


	public void Disable () {
		gameObject.SetActive (false);
	}


	public void Reset () {
		IxdalioPSPlayer.instance.cacheRB.position = transform.position;
	}

}
