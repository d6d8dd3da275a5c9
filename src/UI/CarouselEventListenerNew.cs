using UnityEngine;

namespace UI
{
	/// <summary>
	/// The episode carousel; episodeLocks holds each episode's lock overlay, in episode order.
	/// </summary>
	public class CarouselEventListenerNew : MonoBehaviour
	{
		public GameObject[] episodeLocks;

		void Start ()
		{
			updateOverlay ();
		}

		public void UnlockEpisdoe (int episode)
		{
			UserPrefs.episodeUnlockArray [episode - 1] = true;
			UserPrefs.Save ();
		}

		public void updateOverlay ()
		{
			for (int i = 0; i < episodeLocks.Length; i++) {
				episodeLocks [i].SetActive (!UserPrefs.episodeUnlockArray [i]);
			}
		}
	}
}
