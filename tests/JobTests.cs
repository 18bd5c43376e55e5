using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job, through the scenes the program loads, asserting on what the player sees.
/// </summary>
public class JobTests : Game {

	[Fact]
	public void StartShowsTheStartScreenMusicFadingOverlayAndOneAd () {
		Host.Quit ();
		StringWriter output = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (output);
		try {
			Scenes.Load ();
			Host.Run (0.1f);
			string screen = Program.Show ();
			Host.Run (1);
			Assert.Contains ("mode: Start", screen);
			Assert.Contains ("music: MenuMusic", screen);
			Assert.True (game.startScreen.gameObject.activeInHierarchy);
			float alpha = game.gameOverlay.GetComponent<IxdalioPSGameOverlay> ().fadeImage.color.a;
			Assert.InRange (alpha, 0.24f, 0.26f);
			Assert.Single (output.ToString ().Split ('\n'), line => line.Contains ("test ad was shown"));
		} finally {
			Console.SetOut (console);
		}
	}


	[Fact]
	public void LevelSelectShowsSavedTimesStarsAndLocks () {
		Say ("mode Select");
		Say ("wait 0.1");
		string screen = Program.Show ();
		Assert.Contains ("Level1Button/Time: 0:00:00", screen);
		Assert.Contains ("Level2Button/Time: 0:00:00", screen);
		Assert.Contains ("Level1Button/TimeGoal: GrayStar", screen);
		Assert.Contains ("Level2Button/Lock: Lock", screen);
		Assert.DoesNotContain ("Level1Button/Lock", screen);
	}


	[Fact]
	public void PlaneSelectChangesPictureAndAnimatorWrappingAround () {
		Say ("mode Select");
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
		Assert.Contains ("plane: (0.00, 0.00) rotation 0 engine off\n", screen);
	}


	[Fact]
	public void ATapStartsTheEngineTimerAndRecordingAndHoldingClimbsUpToTheCeiling () {
		StartLevel (1);
		Say ("hold 0.5");
		Assert.True (player.engineOn);
		Assert.True (player.cacheRB.velocity.y > 0);
		Say ("wait 0.8");
		Assert.True (player.cacheRB.velocity.y < 0);
		Assert.Equal ("0:01:28", game.UITimeNumbersText.text);
		IxdalioPSRecorder.instance.StopRecord ();
		Assert.Equal (129, IxdalioPSGhostContainer.instance.transform.GetChild (0).GetComponent<IxdalioPSGhost> ().ghostPositions.Count);
		Say ("hold 0.2");
		Assert.Equal (player.gravityOn, player.cacheRB.gravityScale);
		player.cacheRB.position = new Vector2 (player.transform.position.x, player.maxFlightHeight + 1);
		player.cacheRB.velocity = Vector2.zero;
		Say ("hold 0.1");
		Assert.Equal (player.gravityOff, player.cacheRB.gravityScale);
		Assert.True (player.transform.position.y < player.maxFlightHeight + 1);
	}

}
