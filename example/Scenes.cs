/*
 * Registers a menu scene and two levels with the host, then builds the menu. Menu makes the
 * controller, screens, buttons, player, ghosts, camera, effects and sound and wires their fields
 * together. Level makes one course of boxes whose goals and obstacles differ only by its
 * arguments. Every object is created while the host is building, so all fields are filled before
 * any script's Awake runs, and the scripts wake once the builder returns.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as the Unity editor would have saved them, with blank
/// placeholders for art and sound. Menu holds everything that lasts; each level holds its course.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Registration order is the build index: Menu is 0, Level1 is 1 and Level2 is 2. LoadScene by
	/// index relies on this order.
	/// </summary>
	public static void Load () {
		Host.AddScene ("Menu", Menu);
		// Level1 allows 20 s and 2 crashes with no platform; Level2 allows 25 s and 3 crashes and
		// adds the platform.
		Host.AddScene ("Level1", () => Level (20, 2, false));
		Host.AddScene ("Level2", () => Level (25, 3, true));
		SceneManager.LoadScene ("Menu");
	}


	/// <summary>
	/// Each IxdalioPSCamera, IxdalioPSFXController and SoundController calls DontDestroyOnLoad in
	/// its Awake. Their root objects therefore outlive the level loads that destroy the other
	/// unkept roots.
	/// </summary>
	public static void Menu () {
		// The two sprites are shared by every star image and button; stars start gray.
		Sprite gold = new Sprite ("GoldStar"), gray = new Sprite ("GrayStar");
		GameObject root = Make ("Game", null);
		// The controller sits on the root "Game" object, and its screens are children of it.
		IxdalioPSGameController game = root.AddComponent<IxdalioPSGameController> ();
		game.gameMusic = new AudioClip ("GameMusic");
		game.menuMusic = new AudioClip ("MenuMusic");
		game.goldStar = gold;
		game.grayStar = gray;
		game.startScreen = Make ("StartScreen", root.transform).transform;
		game.pauseScreen = Make ("PauseScreen", root.transform).transform;
		game.scoreScreen = Make ("ScoreScreen", root.transform).transform;
		// The score screen and the complete screen both have a child named "Time", so lookups by
		// name alone would be ambiguous.
		game.UITimeNumbersText = Add<Text> ("Time", game.scoreScreen);
		game.UITimeGoalNumbersText = Add<Text> ("TimeGoal", game.scoreScreen);
		game.UIStarNumberText = Add<Text> ("Stars", game.scoreScreen);
		game.completeScreen = Make ("CompleteScreen", root.transform).transform;
		game.completeLevelText = Add<Text> ("Title", game.completeScreen);
		game.completeScreenTimeText = Add<Text> ("Time", game.completeScreen);
		game.completeScreenStarsText = Add<Text> ("Stars", game.completeScreen);
		game.completeScreenCrashText = Add<Text> ("Crashes", game.completeScreen);
		game.completeScreenAllText = Add<Text> ("All", game.completeScreen);
		game.starTimeGoal = Star ("TimeGoal", game.completeScreen, gray);
		game.starStarGoal = Star ("StarGoal", game.completeScreen, gray);
		game.starCrashGoal = Star ("CrashGoal", game.completeScreen, gray);
		game.starAllGoal = Star ("AllGoal", game.completeScreen, gray);
		GameObject overlay = Make ("GameOverlay", root.transform);
		// The overlay Image is created on the same object as IxdalioPSGameOverlay. Color.clear is
		// fully transparent, so the fade begins unseen.
		overlay.AddComponent<IxdalioPSGameOverlay> ().fadeImage = overlay.AddComponent<Image> ();
		overlay.GetComponent<Image> ().color = Color.clear;
		game.gameOverlay = overlay.transform;
		game.pauseButton = Make ("PauseButton", root.transform).transform;
		game.fadeUI = Add<Animator> ("Fade", root.transform);
		game.selectScreen = Make ("SelectScreen", root.transform).transform;
		// Level 1 needs no stars to unlock; Level 2 needs 3.
		LevelButton (1, 0, game.selectScreen, gold, gray);
		LevelButton (2, 3, game.selectScreen, gold, gray);
		// Index 0 is the red plane, and that same controller is later given to the player's
		// Animator. The picker's animators and images are kept in the same order.
		RuntimeAnimatorController[] planes = { new RuntimeAnimatorController ("RedPlane"), new RuntimeAnimatorController ("BluePlane"), new RuntimeAnimatorController ("YellowPlane") };
		IxdalioPSPlaneSelect planeSelect = Add<IxdalioPSPlaneSelect> ("PlaneSelect", game.selectScreen);
		planeSelect.planeAnimators = planes;
		planeSelect.planeImages = new[] { new Sprite ("RedPlane"), new Sprite ("BluePlane"), new Sprite ("YellowPlane") };
		// The picker's own Image starts on the first plane image, matching the player's first
		// animator.
		planeSelect.gameObject.AddComponent<Image> ().sprite = planeSelect.planeImages [0];

		// Tagged Player and made a root object, separate from the Game hierarchy.
		GameObject plane = Make ("Player", null);
		plane.tag = "Player";
		Rigidbody2D body = plane.AddComponent<Rigidbody2D> ();
		// In the host's physics, drag 2 divides velocity by 1 + 2 × 0.02 = 1.04 on each 0.02 s
		// fixed step.
		body.mass = 0.85f;
		body.drag = 2;
		// The plane's box is half as tall as it is wide.
		plane.AddComponent<BoxCollider2D> ().size = new Vector2 (1, 0.5f);
		plane.AddComponent<AudioSource> ();
		plane.AddComponent<Animator> ().runtimeAnimatorController = planes [0];
		IxdalioPSPlayer player = plane.AddComponent<IxdalioPSPlayer> ();
		player.smokeTR = Add<ParticleSystem> ("Smoke", plane.transform).transform;
		player.hitSound = new AudioClip ("Hit");
		player.crashSound = new AudioClip ("Crash");
		player.engineSound = new AudioClip ("Engine");

		// Recorder and Ghosts are separate roots; the three ghost children loop their playback
		// because autoRepeat is set.
		Make ("Recorder", null).AddComponent<IxdalioPSRecorder> ();
		GameObject ghosts = Make ("Ghosts", null);
		ghosts.AddComponent<IxdalioPSGhostContainer> ();
		for (int i = 1; i <= 3; i++) {
			Add<IxdalioPSGhost> ("Ghost" + i, ghosts.transform).autoRepeat = true;
		}
		Make ("Camera", null).AddComponent<IxdalioPSCamera> ();
		IxdalioPSFXController fx = Make ("FX", null).AddComponent<IxdalioPSFXController> ();
		// This order fixes the effect indexes, 0 Crash through 6 GhostStart, that scripts pass to
		// Play and Emit. IxdalioPSCheckpoint.Activate plays index 4, Checkpoint.
		string[] effects = { "Crash", "Dust", "Pickup", "GhostSmoke", "Checkpoint", "GhostDeath", "GhostStart" };
		fx.effects = new ParticleSystem [effects.Length];
		for (int i = 0; i < effects.Length; i++) {
			fx.effects [i] = Add<ParticleSystem> (effects [i], fx.transform);
		}
		SoundController sound = Make ("Sound", null).AddComponent<SoundController> ();
		// Music and one-shot effects use separate child sources, so an effect never replaces the
		// music clip.
		sound.musicSource = Add<AudioSource> ("Music", sound.transform);
		sound.effectSource = Add<AudioSource> ("Effects", sound.transform);
		Make ("Ads", null).AddComponent<SimpleAds> ();
	}


	/// <summary>
	/// A course along the ground from the plane's start at (0, 0) to the goal.
	/// </summary>
	public static void Level (float timeGoal, int crashMax, bool platform) {
		// Only the Level component carries the course's goals; everything else is built the same
		// for every level.
		IxdalioPSLevel level = Make ("Level", null).AddComponent<IxdalioPSLevel> ();
		level.timeGoal = timeGoal;
		level.crashMax = crashMax;
		// Centred at (100, -9.5), 400 wide and 1 tall: the ground spans x from -100 to 300, with
		// its top at y = -9.
		Box ("Ground", "Ground", 100, -9.5f, 400, 1, false);
		AudioClip pickupSound = new AudioClip ("Pickup");
		// The values are read as x, y pairs, two at a time, giving stars at (8, 0), (16, 0) and
		// (24, 0).
		float[] stars = { 8, 0, 16, 0, 24, 0 };
		for (int i = 0; i < stars.Length; i += 2) {
			Pickup ("Star", stars [i], stars [i + 1], pickupSound);
		}
		Pickup ("Speed", 32, 0, pickupSound);
		// A trigger 10 tall at x 36, covering y from -5 to 5, so a plane flying through anywhere
		// in that band passes it.
		Box ("Checkpoint", "Checkpoint", 36, 0, 1, 10, true).AddComponent<IxdalioPSCheckpoint> ();
		// Left Untagged; the IxdalioPSWind component marks it, and its 4-wide box covers x from 42
		// to 46.
		Box ("Wind", "Untagged", 44, 0, 4, 10, true).AddComponent<IxdalioPSWind> ();
		Box ("Bird", "Bird", 50, 0, 1, 1, true).AddComponent<IxdalioPSBird> ();
		// The goal uses the checkpoint component as well; only its Goal tag and 20-unit height set
		// it apart.
		Box ("Goal", "Goal", 60, 0, 1, 20, true).AddComponent<IxdalioPSCheckpoint> ();
		if (platform) {
			// A solid, not a trigger, centred at (28, -3) and 6 wide, so it spans x from 25 to 31.
			Box ("Platform", "Platform", 28, -3, 6, 1, false);
		}
	}


	/// <summary>
	/// A null parent makes a root object. When the next scene loads, every root that is not kept is
	/// destroyed along with its children.
	/// </summary>
	static GameObject Make (string name, Transform parent) {
		GameObject made = new GameObject (name);
		made.transform.parent = parent;
		return made;
	}


	/// <summary>
	/// The component is added while the scene is building, so its Awake waits until the scene is
	/// done.
	/// </summary>
	static T Add<T> (string name, Transform parent) where T : Component, new () {
		return Make (name, parent).AddComponent<T> ();
	}


	static Image Star (string name, Transform parent, Sprite sprite) {
		Image star = Add<Image> (name, parent);
		star.sprite = sprite;
		return star;
	}


	/// <summary>
	/// Buttons are named "Level1Button", "Level2Button" and so on, each with lock, picture, time
	/// text and four star children.
	/// </summary>
	static void LevelButton (int level, int unlockStars, Transform parent, Sprite gold, Sprite gray) {
		IxdalioPSLevelButton button = Add<IxdalioPSLevelButton> ("Level" + level + "Button", parent);
		button.levelToLoad = level;
		button.unlockStars = unlockStars;
		button.goldStar = gold;
		button.lockGO = Star ("Lock", button.transform, new Sprite ("Lock")).gameObject;
		button.levelGO = Star ("Level", button.transform, new Sprite ("Level" + level)).gameObject;
		// Saved as a locked level looks until CheckIfUnlocked has counted the stars.
		button.lockGO.SetActive (unlockStars > 0);
		// Level 1 (0 stars) starts with its picture shown; Level 2 (3 stars) starts with its lock
		// shown.
		button.levelGO.SetActive (unlockStars == 0);
		button.timeScore = Add<Text> ("Time", button.transform);
		button.starTimeGoal = Star ("TimeGoal", button.transform, gray);
		button.starStarGoal = Star ("StarGoal", button.transform, gray);
		button.starCrashGoal = Star ("CrashGoal", button.transform, gray);
		button.starAllGoal = Star ("AllGoal", button.transform, gray);
	}


	/// <summary>
	/// The position is the box centre, and width and height are full sizes, so the box reaches half
	/// of each to either side. Triggers send trigger messages, while solids push bodies out.
	/// </summary>
	static GameObject Box (string name, string tag, float x, float y, float width, float height, bool trigger) {
		GameObject box = Make (name, null);
		box.tag = tag;
		box.transform.position = new Vector3 (x, y, 0);
		BoxCollider2D collider = box.AddComponent<BoxCollider2D> ();
		collider.size = new Vector2 (width, height);
		collider.isTrigger = trigger;
		return box;
	}


	static void Pickup (string type, float x, float y, AudioClip sound) {
		// Each pickup is tagged "Pickup", and its type repeats the object's name, "Star" or
		// "Speed"; all of them share one sound clip.
		IxdalioPSPickup pickup = Box (type, "Pickup", x, y, 1, 1, true).AddComponent<IxdalioPSPickup> ();
		pickup.type = type;
		pickup.goldPickupSound = sound;
	}

}
