using UnityEngine;

public class RemoveBanner : MonoBehaviour {

    public GameObject addMessage;
	// Use this for initialization
	void Start () {

		// Hides the ad notice when the player has ads disabled.
		if(UserPrefs.isIgnoreAds)
		{
			addMessage.SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
