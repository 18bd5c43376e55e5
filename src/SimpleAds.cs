/*
 * Initializes Unity Ads when the object starts, then a coroutine checks every frame until an ad is
 * ready and shows it once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class SimpleAds : MonoBehaviour {
    private void Start() {
        Advertisement.Initialize ("YOUR_GAME_ID", true);
        
        StartCoroutine(ShowAdWhenReady());
    }
    
    private IEnumerator ShowAdWhenReady() {
        // Yielding null resumes next frame, so this waits with no time limit.
        while (!Advertisement.IsReady ()) {
            yield return null;
        }
        
        Advertisement.Show();
    }
}
