using UnityEngine;

/// <summary>
/// Player plane. Tap starts the engine and climbs; releasing lets it nose down under gravityOff. A
/// crash rewinds to the last checkpoint, or to the start position when none was passed.
/// </summary>
public class IxdalioPSPlayer : MonoBehaviour {

	//Public variables//
	public static IxdalioPSPlayer instance;
	[Tooltip ("Airplane won't move without the engine running.")]
	public bool engineOn;
	[Tooltip ("Gravity when not controlling plane.")]
	public float gravityOff = 2;
	[Tooltip ("Gravity when controlling plane.")]
	public float gravityOn = 1;	
	[Tooltip ("How fast will the plane steer.")]
	public float steeringAngle = 250;
	[Tooltip ("How much damage taken on collisions.")]
	public float collisionMultiplier = 10;
	[Tooltip ("How high up can the plane fly.")]
	public float maxFlightHeight = 2;
	[Tooltip ("Transform containing smoke trails.")]
	public Transform smokeTR;
	[Tooltip ("Reference to the ghost recorder.")]
	public IxdalioPSRecorder recorder;		
	[HideInInspector]
	public AudioSource sound;
	[Tooltip ("Sound to play when player crashes into ground")]
	public AudioClip hitSound;
	[Tooltip ("Sound to play when player crashes and dies")]
	public AudioClip crashSound;
	[Tooltip ("Sound to play when engine is running")]
	public AudioClip engineSound;

	//Private variables//
	private bool thrust;//are we hitting the throttle?

	/// <summary>
	/// Grows while diving and shrinks while throttling; clamped to 0..1 before each dive step so
	/// nose-down easing restarts gently after a climb.
	/// </summary>
	private float dropCounter;//makes flipping the plane look smoother

	/// <summary>
	/// Ramps 0..1 at four per second while throttling, so full steering rate is reached after a
	/// quarter second; reset to 0 whenever not throttling.
	/// </summary>
	private float thrustCounter;//makes steering the plane look smoother
	//Reference: cache transforms and colliders to save performance
	public Rigidbody2D cacheRB;
	//Reference: component that simulates smoke from the plane
	private ParticleSystem smokePS;
	//Reference: store the starting position (paranoid mode engaged)(for sanity)
	private Vector2 startPosition;
	//Reference: the object closest to the plane that is either start position or checkpoint
	private IxdalioPSCheckpoint checkpoint;
	//Reference: Save the drag so that setting it to 0 after crashing looks the same as beginning
	private float saveDrag;
	//Reference: bool to test if player has reached goal
	private bool reachedGoal;

	//Track if we can play the hit sound on the bounce up
	private bool canPlayHitSound = true;

	//Reference: we always want to know where the camera is
	private IxdalioPSCamera cam;
	//Reference: just like the camera, the FX controller is a persistent´noisy singleton
	private IxdalioPSFXController FX;
	//Reference: always want to note the game number of stars that has been collected
	private IxdalioPSGameController game;

	//Public variables//

	//Properties of player//
	public float engineVolume = 0.25f;
	//Current life // protection
	float life = 1.0f;
	//Engine power is on a coast down like a model airplane
	float enginePower = 1;
	/// <summary>
	/// Stars picked up since the last checkpoint or crash; a crash takes exactly these back out of
	/// the level total.
	/// </summary>
	int checkPointStarCounter;

	//Make the plane a singleton
	public void OnApplicationQuit()
	{
		// Clearing the static here stops a stale instance from outliving play-mode exit.
		instance = null;
	}
	public void Awake()
	{
		// The object survives scene loads, so a later scene's copy is destroyed and the first
		// plane stays.
		if (instance != null)
		{
			//Only one plane at a time
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			//We don't need a parent giving commands to the plane. Lordy, what a bummer that would be.
			transform.parent = null;
			//Just you and me in the infinite void of the gameworld
			DontDestroyOnLoad (gameObject);
		}
	}
	public void Start () {
		//Load references to persistent and global singletons
		GetReferencesToSingletons ();
		//Cache variables
		cacheRB = GetComponent<Rigidbody2D>();
		// Crash sets drag to 0; this value is restored by ResetProperties.
		saveDrag = cacheRB.drag;
		smokePS = smokeTR.GetComponent<ParticleSystem>();
		// Smoke plays only while the engine is on.
		smokePS.Stop();
		//Save staring position
		startPosition = cacheRB.position;
		//Prepare engine sound
		sound = GetComponent<AudioSource>();
		// The engine clip loops silently at volume 0 and FixedUpdate raises or fades the volume,
		// so the clip is never restarted.
		sound.clip = engineSound;
		sound.Play();
		sound.volume = 0;
		//If this is a game
		if(game != null)
		{
			//Deactivate this object till level is loaded
			gameObject.SetActive(false);
		}
	}
	//If there is no reference to the singletons
	public void GetReferencesToSingletons()
	{
		//Reference the camera
		cam = IxdalioPSCamera.instance;
		//Get references to the game settings
		game = IxdalioPSGameController.instance;
		//Reference the effects
		FX = IxdalioPSFXController.instance;
		//Make a reference to the recorder
		recorder = IxdalioPSRecorder.instance;
	}
	public void Update () {
		// A press only starts the engine when life is above 0, no goal is reached, and the game is
		// absent or in "Game" mode.
		if (Input.GetButtonDown("Jump") || Input.GetMouseButtonDown(0))
		{
			//If we haven't reached the goal
			if(!reachedGoal)
			{
				//If there is a level running, or there is nothing described
				if((game != null && game.mode == "Game") || game == null)
				{
					//If we are thrusting
					thrust = true;
					//If there is power left and the engine is not Running
					if(life>0 && engineOn == false)
					{
						//Get camera to follow the plane
						cam.Follow(transform);
						
						//If the camera is near the plane
						if(Mathf.Abs(cam.transform.position.x - cacheRB.position.x - cam.cameraOffset.x) < 5)
						{
							//Turn on the engine
							engineOn = true;
							//Turn on the smoke
							smokePS.Play();
							//If there is a game
							if(game != null)
							{
								//Start the Timer
								game.level.StartTimer();
							}
							//If there is a recorder
							if(recorder != null)
							{
								//Start recording
								recorder.StartRecord();
							}
						}
					}
				}
			}
		}
		//If no longer thrusting
		if(Input.GetButtonUp("Jump") || Input.GetMouseButtonUp(0))
		{
			//We are no longer thrusting
			thrust = false;
		}
	}
	/// <summary>
	/// Physics and engine sound run here; input is read in Update and handed over through the thrust
	/// flag.
	/// </summary>
	public void FixedUpdate () {
		//If engine is on
		if(engineOn)
		{
			//Make the engine sound oscilate just a little bit
			float pitchOscillation = Mathf.Sin (Time.time*50)*0.5f;
			//If we are thrusting and below the plane ceiling
			if(thrust && cacheRB.position.y < maxFlightHeight)
			{
				//Throttle up baby!
				Throttle();
				//Turn up the engine sound
				sound.volume = engineVolume;
				//Make the pitch higher and oscillating
				sound.pitch = pitchOscillation+3;
			}
			//We are not thrusting
			else
			{
				//Oscillate the pitch of the engine
				sound.pitch = pitchOscillation+2.25f;
				//Make sure we are not dropping too fast
				dropCounter = Mathf.Clamp01(dropCounter);
				//There'se some weird rotational arithmetic that makes it a whole lot smoother to ease down
				if ((cacheRB.rotation % 180) < 180)
				{
					// Nose eases toward -45 degrees; the rate grows with dropCounter, so a dive
					// starts slowly and speeds up.
					cacheRB.rotation = Mathf.LerpAngle (cacheRB.rotation, -45, Time.deltaTime * dropCounter * 5);
					dropCounter += Time.deltaTime;
				}
				else
				{
					// Taken only if the remainder is 180 or more, which the check above never
					// allows for angles below 180; negative remainders also pass the check.
					cacheRB.rotation = Mathf.LerpAngle (cacheRB.rotation, -135, Time.deltaTime * dropCounter * 6);
					dropCounter += Time.deltaTime;
				}
				
				
				//Set gravity to off
				cacheRB.gravityScale = gravityOff;
				//Reset our thrust counter
				thrustCounter = 0;
			}

			//Constant force into the direction of the plane. This is not the slamming the plane forward, this is pushing it out to increase speed.
			cacheRB.AddForce(transform.right*800*enginePower*Time.deltaTime);
			//If player has reached the goal
			if(reachedGoal)
			{
				//Ease out the power;
				enginePower -= Time.deltaTime;
				// The power keeps falling after reaching the goal, so the engine shuts off about
				// one second after the goal, or sooner if enginePower was under 1.
				Mathf.Clamp01(enginePower);
				//If power is nothing
				if(enginePower <= 0)
				{
					//Shut of the engine
					engineOn = false;
					//Turn of the physics
					cacheRB.isKinematic = true;
					//Make sure the airplane has no velocity
					cacheRB.velocity = Vector2.zero;
				}
			}
			//If enginePower has been boosted
			else if(enginePower > 1)
			{
				//Take away the boost
				enginePower -= Time.deltaTime;
			}
		}
		//If the engine is off
		else
		{
			//Turn down the engine sound
			sound.volume = Mathf.Clamp01(sound.volume - Time.deltaTime);
		}
	}
	//Activating the throttle
	public void Throttle()
	{
		//Getting ready to steer a little
		dropCounter -= Time.deltaTime*2;
		//Start steering
		thrustCounter = Mathf.Clamp01(thrustCounter + Time.deltaTime*4);
		//Steer the dang plane, faster and faster!
		cacheRB.rotation += steeringAngle*thrustCounter*Time.deltaTime;
		//Gravity back on!
		cacheRB.gravityScale = gravityOn;
		//If there is some damage
		if(life < 1)
		{
			//Get the life back
			life = Mathf.Clamp01(life + Time.deltaTime);
		}
	}
	//Crashing into things
	public void OnCollisionStay2D (Collision2D col) {
		//If we have hit the ground
		if (col.transform.CompareTag("Ground"))
		{
			//Take some damage!
			life = Mathf.Clamp01(life - Time.deltaTime*collisionMultiplier);
		}
		//If we hit a platform
		else if(col.transform.CompareTag("Platform") && engineOn)
		{
			//Slide on the platform
			cacheRB.AddForce(Vector2.right*Time.deltaTime*100);
			// Spin grows with horizontal speed, e.g. at 2 units per second the plane turns 360
			// degrees each second while sliding.
			cacheRB.rotation += 180f * Time.deltaTime*cacheRB.velocity.x;
		}
		//If we are out of life
		if(life == 0 && engineOn)
		{
			//Crash and die!
			Crash();
		}
	}
	//When plane first contacts the ground
	public void OnCollisionEnter2D(Collision2D col)
	{
		//If can play hit sound and we hit the ground
		if(canPlayHitSound && col.transform.CompareTag("Ground"))
		{
			//No more hit sounds yet. Gotta wait for the bounce
			canPlayHitSound = false;
			//Wait till the ball has bounced
			Invoke("CanPlayHit", 0.15f);
			//Bump of dust
			FX.Play(1, cacheRB.position);
			//Playing sound with random pitch and volume
			SoundController.instance.Play(hitSound, Random.Range(0.75f, 1f), Random.Range(1.25f, 0.75f));
		}
	}
	//Reset sound bool after a while
	public void CanPlayHit()
	{
		//Yes, play the sound after hit and bounce
		canPlayHitSound = true;
	}
	//Called when done damage
	public void Crash()
	{
		//Play dyeing sound
		SoundController.instance.Play(crashSound);
		//Turn off the engine
		engineOn = false;
		//Turn off the drag
		cacheRB.drag = 0;
		//Turn on gravity
		cacheRB.gravityScale = 1;
		//Add force in random direction
		cacheRB.AddForce(new Vector2(Random.Range(-500, 500), Random.Range(350, 750)));
		//Add torque in random direction
		cacheRB.AddTorque(Random.Range(-50, 50));
		//Free rotation on the plane
		cacheRB.constraints = RigidbodyConstraints2D.None;
		//Play the explosion effect
		FX.Play(0, cacheRB.position);
		//Set death time to the points in the recording
		recorder.SetDeathTime();
		//Only for game
		if(game != null)
		{
			//Subtract the stars in this checkpoint from the starCounter
			game.level.starCounter -= checkPointStarCounter;
		}
		// Cleared after subtraction so a second crash before new pickups removes nothing more.
		checkPointStarCounter = 0;
		if(game != null)
		{
			//Update the star level count
			game.level.UpdateStars();
		}
		// Stars are recounted before the level's crash handling runs.
		if(game != null)
		{
			//Run crash
			game.level.Crash();
		}
		//Prepare for Reset
		Invoke ("Reset", 2f);
	}
	//When done game and restarting game
	public void Restart()
	{
		//Get rid of the checkpoint reference
		checkpoint = null;
		//Prepare for Reset
		ResetProperties();
		//Turn of the engine
		engineOn = false;
		//Camera follows the plane
		cam.follow = transform;
		//Camera
		cam.StartPosition(cacheRB.position);
		//Delete the recording
		recorder.Clear();
	}
	//If not starting game but resetting plane after crash
	public void Reset()
	{
		//If velocity is still high
		if(cacheRB.velocity.sqrMagnitude > 1)
		{
			//Prepare to reset in a little while
			Invoke ("Reset", 1f);	
		}
		//If velocity is low
		else
		{
			//Play an effect
			FX.Play(1, cacheRB.position);
			//Prepare for running the reset properties
			ResetProperties();
		}
	}
	//If resetting plane, just at a different time
	public void ResetProperties()
	{
		//Bring back the drag
		cacheRB.drag = saveDrag;
		//Activate the physics again
		cacheRB.isKinematic = false;
		//Bring back the engine power
		enginePower = 1;
		//Stop the smoke
		smokePS.Stop();
		//Stop the recorder
		recorder.StopRecord();
		//Bring the life back
		life = 1;
		//Turn the velocity back to nothing
		cacheRB.velocity = Vector2.zero;
		//Limit rotation again
		cacheRB.constraints = RigidbodyConstraints2D.FreezeRotation;
		//Make the plane not fall
		cacheRB.gravityScale = 0;
		//Bring the plane back to original rotation
		cacheRB.rotation = 0;
		//Take away the goal
		reachedGoal = false;
		//If there is a checkpoint
		if(checkpoint != null)
		{
			//Run the checkpoint script
			checkpoint.Reset();
		}
		//If it was the start
		else
		{
			//Move back to squire one
			cacheRB.position = startPosition;
		}
	}
	//If hitting the goal
	public void Goal()
	{
		//Only for game
		if(game != null)
		{
			//Goal part of the level script object
			game.level.Goal();
		}
		//If goal comes before.. end
		reachedGoal = true;
		//Go off power ups!
		enginePower =  1;
	}
	//Hit pickups etc
	public void OnTriggerEnter2D(Collider2D col)
	{
		//If the plane isn't destroyed
		if(life > 0)
		{
			//If hitting a pick up	
			if(col.transform.CompareTag("Pickup"))
			{
				//Reference the pickup script
				IxdalioPSPickup p = col.transform.GetComponent<IxdalioPSPickup>();
				//Pick up the pickup
				p.PickMeUp();
				//Check pickup type
				if(p.type == "Star")
				{
					//Only for game//
					if(game != null)
					{
						//Count up 1
						game.level.starCounter += 1;
					}
					//Add star to the local star counter
					checkPointStarCounter += 1;
					//Only for game//
					if(game != null)
					{
						//Update the stars
						game.level.UpdateStars();
					}
					
				}
				//If speed boost power up
				else if(p.type == "Speed")
				{
					//Give a boos
					cacheRB.AddForce(Vector2.right*p.boostPower);
					//Set engine power
					enginePower = p.enginePower;
				}
			}
			//If hit a checkpoint
			else if(col.transform.CompareTag("Checkpoint"))
			{
				//If a checkpoint was stored earlier
				if(checkpoint != null)
				{
					//Disable the checkpoint
					checkpoint.Disable();
				}
				//Update reference
				checkpoint = col.GetComponent<IxdalioPSCheckpoint>();
				//If there is a recorder
				if(recorder != null)
				{
					//Run check point
					recorder.Checkpoint();
				}
				
				//Turn on the effect
				checkpoint.Activate();
				//Zero local stars since last destroyed or checkpoint
				checkPointStarCounter = 0;
			}
			//If we hit the goal
			else if(col.transform.CompareTag("Goal"))
			{
				//Get hold of the checkpoint script
				IxdalioPSCheckpoint g = col.GetComponent<IxdalioPSCheckpoint>();
				//Run the checkpoint script
				g.Activate();
				//Run this script's goal script
				Goal();
			}
		}
		//If we hit a bird
		if(col.transform.CompareTag("Bird"))
		{
			//Get hold of bird script
			IxdalioPSBird bird = col.GetComponent<IxdalioPSBird>();
			//Run the activate script
			bird.Activate();
		}
	}
}
