/*
 * A level-select button that shows one level's saved best time and earned stars, stores that
 * level's star count, and opens the level only once the player's total stars reach its threshold.
 * OnEnable schedules UpdateScore and then CheckIfUnlocked on short delays. Click depends on the
 * lock object's active state, which CheckIfUnlocked sets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class IxdalioPSLevelButton : MonoBehaviour {

	public int unlockStars = 0;
	public GameObject lockGO;
	public GameObject levelGO;

	[Tooltip("Reference to the time score")]
	public Text timeScore; 

	[Tooltip("Level this button loads")]
	public int levelToLoad;

	[Tooltip("Reference to time goal star")]
	public Image starTimeGoal; 

	[Tooltip("Reference to star goal star")]
	public Image starStarGoal; 

	[Tooltip("Reference to crash goal star")]
	public Image starCrashGoal; 

	[Tooltip("Reference to all goal star")]
	public Image starAllGoal; 

	[Tooltip("Reference to gold star prefab")]
	public Sprite goldStar;

	public void UpdateScore()
	{		
		timeScore.text = PlayerPrefs.GetString("level_" + levelToLoad + "_niceTime", "0:00:00");

		// Indexes 0 to 3 of the result are read as the time, star, crash and all-goals flags, so
		// the array must hold at least four entries.
		bool[] starResults = IxdalioPSGameController.instance.GetLevelStars(levelToLoad, false);

		// Example: if only the time and crash goals are met, starCount ends at 2 and is saved
		// under level_N_levelStars.
		int starCount = 0;
		if(starResults[0])
		{
			starTimeGoal.sprite = goldStar;
			starCount++;
		}
		if(starResults[1])
		{
			starStarGoal.sprite = goldStar;
			starCount++;
		}
		if(starResults[2])
		{
			starCrashGoal.sprite = goldStar;
			starCount++;
		}
		if(starResults[3])
		{
			// Start hides this star, so it appears only when the all-goals flag is set; unmet
			// stars keep whatever sprite they already have.
			starAllGoal.enabled = true;
			starAllGoal.sprite = goldStar;
			starCount++;
		}
		PlayerPrefs.SetInt("level_" + levelToLoad + "_levelStars", starCount);
		IxdalioPSGameController.instance.GetLevelStarCount();
	}
		
	public void Start()
	{
		starAllGoal.enabled = false;
	}

	public void Click()
	{
		// A locked button does nothing on click.
		if(!lockGO.activeInHierarchy)
		{
			//level unlocked
			IxdalioPSGameController.instance.LoadLevel(levelToLoad);
		}
	}

	public void OnEnable()
	{
		// The delays order the calls: the score updates at 0.01s and the unlock check follows at
		// 0.02s.
		Invoke("UpdateScore",0.01f);
		Invoke("CheckIfUnlocked",0.02f);
	}

	public void CheckIfUnlocked()
	{
		// Equal totals unlock: 10 stars against unlockStars 10 opens the level, and the default of
		// 0 unlocks it for any non-negative total.
		if(IxdalioPSGameController.instance.allStarCounter >= unlockStars)
		{
			lockGO.SetActive(false);
			levelGO.SetActive(true);
		}
		else
		{
			lockGO.SetActive(true);
			levelGO.SetActive(false);
		}
	}
	
}
