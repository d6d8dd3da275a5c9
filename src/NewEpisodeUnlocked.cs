/*
 * Popup for a newly unlocked episode. Start sets the title label for episodes 2 and 3. The OK
 * button finds the carousel menu by tag, tells it to unlock an episode and refreshes its overlay.
 */
using UnityEngine;
using UI;

public class NewEpisodeUnlocked : MonoBehaviour
{

	public UILabel lblEpisodeName;
	// Use this for initialization
	void Start ()
	{
		if (UserPrefs.unlockedEpisodeNumber == 2) {
			lblEpisodeName.text="";
							
		} else if (UserPrefs.unlockedEpisodeNumber == 3) {
			lblEpisodeName.text="";
							
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
	public void LevelUnlockedOk(){
				// currentFontEpisode 1 unlocks episode 3 and 2 unlocks episode 2; 0 or any other
				// value does nothing.
				if (UserPrefs.currentFontEpisode == 0) {

				} else if (UserPrefs.currentFontEpisode == 1) {
						GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().UnlockEpisdoe (3);
						GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().updateOverlay ();
				} else if (UserPrefs.currentFontEpisode == 2) {
						GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().UnlockEpisdoe (2);
						GameObject.FindGameObjectWithTag ("CarouselMenu").GetComponent<CarouselEventListenerNew> ().updateOverlay ();
				}
		}
}
