/*
 * Tracks one level's timer, stars and crashes, and at the goal saves the results to PlayerPrefs
 * for the controller's Complete screen. Start registers with the controller, counts the Star
 * pickups and resets the UI; it disables the component when no controller exists. The timer runs
 * on repeated Invokes between StartTimer and StopTimer. Crash stops the timer and adds to a
 * counter that starts at 1. Goal keeps the per-level bests, writes this run under currentLevel_0_
 * keys and opens Complete mode three seconds later.
 */
using UnityEngine;

using UnityEngine.UI;

public class IxdalioPSLevel : MonoBehaviour {

	private float levelTimer,timerUpdate = 0.01f, timerLast;
	private IxdalioPSGameController game;
	public string niceTimeGoal;
	public float timeGoal = 20;
	public int starCounter;
	private int starMax, crashCounter;
	public int crashMax;
	private string niceTime;

	public void GetReferencesToSingletons () {
		game = IxdalioPSGameController.instance;
	}
	
	
	public void Start () {
		GetReferencesToSingletons ();
		if (game == null) {
			enabled = false;
			return;
		}

		niceTimeGoal = NiceTime (timeGoal);
		game.UITimeGoalNumbersText.text = "/ " +niceTimeGoal;
		CountStarsInLevel ();
		game.UITimeNumbersText.text =  "0:00:00";
		IxdalioPSPlayer.instance.Restart ();
		UpdateStars ();
		game.level = this;
		// Goal and the Complete screen treat the stored value minus one as the number of crashes.
		crashCounter = 1;
	}
	
	
	public void CountStarsInLevel () {
		IxdalioPSPickup[] pickups = (IxdalioPSPickup[])FindObjectsOfType (typeof(IxdalioPSPickup));
		for (int i=0; i<pickups.Length; i++) {
			if (pickups[i].type == "Star") {
				starMax++;
			}
		}
	}

	
	public void UpdateStars () {
		game.UIStarNumberText.text = starCounter + " / " + starMax;
	}
	
	
	public void TimeLevel () {
		// Invoke fires at most once a frame, so add the time since the last tick, not timerUpdate.
		levelTimer = levelTimer + Time.time - timerLast;
		timerLast = Time.time;
		niceTime = NiceTime (levelTimer);

		game.UITimeNumbersText.text = niceTime;
		Invoke ("TimeLevel", timerUpdate);
	}


	/// <summary>
	/// Formats seconds as m:ss:cc; for example, 75.256 gives 1 minute, 15 seconds and floor(7525.6
	/// % 100) = 25, so "1:15:25".
	/// </summary>
	public string NiceTime (float f) {
		int Minutes = Mathf.FloorToInt (f / 60F);
		int Seconds = Mathf.FloorToInt (f - Minutes * 60);
		// Floored, as the seconds are; rounding showed 2.999 s as "0:02:100".
		float centisecondsF = Mathf.FloorToInt ((f * 100) % 100);
		return string.Format("{0:0}:{1:00}:{2:00}", Minutes, Seconds, centisecondsF);
	}
	
	
	

	
	
	public void StopTimer () {
		CancelInvoke ("TimeLevel");
	}
	
	
	public void StartTimer () {
		timerLast = Time.time;
		Invoke ("TimeLevel", timerUpdate);
	}
	
	
	public void Crash () {
		StopTimer ();
		crashCounter++;
	}
	
	
	public void Goal () {
		StopTimer ();
		float lvlTime = PlayerPrefs.GetInt ("level_" + game.currentLvl + "_time");
		// A stored 0 means no record yet. Times are saved as whole seconds, so a 12.7 s run is
		// stored as 12.
		if (lvlTime > levelTimer || lvlTime == 0) {
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_time", (int)levelTimer);
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_timeGoal", (int)timeGoal);
			PlayerPrefs.SetString ("level_" + game.currentLvl + "_niceTime", niceTime);
		}
		float lvlStar = PlayerPrefs.GetInt ("level_" + game.currentLvl + "_stars");
		// The star best and its maximum are saved only when this run collected more stars than the
		// stored best.
		if (lvlStar < starCounter) {
			PlayerPrefs.SetInt ("level_" + game.currentLvl +"_stars", starCounter);
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_starMax", starMax);
		}
		int lvlCrash = PlayerPrefs.GetInt ("level_" + game.currentLvl + "_crash");
		if (lvlCrash > crashCounter || lvlCrash == 0) {
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_crash", crashCounter);
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_crashMax", crashMax);
		}
		int allGoals = 0;
		// The all-goals check uses this run's values; for example, crashMax 1 with crashCounter 2
		// (one crash) passes.
		if (timeGoal >= levelTimer) {
			allGoals++;
		}
		if (starMax == starCounter) {
			allGoals++;
		}
		if (crashMax >= crashCounter-1) {
			allGoals++;
		}						
		
		// Written on every goal, unlike the bests above, so the Complete screen shows this run
		// even when it is not a record.
		PlayerPrefs.SetInt ("currentLevel_" + 0 + "_time", (int)levelTimer);
		PlayerPrefs.SetString("currentLevel_" + 0 + "_niceTime", niceTime);
		PlayerPrefs.SetInt ("currentLevel_" + 0 + "_stars", starCounter);
		PlayerPrefs.SetInt ("currentLevel_" + 0 + "_crash", crashCounter);
		
		if (allGoals == 3) {
			// Only ever set to 1 here, so once all three goals are met together the level keeps
			// that flag.
			PlayerPrefs.SetInt ("level_" + game.currentLvl + "_all", 1);
			PlayerPrefs.SetInt ("currentLevel_" + 0 + "_all", 1);
		} else {
			PlayerPrefs.SetInt ("currentLevel_" + 0 + "_all", 0);
		}
		
		Invoke ("GoalAfter", 3);
		
	}
	
	
	public void GoalAfter () {
		game.Mode ("Complete");
	}
	
}
