/*
 * Persistent singleton that switches the game's UI between named modes, runs level loading behind
 * a fade, and turns saved PlayerPrefs results into goal stars. Mode stores the mode string,
 * ModeDisable hides every screen, and then ModeActivate shows the screens, music and overlay for
 * that mode and sets the time scale. A level load plays FadeIn, loads the scene one second later,
 * and at 1.5 s LoadingLevel polls until loading ends, fades out, restarts the player and enters
 * Game mode. Results are read both from per-level best keys and from the currentLevel_0_ keys of
 * the last finished run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class IxdalioPSGameController : MonoBehaviour {

	public AudioClip gameMusic;
	public AudioClip menuMusic;
	[HideInInspector]
	public int currentLvl;
	[HideInInspector]
	public int allStarCounter;
	public Animator fadeUI;
	public IxdalioPSPlayer player;
	public string mode = "Start";
	public bool useGameOverlay = true;
	public bool playMusic = true;
	public Text UITimeNumbersText;
	public Text UITimeGoalNumbersText;
	public Text UIStarNumberText;
	public IxdalioPSLevel level;
	public Transform selectScreen;
	public Transform startScreen;
	public Transform pauseScreen;
	public Transform completeScreen;
	public Transform scoreScreen;
	public Transform gameOverlay;
	public Transform pauseButton;
	public Image starTimeGoal;
	public Image starStarGoal;
	public Image starCrashGoal;
	public Image starAllGoal;
	public Sprite goldStar;
	public Sprite grayStar;
	public Text completeScreenTimeText;
	public Text completeScreenStarsText;
	public Text completeScreenCrashText;
	public Text completeScreenAllText;
	public Text completeLevelText;
	/// <summary>
	/// Set when a load starts and cleared only in LoadingLevel, so LoadLevel and LoadNextLevel
	/// ignore calls made while a load is in progress.
	/// </summary>
	private bool loadingLevel;
	private int currentLevel;

	
	
	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so other scripts reach this one
	/// object through it across scene loads.
	/// </summary>
	public static IxdalioPSGameController instance;

	

	public void OnApplicationQuit () {
		instance = null;
	}
	
	
	public void Awake () {
		if (instance != null) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	

	
	/// <summary>
	/// ModeActivate uses the player in Pause and Game modes, so the player singleton is taken here
	/// before the first Mode call.
	/// </summary>
	public void Start () {
		player = IxdalioPSPlayer.instance;
		Mode ("Start");
		fadeUI.Play ("FadeOut");
	}
	
	
	public void Mode (string m) {
		mode = m;
		ModeDisable ();
		ModeActivate ();
	}
	
	
	public void ModeDisable () {
		pauseScreen.gameObject.SetActive (false);
		selectScreen.gameObject.SetActive (false);
		pauseButton.gameObject.SetActive (false);
		completeScreen.gameObject.SetActive (false);
		scoreScreen.gameObject.SetActive (false);
		startScreen.gameObject.SetActive (false);
	}
	
	
	public void ModeActivate () {
		pauseButton.gameObject.SetActive (false);
		// Each mode starts at normal speed; only Pause lowers it afterwards.
		Time.timeScale = 1;
		if (mode == "Start") {
			startScreen.gameObject.SetActive (true);
			if (playMusic) {
				SoundController.instance.PlayMusic (menuMusic, 1,1,true);
			}
			if (useGameOverlay) {
				gameOverlay.gameObject.SetActive (true);
			}
		} else 	if (mode == "Select") {
			selectScreen.gameObject.SetActive (true);
			if (playMusic) {
				SoundController.instance.PlayMusic (menuMusic, 1, 1, true);
			}
			if (useGameOverlay) {
				gameOverlay.gameObject.SetActive (true);
			}			
		} else 	if (mode == "Pause") {
			// Kept above zero, because Invoke timers run on scaled time and would never fire at a
			// scale of 0.
			Time.timeScale = 0.001f;
			if (useGameOverlay) {
				gameOverlay.gameObject.SetActive (true);
			}
			player.sound.volume = 0;
			pauseScreen.gameObject.SetActive (true);
			if (playMusic) {
				SoundController.instance.PlayMusic (menuMusic, 1, 1, true);
			}
		} else 	if (mode == "Game") {
			pauseButton.gameObject.SetActive (true);
			player.gameObject.SetActive (true);
			scoreScreen.gameObject.SetActive (true);
			if (useGameOverlay) {
				// In Game the overlay fades out and then deactivates itself, rather than being
				// shown as in the other modes.
				gameOverlay.GetComponent <IxdalioPSGameOverlay>().Disable ();
			}
			if (playMusic) {
				SoundController.instance.PlayMusic (gameMusic, 1, 1, true);
			}
		} else 	if (mode == "Complete") {
			if (playMusic) {
				SoundController.instance.PlayMusic (menuMusic, 1, 1, true);
			}
			if (useGameOverlay) {
				gameOverlay.gameObject.SetActive (true);
			}
			completeScreen.gameObject.SetActive (true);
			completeLevelText.text = "Level "+currentLvl+" Complete";
			// Counts the three gold goal stars for the "x / 3" text; the fourth star comes from
			// the saved all-goals flag and not from this count.
			int starsAll = 0;
			// Passing true reads the last run's "currentLevel_0_" keys written by
			// IxdalioPSLevel.Goal. It also raises MaxLvl.
			bool[] goals = GetLevelStars (currentLvl, true);
			completeScreenTimeText.text = PlayerPrefs.GetString ("currentLevel_" + 0 + "_niceTime");
			if (goals[0]) {
				starTimeGoal.sprite = goldStar;
				starsAll++;
			} else {
				starTimeGoal.sprite = grayStar;			
			}
			completeScreenStarsText.text = string.Empty + PlayerPrefs.GetInt ("currentLevel_" + 0 + "_stars") + " / "+ PlayerPrefs.GetInt ("level_" + currentLvl + "_starMax");
			if (goals[1]) {
				starStarGoal.sprite = goldStar;
				starsAll++;
			} else {
				starStarGoal.sprite = grayStar;
			}
			// Crash counts are stored plus one, so a stored 3 is shown as 2 crashes.
			completeScreenCrashText.text = string.Empty + (PlayerPrefs.GetInt ("currentLevel_" + 0 + "_crash") - 1) + " / "+ PlayerPrefs.GetInt ("level_" + currentLvl + "_crashMax");
			if (goals[2]) {
				starCrashGoal.sprite = goldStar;
				starsAll++;
			} else {starCrashGoal.sprite = grayStar;				
			}
			completeScreenAllText.text = string.Empty + starsAll +" / 3";
			if (goals[3]) {
				starAllGoal.sprite = goldStar;
			} else {starAllGoal.sprite = grayStar;				
			}
		}
	}
	
	
	/// <summary>
	/// Uses the active scene's build index as the level number, then loads "Level"+index. Unlike
	/// LoadLevel, it skips the loadingLevel check, makes the player's rigidbody kinematic and
	/// resets a time scale that Pause may have left at 0.001.
	/// </summary>
	public void RestartLevel () {
		loadingLevel = true;
		currentLvl = SceneManager.GetActiveScene().buildIndex;
		fadeUI.Play ("FadeIn");
		// The one-second delay lets FadeIn cover the screen before the scene swaps; LoadingLevel
		// at 1.5 s then waits for the load to finish.
		Invoke ("LoadLevelInvoke",1);
		Invoke ("LoadingLevel",1.5f);
		player.cacheRB.isKinematic = true;
		Time.timeScale = 1;
	}
	
	
	public void LoadLevel (int lvl) {
		if (!loadingLevel) {
			loadingLevel = true;
			currentLvl = lvl;
			fadeUI.Play ("FadeIn");
			Invoke ("LoadLevelInvoke",1);
			Invoke ("LoadingLevel",1.5f);
		}
	}
	
	
	public void LoadLevelInvoke () {
		SceneManager.LoadScene ("Level"+currentLvl);
	}
	
	
	public void LoadNextLevel () {
		if (!loadingLevel) {
			loadingLevel = true;
			fadeUI.Play ("FadeIn");
			// Set before the load, so the save keys and the Complete screen use the new level's
			// number.
			currentLvl = SceneManager.GetActiveScene().buildIndex+1;
			Invoke ("LoadNextLevelInvoke",1);
			Invoke ("LoadingLevel",1.5f);
		}
	}
	
	
	public void LoadNextLevelInvoke () {
		// Loads by build index rather than by the "Level"+n name that LoadLevelInvoke uses.
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex+1);
		Debug.Log (SceneManager.GetActiveScene());
	}
	
	
	public void LoadingLevel () {
		// Polls every 0.1 s while a load runs. Only after it ends does this clear loadingLevel,
		// restart the player and enter Game mode.
		if (Application.isLoadingLevel) {
			Invoke ("LoadingLevel", 0.1f);
		} else {
			fadeUI.Play ("FadeOut");
			loadingLevel = false;
			player.Restart ();
			Mode ("Game");
		}
	}
	
	
	/// <summary>
	/// Sums the saved levelStars of levels 0 to MaxLvl-1; for example, MaxLvl 3 reads levels 0, 1
	/// and 2, and missing keys add 0.
	/// </summary>
	public void GetLevelStarCount () {
		int maxLvl = PlayerPrefs.GetInt ("MaxLvl");
		int st = 0;
		for(int i=0; i<maxLvl; i++) {
			st = st + PlayerPrefs.GetInt ("level_"+i+"_levelStars");
		}
		allStarCounter = st;
	}
	
	
	/// <summary>
	/// Returns four flags: time under the goal, star goal reached, crashes within the limit, and
	/// the saved all-goals flag. Goal values always come from level__lvl_ keys; with currentLevel
	/// true, the player's values come from currentLevel_0_ instead.
	/// </summary>
	public bool[] GetLevelStars(int _lvl, bool currentLevel) {
		if (PlayerPrefs.GetInt ("MaxLvl") < _lvl) {
			PlayerPrefs.SetInt ("MaxLvl", _lvl);
		}
		string saveLvl = "level_";
		int lvl = _lvl;
		if (currentLevel) {
			saveLvl = "currentLevel_";
			lvl = 0;
		}
		bool[] goals = new bool[4];
		int myTime = PlayerPrefs.GetInt (saveLvl + lvl + "_time");
		int goalTime = PlayerPrefs.GetInt ("level_" + _lvl + "_timeGoal");
		// The time must be strictly below the goal, so with no saved goal both values read 0 and
		// the star stays gray.
		if (myTime < goalTime) {
			goals [0] = true;
		}
		int myStars = PlayerPrefs.GetInt (saveLvl + lvl + "_stars");
		int goalStars = PlayerPrefs.GetInt ("level_" + _lvl + "_starMax");
		// Requiring goalStars > 0 keeps a level with no saved star maximum from earning this star
		// by default.
		if (goalStars > 0 && myStars >= goalStars) {
			goals [1] = true;
		}
		int myCrash = PlayerPrefs.GetInt (saveLvl + lvl + "_crash");
		int goalCrash = PlayerPrefs.GetInt ("level_" + _lvl + "_crashMax");
		// A stored 0 means no record. Otherwise the crash count is stored plus one, so a stored 2
		// with crashMax 1 gives 1 <= 1 and the star is earned.
		if (myCrash != 0 && myCrash-1 <= goalCrash) {
			goals [2] = true;
		}
		int myAll = PlayerPrefs.GetInt (saveLvl + lvl + "_all");
		if (myAll == 1) {
			goals [3] = true;
		}
		return goals;
	}

	
}
