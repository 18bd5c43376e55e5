/*
 * Replays a recorded run as a ghost: StartPlayback steps through the stored position and rotation
 * lists, one entry every recorder.recordSpeed seconds, while emitting smoke every 0.05 s. Playback
 * plays one effect at the deathTime index and another at index 0. At the end of the list it either
 * loops, re-following with the camera if the ghost was its target, or stops on the last entry.
 * Clear cancels all Invokes, moves the ghost to y 100 and hides it. The two lists must be the same
 * length, and the singletons must be fetched in Start before playback.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class IxdalioPSGhost : MonoBehaviour {

	
	[HideInInspector]
	public System.Collections.ArrayList ghostPositions;
	[HideInInspector]
	public System.Collections.ArrayList ghostRotations;
	public bool autoRepeat;
	[HideInInspector]
	public int deathTime;
	
	private int playbackCounter;
	private IxdalioPSCamera cam;
	private IxdalioPSFXController FX;
	private IxdalioPSRecorder recorder;
	private float smokeEmitEverySecond = 0.05f;
	
	
	public void Start () {
		GetReferencesToSingletons ();
	}

	

	public void GetReferencesToSingletons () {
		cam = IxdalioPSCamera.instance;
		FX = IxdalioPSFXController.instance;
		recorder = IxdalioPSRecorder.instance;
	}
	
	
	public void Clear () {
		CancelInvoke ();
		transform.position = new Vector2 (transform.position.x, 100);
		gameObject.SetActive (false);
	}
	
	
	public void StartPlayback () {
		if (ghostPositions != null) {
			gameObject.SetActive (true);
			playbackCounter = 0;
			CancelInvoke ("Playback");
			Invoke ("Playback", recorder.recordSpeed);
			if (smokeEmitEverySecond > 0) {
				Invoke ("EmitSmoke", smokeEmitEverySecond);
			}
		}
	}
	
	
	public void EmitSmoke () {
		FX.Emit (3, transform.position, 1);
		Invoke ("EmitSmoke", smokeEmitEverySecond);
	}
	
	
	public void Playback () {
		if (playbackCounter > ghostPositions.Count-1) {
			if (autoRepeat) {
				if (cam.follow == transform) {
					cam.Follow (transform);
				}
				playbackCounter = 0;
			} else {
				playbackCounter = ghostPositions.Count-1;
				CancelInvoke ("Playback");
				CancelInvoke ("EmitSmoke");
				return;
			}
		}
		if (deathTime == playbackCounter) {
			FX.Play (5, transform.position);
		} else if (playbackCounter == 0) {
			FX.Play(6, transform.position);
		}
		
		transform.position = (Vector3)ghostPositions [playbackCounter];
		transform.rotation = (Quaternion)ghostRotations [playbackCounter];
		playbackCounter ++;
		Invoke ("Playback", recorder.recordSpeed);
	}
	
}
