using UnityEngine;
using System.Collections;

/// <summary>
/// Records the plane's pose on a timer and hands each finished run to a ghost in
/// ghostPlaneContainer, cycling through the children.
/// </summary>
public class IxdalioPSRecorder : MonoBehaviour {

	/// <summary>
	/// Seconds between samples; 0.01 gives about 100 samples per second, though Invoke fires no
	/// faster than frames.
	/// </summary>
	public float recordSpeed = 0.01f;
	public static IxdalioPSRecorder instance;

	/// <summary>
	/// Holds Vector3 positions and Quaternion rotations, index-aligned, one pair per sample.
	/// </summary>
	ArrayList positions;
	ArrayList rotations;

	bool recordOn;

	public bool resetAllGhosts = true;
	public bool autoStartImidiatly = true;
	/// <summary>
	/// Index of the ghost child that receives the current recording; must stay below
	/// ghostPlaneContainer.childCount.
	/// </summary>
	int ghostCounter;
	public Transform ghostPlaneContainer;
	public Transform playerTR;
	public bool clearOnCheckpoint;
	IxdalioPSCamera cam;

	public void OnApplicationQuit()
	{
		instance = null;
	}
	public void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			transform.parent = null;
			DontDestroyOnLoad (gameObject);
		}
	}
	/// <summary>
	/// Needs IxdalioPSPlayer.instance already set by the player's Awake.
	/// </summary>
	public void Start () {
		//Reference camera
		cam = IxdalioPSCamera.instance;
		//Make the two arrays used in the recording of path
		positions = new ArrayList();
		rotations = new ArrayList();
		//Get reference to plane
		playerTR = IxdalioPSPlayer.instance.transform;
	}
	public void Checkpoint()
	{
		if(clearOnCheckpoint)
		{
			//Clear recording
			Clear();
		}
	}
	//Start a new recording
	public void StartRecord()
	{
		//If the recorder is not recording
		if(!recordOn)
		{
			//We are now recording
			recordOn = true;
			//If there is a recording before this
			if(positions.Count > 0)
			{
				//Start playback till the end of previous point
				StartPlayback();
			}
			//Start recording this from the point where we ran out of the previous recording
			Invoke("Record", recordSpeed);
		}
	}
	//If crashed
	public void SetDeathTime()
	{
		//Tell ghost it's death time
		ghostPlaneContainer.GetChild(ghostCounter).GetComponent<IxdalioPSGhost>().deathTime = positions.Count;
	}
	//Clear recording and all ghosts
	public void Clear()
	{
		// Recording restarts into the first ghost after a clear.
		ghostCounter = 0;
		//Make new recorder arrays
		NewRecorderArrays();
		//Go through children
		for(int i = 0; i < ghostPlaneContainer.childCount; i++)
		{
			//Clear all ghosts
			ghostPlaneContainer.GetChild(i).GetComponent<IxdalioPSGhost>().Clear();
		}
	}
	/// <summary>
	/// Fresh lists are made rather than cleared because StopRecord hands ghosts copies, and the old
	/// lists may still be read elsewhere.
	/// </summary>
	public void NewRecorderArrays()
	{
		//Create new arrays for recording
		positions = new ArrayList();
		rotations = new ArrayList();
	}
	//Turn on ghost playback
	public void StartPlayback()
	{
		//Clear the recording so we can start again
		NewRecorderArrays();
		//Get next position ghost Counter plus one
		ghostCounter += 1;
		//If ghost counter is to big
		if(ghostCounter > ghostPlaneContainer.childCount-1)
		{	
			//Set ghostCounter to zero
			ghostCounter = 0;
		}
		//If force resetting all ghosts
		if(resetAllGhosts)
		{
			//Go through children
			for(int i = 0; i < ghostPlaneContainer.childCount; i++)
			{
				//Start playback for ghost
				ghostPlaneContainer.GetChild(i).GetComponent<IxdalioPSGhost>().StartPlayback();
				//Turn of auto repeat
				ghostPlaneContainer.GetChild(i).GetComponent<IxdalioPSGhost>().autoRepeat = false;
			}
		}
	}
	//Stop recording
	public void StopRecord()
	{
		//If there is  a recording going on
		if(recordOn)
		{
			//We are no longer recording
			recordOn = false;
			//Get the last ghost
			IxdalioPSGhost newGhost = ghostPlaneContainer.GetChild(ghostCounter).GetComponent<IxdalioPSGhost>();
			//Store position
			newGhost.ghostPositions = new ArrayList(positions);
			//Store rotations
			newGhost.ghostRotations = new ArrayList(rotations);
			//If we are supposed to start the ghost
			if(autoStartImidiatly)
			{
				//Start ghost immidiatly
				newGhost.StartPlayback();
				//Follow the last recorded ghost
				cam.Follow(newGhost.transform);
			}
			//Stop recording
			CancelInvoke("Record");
		}
	}
	//Method for constantly taking recordings
	public void Record()
	{
		//Take note of our position
		positions.Add (playerTR.position);
		//Take note of our rotation
		rotations.Add(playerTR.rotation);
		// Self-rescheduling loop; StopRecord's CancelInvoke is the only thing that ends it.
		Invoke("Record", recordSpeed);
	}
}
