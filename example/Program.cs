/*
 * Reads commands from standard input until input ends or a line reads quit, and passes each one to
 * Command. Command runs engine frames, holds the jump button, or calls the game controller, a
 * level button or the plane picker. Show turns what is active on screen into text. Scenes.Load
 * runs first, so the Menu scene is built before any command reads IxdalioPSGameController.instance
 * or the other instances.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the first scene, then turns each typed command into frames of the engine,
/// the jump button, or the click of one of the game's UI buttons.
/// </summary>
public static class Program {

	/// <summary>
	/// Printed for any unknown verb or bad argument, so it doubles as the help text.
	/// </summary>
	const string Usage = "commands: wait S | hold S | mode Start|Select|Pause|Game | level N | plane next|prev | restart | next | show | quit";


	public static void Main () {
		// Makes Show print numbers with a dot, such as "0.00", whatever the machine's locale is.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// Registers the three scenes and builds Menu, which holds the controller, player, camera
		// and sound that later commands reach.
		Scenes.Load ();
		string line;
		// The line is trimmed only for the quit test, so " quit " ends the loop but "quit now"
		// reaches Command and gets Usage.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			string answer = Command (line);
			if (answer != "") {
				Console.WriteLine (answer);
			}
		}
		// Host.Quit sends OnApplicationQuit to every script and then clears the objects, timers,
		// scenes and clock.
		Host.Quit ();
	}


	/// <summary>
	/// Carries out one command; returns what it has to say, or "".
	/// </summary>
	public static string Command (string line) {
		// Words past the second are ignored, so "wait 1.5 extra" runs as "wait 1.5".
		string[] words = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words [0] : "";
		string arg = words.Length > 1 ? words [1] : "";
		IxdalioPSGameController game = IxdalioPSGameController.instance;
		float number;
		// An empty or non-numeric argument leaves isNumber false, so "wait" alone falls through to
		// Usage.
		bool isNumber = float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		if (verb == "wait" && isNumber) {
			// Host.Run turns seconds into rounded frames: at 0.01 s a frame, "wait 1" runs 100
			// frames.
			Host.Run (number);
		} else if (verb == "hold" && isNumber) {
			// The press is seen as GetButtonDown only in the first frame, because each frame
			// clears down and up at its end. The release at the end is seen in the frame after,
			// which the next wait or hold runs.
			Host.Jump (true);
			Host.Run (number);
			Host.Jump (false);
		} else if (verb == "mode" && new[] { "Start", "Select", "Pause", "Game" }.Contains (arg)) {
			// The names are case-sensitive, so "mode game" gets Usage.
			game.Mode (arg);
		} else if (verb == "level" && isNumber) {
			// The float is compared with each button's level number, so "level 2" matches level 2
			// and "level 1.5" matches none. Only buttons on active objects are found, so the
			// select screen must be showing.
			IxdalioPSLevelButton button = Shown<IxdalioPSLevelButton> ().FirstOrDefault (b => b.levelToLoad == number);
			if (button == null) {
				return "no level " + arg + " button on the screen";
			}
			button.Click ();
		} else if (verb == "plane" && (arg == "next" || arg == "prev")) {
			// As with levels, only a picker on an active object counts.
			IxdalioPSPlaneSelect picker = Shown<IxdalioPSPlaneSelect> ().FirstOrDefault ();
			if (picker == null) {
				return "no plane picker on the screen";
			}
			if (arg == "next") {
				picker.NextPlane ();
			} else {
				picker.PrevPlane ();
			}
		} else if (verb == "restart") {
			// Restart and next go straight to the controller whatever the mode is.
			game.RestartLevel ();
		} else if (verb == "next") {
			game.LoadNextLevel ();
		} else if (verb == "show") {
			return Show ();
		} else {
			return Usage;
		}
		// An empty answer tells Main to print nothing.
		return "";
	}


	/// <summary>
	/// What the screen shows: the mode, the texts and pictures on it, the music, the plane, the
	/// camera and the ghosts.
	/// </summary>
	public static string Show () {
		// The first line is always the mode; the lines after it list only components on active
		// objects.
		StringBuilder screen = new StringBuilder ("mode: " + IxdalioPSGameController.instance.mode + "\n");
		foreach (Text text in Shown<Text> ()) {
			screen.Append (Path (text.transform) + ": " + text.text + "\n");
		}
		// Images that are disabled or have no sprite are left out, so the clear fade overlay stays
		// unlisted until it has a sprite.
		foreach (Image image in Shown<Image> ().Where (i => i.enabled && i.sprite != null)) {
			screen.Append (Path (image.transform) + ": " + image.sprite.name + "\n");
		}
		AudioSource music = SoundController.instance.musicSource;
		screen.Append ("music: " + (music.isPlaying ? music.clip.name : "none") + "\n");
		IxdalioPSPlayer player = IxdalioPSPlayer.instance;
		// The cast to Vector2 drops z, and rotation is rounded to whole degrees. The player is
		// listed even when its object is inactive, marked "(hidden)".
		screen.Append ("plane: " + (Vector2)player.transform.position + " rotation " + player.transform.rotation.eulerAngles.z.ToString ("0")
			+ " engine " + (player.engineOn ? "on" : "off") + (player.gameObject.activeInHierarchy ? "" : " (hidden)") + "\n");
		screen.Append ("camera x: " + IxdalioPSCamera.instance.transform.position.x.ToString ("0.00"));
		// Each ghost starts a new line, so the text has no trailing newline.
		foreach (IxdalioPSGhost ghost in Shown<IxdalioPSGhost> ()) {
			screen.Append ("\n" + ghost.name + ": " + (Vector2)ghost.transform.position);
		}
		return screen.ToString ();
	}


	/// <summary>
	/// FindObjectsOfType builds an array of exactly T, so the cast holds and the result may be
	/// empty but is never null.
	/// </summary>
	static T[] Shown<T> () where T : Component {
		return (T[])UnityEngine.Object.FindObjectsOfType (typeof (T));
	}


	static string Path (Transform t) {
		// Only one parent level is shown. That is enough to tell ScoreScreen/Time from
		// CompleteScreen/Time.
		return (t.parent != null ? t.parent.gameObject.name + "/" : "") + t.gameObject.name;
	}

}
