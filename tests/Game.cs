using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the program does, from the Menu scene, and quits it at the end.
/// </summary>
public abstract class Game : IDisposable {

	protected IxdalioPSGameController game { get { return IxdalioPSGameController.instance; } }
	protected IxdalioPSPlayer player { get { return IxdalioPSPlayer.instance; } }

	protected Game () {
		Scenes.Load ();
		Host.Run (0.1f);
	}


	public void Dispose () {
		Host.Quit ();
		PlayerPrefs.DeleteAll ();
	}


	protected static void Say (string command) {
		Assert.Equal ("", Program.Command (command));
	}


	protected void StartLevel (int level) {
		Say ("mode Select");
		Say ("level " + level);
		Say ("wait 2");
	}


	/// <summary>
	/// Taps as a player would to keep the plane level, until done says so or time runs out.
	/// </summary>
	protected void Fly (Func<bool> done, float seconds = 15) {
		bool held = false;
		for (float t = 0; t < seconds && !done (); t += 0.05f) {
			float nose = (player.cacheRB.rotation % 360 + 540) % 360 - 180;
			// With the engine off, taps again and again until it starts.
			held = player.engineOn ? player.transform.position.y < 0 && nose < 60 : !held;
			Host.Jump (held);
			Host.Run (0.05f);
		}
		Host.Jump (false);
	}


	/// <summary>
	/// Starts the engine and lets the plane dive into the ground.
	/// </summary>
	protected void Crash () {
		Say ("hold 0.05");
		for (int i = 0; i < 500 && player.engineOn; i++) {
			Host.Frame ();
		}
		Assert.False (player.engineOn);
	}

}
