/*
 * End-to-end play tests that start from the Menu scene through the Game base class, drive the game
 * with text commands and simulated frames, and assert on the Program.Show screen dump, the player
 * and controller singletons, and saved PlayerPrefs. Most tests open a level with StartLevel, then
 * fly with scripted taps or place the rigidbody directly to reach a part of the level. Some tests
 * move the player or stop the recorder by hand, or add objects such as a second checkpoint, where
 * flying there would take too long.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each thing the game does, played through the scenes the program loads, asserting
/// on what the player sees.
/// </summary>
public class PlayTests : Game {

	/// <summary>
	/// The base constructor has already started the game, so this test quits it and starts it again
	/// with Console redirected; only then can the ad message be counted.
	/// </summary>
	[Fact]
	public void StartShowsTheStartScreenMusicFadingOverlayAndOneAd () {
		Host.Quit ();
		StringWriter output = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (output);
		try {
			Scenes.Load ();
			Host.Run (0.1f);
			// The screen is captured 0.1 s after start, but the fade alpha is read after another
			// second, when it should have settled near 0.25.
			string screen = Program.Show ();
			Host.Run (1);
			Assert.Contains ("mode: Start", screen);
			Assert.Contains ("music: MenuMusic", screen);
			Assert.True (game.startScreen.gameObject.activeInHierarchy);
			float alpha = game.gameOverlay.GetComponent<IxdalioPSGameOverlay> ().fadeImage.color.a;
			Assert.InRange (alpha, 0.24f, 0.26f);
			// Exactly one output line may mention the test ad, so a second ad shown at start fails
			// the test.
			Assert.Single (output.ToString ().Split ('\n'), line => line.Contains ("test ad was shown"));
		} finally {
			Console.SetOut (console);
		}
	}


	[Fact]
	public void LevelSelectShowsSavedTimesStarsAndLocks () {
		// Saved before the Select screen is built, so the button reads this stored text; level 2
		// has nothing saved and shows zeros.
		PlayerPrefs.SetString ("level_1_niceTime", "0:12:34");
		Say ("mode Select");
		Say ("wait 0.1");
		string screen = Program.Show ();
		Assert.Contains ("Level1Button/Time: 0:12:34", screen);
		Assert.Contains ("Level2Button/Time: 0:00:00", screen);
		Assert.Contains ("Level1Button/TimeGoal: GrayStar", screen);
		Assert.Contains ("Level2Button/Lock: Lock", screen);
		Assert.DoesNotContain ("Level1Button/Lock", screen);
	}


	[Fact]
	public void PlaneSelectChangesPictureAndAnimatorWrappingAround () {
		Say ("mode Select");
		// One step back, then two forward, leaves the selection one step past where it started;
		// the player's Animator controller must change along with the picture.
		Say ("plane prev");
		Assert.Contains ("SelectScreen/PlaneSelect: YellowPlane", Program.Show ());
		Assert.Equal ("YellowPlane", player.GetComponent<Animator> ().runtimeAnimatorController.name);
		Say ("plane next");
		Say ("plane next");
		Assert.Contains ("SelectScreen/PlaneSelect: BluePlane", Program.Show ());
		Assert.Equal ("BluePlane", player.GetComponent<Animator> ().runtimeAnimatorController.name);
	}


	[Fact]
	public void AnUnlockedLevelLoadsIntoTheGameAndALockedOneDoesNot () {
		Say ("mode Select");
		Say ("wait 0.1");
		Say ("level 2");
		Say ("wait 2");
		// Level 2 is locked, so the scene stays at build index 0 and the mode stays Select.
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal ("Select", game.mode);
		Say ("level 1");
		Say ("wait 2");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
		string screen = Program.Show ();
		Assert.Contains ("mode: Game", screen);
		Assert.Contains ("ScoreScreen/Time: 0:00:00", screen);
		Assert.Contains ("ScoreScreen/TimeGoal: / 0:20:00", screen);
		Assert.Contains ("ScoreScreen/Stars: 0 / 3", screen);
		// The trailing newline makes sure the rotation is exactly 0 and the line ends there.
		Assert.Contains ("plane: (0.00, 0.00) rotation 0 engine off\n", screen);
	}


	[Fact]
	public void ATapStartsTheEngineTimerAndRecordingAndHoldingClimbsUpToTheCeiling () {
		StartLevel (1);
		Say ("hold 0.5");
		Assert.True (player.engineOn);
		// The plane climbs while the button is held and falls once it is let go.
		Assert.True (player.cacheRB.velocity.y > 0);
		Say ("wait 0.8");
		Assert.True (player.cacheRB.velocity.y < 0);
		// 0.5 s held plus 0.8 s waiting shows 1.29 on the timer.
		Assert.Equal ("0:01:29", game.UITimeNumbersText.text);
		// Stopping the recording hands the run to the first ghost, whose position list is then
		// counted.
		IxdalioPSRecorder.instance.StopRecord ();
		Assert.Equal (129, IxdalioPSGhostContainer.instance.transform.GetChild (0).GetComponent<IxdalioPSGhost> ().ghostPositions.Count);
		Say ("hold 0.2");
		Assert.Equal (player.gravityOn, player.cacheRB.gravityScale);
		// The plane is lifted one unit above maxFlightHeight and stopped, so the next hold shows
		// the gravity scale there and that the plane ends up lower.
		player.cacheRB.position = new Vector2 (player.transform.position.x, player.maxFlightHeight + 1);
		player.cacheRB.velocity = Vector2.zero;
		Say ("hold 0.1");
		Assert.Equal (player.gravityOff, player.cacheRB.gravityScale);
		Assert.True (player.transform.position.y < player.maxFlightHeight + 1);
		// At 60 frames a second, as on a phone, the timer still keeps real time.
		Assert.Equal ("0:01:59", game.UITimeNumbersText.text);
		Host.frameTime = 1f / 60;
		Say ("wait 0.6");
		// The timer was at 1.59 s, and 0.6 s more at the smaller frame step gives 2.19 s.
		Assert.Equal ("0:02:19", game.UITimeNumbersText.text);
	}


	[Fact]
	public void AStarCountsAndDisappearsAndASpeedPickupBoosts () {
		StartLevel (1);
		// The first pickup found is taken to be a star; flying stops once it is hidden.
		GameObject star = GameObject.FindObjectsOfType (typeof (IxdalioPSPickup)).Cast<IxdalioPSPickup> ().First ().gameObject;
		Fly (() => !star.activeInHierarchy);
		Assert.Equal ("1 / 3", game.UIStarNumberText.text);
		Fly (() => player.transform.position.x > 30);
		float speed = player.cacheRB.velocity.x;
		Fly (() => player.transform.position.x > 33);
		// The speed pickup lies between x 30 and 33, so the forward speed must rise by more than
		// 10 across that stretch.
		Assert.True (player.cacheRB.velocity.x > speed + 10);
	}


	[Fact]
	public void ACrashTakesBackStarsStopsTheTimerAndPutsThePlaneBackOnceItRests () {
		StartLevel (1);
		Fly (() => game.UIStarNumberText.text == "1 / 3");
		Crash ();
		// The time is read right after the crash; it must not change during the next second.
		string time = game.UITimeNumbersText.text;
		Assert.Equal ("0 / 3", game.UIStarNumberText.text);
		Say ("wait 1");
		Assert.Equal (time, game.UITimeNumbersText.text);
		// The plane is not yet back at the start; after 8 more seconds the sixth line of the
		// screen shows it reset at the origin.
		Assert.NotEqual (Vector2.zero, (Vector2)player.transform.position);
		Say ("wait 8");
		Assert.Equal ("plane: (0.00, 0.00) rotation 0 engine off", Program.Show ().Split ('\n') [5]);
	}


	[Fact]
	public void PassingACheckpointActivatesItKeepsTheStarsAndTurnsOffTheOneBefore () {
		StartLevel (1);
		Fly (() => player.transform.position.x > 37);
		// Effect 4 is the checkpoint effect, and it must be playing at the checkpoint at x 36.
		ParticleSystem checkpointEffect = IxdalioPSFXController.instance.effects [4];
		Assert.True (checkpointEffect.isPlaying);
		Assert.Equal (36, checkpointEffect.transform.position.x);
		// A second checkpoint is built 3 units ahead with the tag, a trigger collider and the
		// component the game's own checkpoints use.
		GameObject next = new GameObject ("Checkpoint2");
		next.tag = "Checkpoint";
		next.transform.position = player.transform.position + new Vector3 (3, 0, 0);
		next.AddComponent<BoxCollider2D> ().isTrigger = true;
		next.AddComponent<IxdalioPSCheckpoint> ();
		GameObject first = GameObject.FindObjectsOfType (typeof (IxdalioPSCheckpoint)).Cast<IxdalioPSCheckpoint> ().First ().gameObject;
		Fly (() => player.transform.position.x > next.transform.position.x + 1);
		// Passing the new checkpoint turns off the earlier one.
		Assert.False (first.activeInHierarchy);
		Crash ();
		// A crash after a checkpoint keeps the stars collected up to it, and the plane is put back
		// at the new checkpoint.
		Assert.Equal ("3 / 3", game.UIStarNumberText.text);
		Say ("wait 10");
		Assert.Equal (next.transform.position, player.transform.position);
	}


	[Fact]
	public void TheFlightUpToACrashReplaysAsAGhostTheCameraFollowsAndAgainOnTheNextRun () {
		StartLevel (1);
		Say ("hold 0.3");
		Say ("wait 0.5");
		Crash ();
		Say ("wait 10");
		// After the crash and reset, the camera follows the replaying ghost, which must move
		// within 0.3 s.
		Transform ghost = IxdalioPSCamera.instance.follow;
		Assert.Equal ("Ghost1", ghost.gameObject.name);
		Vector3 replayed = ghost.position;
		Say ("wait 0.3");
		Assert.NotEqual (replayed, ghost.position);
		// A tap during the replay does not start the engine but does give the camera back to the
		// player.
		Say ("hold 0.05");
		Assert.False (player.engineOn);
		Assert.Equal (player.transform, IxdalioPSCamera.instance.follow);
		Say ("wait 3");
		Say ("hold 0.05");
		Assert.True (player.engineOn);
		// After the next tap the ghost plays again from near the start, with x between 0 and 2.
		Assert.True (ghost.gameObject.activeInHierarchy);
		Assert.InRange (ghost.position.x, 0, 2);
	}


	[Fact]
	public void AtTheGoalTheTimerStopsThePlaneStopsResultsAreSavedAndCompleteShows () {
		StartLevel (1);
		// Allows up to 20 s of flying to reach the goal, against the base 15.
		Fly (() => game.mode == "Complete", 20);
		Assert.False (player.engineOn);
		Assert.True (player.cacheRB.isKinematic);
		string screen = Program.Show ();
		Assert.Contains ("CompleteScreen/Title: Level 1 Complete", screen);
		Assert.Contains ("CompleteScreen/Time: " + game.UITimeNumbersText.text, screen);
		Assert.Contains ("CompleteScreen/Stars: 3 / 3", screen);
		Assert.Contains ("CompleteScreen/Crashes: 0 / 2", screen);
		Assert.Contains ("CompleteScreen/All: 3 / 3", screen);
		Assert.Contains ("CompleteScreen/AllGoal: GoldStar", screen);
		Assert.Equal (game.UITimeNumbersText.text, PlayerPrefs.GetString ("level_1_niceTime"));
	}


	[Fact]
	public void PauseSlowsTimeAlmostToAStopAndGameResumes () {
		StartLevel (1);
		Say ("hold 0.2");
		Say ("mode Pause");
		Vector3 paused = player.transform.position;
		Say ("wait 1");
		string screen = Program.Show ();
		Assert.Contains ("mode: Pause", screen);
		Assert.Contains ("music: MenuMusic", screen);
		Assert.True (game.pauseScreen.gameObject.activeInHierarchy);
		// A whole second paused moves the plane at most 0.01 units forward.
		Assert.InRange (player.transform.position.x - paused.x, 0, 0.01f);
		Say ("mode Game");
		Say ("wait 0.2");
		Assert.Contains ("music: GameMusic", Program.Show ());
		// After resuming, 0.2 s of play carries it more than 0.5 units.
		Assert.True (player.transform.position.x - paused.x > 0.5f);
	}


	[Fact]
	public void RestartReloadsTheLevelAndNextLoadsTheNextOne () {
		StartLevel (1);
		Fly (() => game.UIStarNumberText.text == "1 / 3");
		Say ("restart");
		Say ("wait 2");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
		// Restart resets the stars and the plane; next then loads build index 2, whose time goal
		// is 25 s.
		Assert.Contains ("ScoreScreen/Stars: 0 / 3\nmusic: GameMusic\nplane: (0.00, 0.00) rotation 0 engine off\n", Program.Show ());
		Say ("next");
		Say ("wait 2");
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal ("/ 0:25:00", game.UITimeGoalNumbersText.text);
		Assert.Equal ("Game", game.mode);
	}


	[Fact]
	public void WindPushesThePlane () {
		StartLevel (1);
		// Placing the plane at x 44 puts it in the wind, which must lift it above 0.1 within half
		// a second.
		player.cacheRB.position = new Vector2 (44, 0);
		Say ("wait 0.5");
		Assert.True (player.transform.position.y > 0.1f);
	}


	[Fact]
	public void AHitBirdFliesOff () {
		StartLevel (1);
		Transform bird = GameObject.FindObjectsOfType (typeof (IxdalioPSBird)).Cast<IxdalioPSBird> ().First ().transform;
		// The plane is set half a unit to the left of the first bird, at the same height, so the
		// two collide.
		player.cacheRB.position = new Vector2 (bird.position.x - 0.5f, bird.position.y);
		Say ("wait 1");
		// The hit bird must end up right of x 51 and above y 2.
		Assert.True (bird.position.x > 51 && bird.position.y > 2);
	}


	[Fact]
	public void ThePlaneSlidesOnAPlatformWithoutCrashing () {
		StartLevel (1);
		Say ("next");
		Say ("wait 2");
		Say ("hold 0.05");
		// Level 2 is loaded and the engine started before the plane is dropped onto the platform
		// at x 26.
		player.cacheRB.position = new Vector2 (26, -2.2f);
		Say ("wait 0.3");
		// Sliding spins the plane nose up; in the air it would nose down.
		Assert.True (player.engineOn);
		Assert.InRange (player.cacheRB.rotation, 45, 180);
	}


	[Fact]
	public void TheOverlayFadesOutAndHidesWhenTheGameStarts () {
		StartLevel (1);
		Assert.False (game.gameOverlay.gameObject.activeInHierarchy);
		// The overlay's alpha is compared to 0 to two decimal places.
		Assert.Equal (0, game.gameOverlay.GetComponent<IxdalioPSGameOverlay> ().fadeImage.color.a, 2);
	}

}
