/*
 * Checks the rules behind play: star goals worked out from saved PlayerPrefs, best results kept at
 * the goal, the timer's text format, how recorded runs go to ghosts, and level locks. Most tests
 * write PlayerPrefs directly or call level and recorder methods, rather than flying.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that play rests on: star goals, saved bests, the timer's format, ghosts, locks.
/// </summary>
public class RuleTests : Game {

	[Fact]
	public void LevelStarsFollowTheGoalRules () {
		PlayerPrefs.SetInt ("level_1_timeGoal", 20);
		PlayerPrefs.SetInt ("level_1_time", 19);
		PlayerPrefs.SetInt ("level_1_stars", 3);
		PlayerPrefs.SetInt ("level_1_crashMax", 2);
		PlayerPrefs.SetInt ("level_1_crash", 3);
		// No starMax saved yet: the star goal is not granted.
		Assert.Equal (new[] { true, false, true, false }, game.GetLevelStars (1, false));
		PlayerPrefs.SetInt ("level_1_time", 20);
		PlayerPrefs.SetInt ("level_1_starMax", 3);
		PlayerPrefs.SetInt ("level_1_crash", 4);
		PlayerPrefs.SetInt ("level_1_all", 1);
		Assert.Equal (new[] { false, true, false, true }, game.GetLevelStars (1, false));
		PlayerPrefs.SetInt ("level_1_crash", 0);
		Assert.False (game.GetLevelStars (1, false) [2]);
		// The run just flown is read from currentLevel_0_, against level 1's goals.
		PlayerPrefs.SetInt ("currentLevel_0_time", 5);
		PlayerPrefs.SetInt ("currentLevel_0_crash", 1);
		Assert.Equal (new[] { true, false, true, false }, game.GetLevelStars (1, true));
		// Reading the stars also leaves MaxLvl at 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("MaxLvl"));
	}


	[Fact]
	public void GoalKeepsTheBestResultsAndTheAllGoalsFlag () {
		StartLevel (1);
		IxdalioPSLevel level = game.level;
		level.starCounter = 3;
		level.StartTimer ();
		Host.Run (1.5f);
		// A goal with 3 stars and no crashes sets the all-goals flag.
		level.Goal ();
		Assert.Equal (1, PlayerPrefs.GetInt ("level_1_all"));
		level.starCounter = 1;
		level.StartTimer ();
		Host.Run (2.9f);
		level.Crash ();
		level.Crash ();
		level.Crash ();
		level.Goal ();
		Assert.Equal (1, PlayerPrefs.GetInt ("level_1_time"));
		Assert.Equal (3, PlayerPrefs.GetInt ("level_1_stars"));
		Assert.Equal (1, PlayerPrefs.GetInt ("level_1_crash"));
		// The second, weaker run keeps the saved best stars and the all-goals flag, while
		// currentLevel_0_ holds this run's own results.
		Assert.Equal (1, PlayerPrefs.GetInt ("level_1_all"));
		Assert.Equal (0, PlayerPrefs.GetInt ("currentLevel_0_all"));
		Assert.Equal (4, PlayerPrefs.GetInt ("currentLevel_0_time"));
		Assert.Equal (1, PlayerPrefs.GetInt ("currentLevel_0_stars"));
		Assert.Equal (4, PlayerPrefs.GetInt ("currentLevel_0_crash"));
	}


	[Fact]
	public void NiceTimeIsMinutesSecondsAndCentiseconds () {
		IxdalioPSLevel level = new GameObject ("Level").AddComponent<IxdalioPSLevel> ();
		Assert.Equal ("1:15:25", level.NiceTime (75.25f));
		// 2.999 s shows 99 hundredths, so the fraction is cut off, not rounded.
		Assert.Equal ("0:02:99", level.NiceTime (2.999f));
		Assert.Equal ("0:00:00", level.NiceTime (0));
	}


	[Fact]
	public void TheRecorderHandsEachRunToTheNextGhostAndAGhostWithoutRepeatHoldsItsLast () {
		StartLevel (1);
		IxdalioPSRecorder recorder = IxdalioPSRecorder.instance;
		for (int run = 1; run <= 4; run++) {
			// Runs of 0.1 to 0.4 s, plus one frame each, give 11, 21, 31 and 41 positions; the
			// fourth run lands on the first of three ghosts.
			recorder.StartRecord ();
			Host.Run (0.1f * run);
			player.cacheRB.position = new Vector2 (run, run);
			Host.Frame ();
			recorder.StopRecord ();
		}
		Transform container = IxdalioPSGhostContainer.instance.transform;
		IxdalioPSGhost[] ghosts = Enumerable.Range (0, 3).Select (i => container.GetChild (i).GetComponent<IxdalioPSGhost> ()).ToArray ();
		Assert.Equal (new[] { 41, 21, 31 }, ghosts.Select (g => g.ghostPositions.Count));
		Host.Run (1);
		// The first ghost rests on the last position of run 4 and stays there a second later.
		Assert.Equal (new Vector3 (4, 4, 0), ghosts [0].transform.position);
		Host.Run (1);
		Assert.Equal (new Vector3 (4, 4, 0), ghosts [0].transform.position);
	}


	[Fact]
	public void ALevelUnlocksAtExactlyItsUnlockStars () {
		// These values earn level 1 enough stars to unlock level 2; 4 crashes then locks it again.
		string[] keys = { "timeGoal", "time", "stars", "starMax", "crash", "crashMax" };
		int[] values = { 20, 10, 3, 3, 3, 2 };
		for (int i = 0; i < keys.Length; i++) {
			PlayerPrefs.SetInt ("level_1_" + keys [i], values [i]);
		}
		Say ("mode Select");
		Say ("wait 0.1");
		string screen = Program.Show ();
		Assert.Contains ("Level1Button/CrashGoal: GoldStar", screen);
		Assert.DoesNotContain ("Level2Button/Lock", screen);
		PlayerPrefs.SetInt ("level_1_crash", 4);
		// Going to Start and back to Select makes the buttons read the changed PlayerPrefs.
		Say ("mode Start");
		Say ("mode Select");
		Say ("wait 0.1");
		Assert.Contains ("Level2Button/Lock: Lock", Program.Show ());
	}


	[Fact]
	public void AnUnknownCommandIsAnsweredWithTheCommands () {
		// Both an unknown word and a bad argument are answered with the list of commands.
		Assert.StartsWith ("commands: wait S", Program.Command ("fly away"));
		Assert.StartsWith ("commands: wait S", Program.Command ("wait soon"));
	}

}
