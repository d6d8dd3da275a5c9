using CityBus;
using AdNetwork;

public class AdsManager : SingeltonBase<AdsManager>
{
	// Set when a level starts; the level-start interstitial is shown once a session.
	public bool isLevelStart;
	public bool isLevelStartAdShown;

	public void ShowInterstitial ()
	{
		if (!UserPrefs.isIgnoreAds) {
			Ads.ShowInterstitial ();
		}
	}

	public void ShowInterstitialOnLevelStart ()
	{
		if (isLevelStart && !isLevelStartAdShown) {
			isLevelStartAdShown = true;
			ShowInterstitial ();
		}
		isLevelStart = false;
	}

	/// <summary>
	/// A video watched to the end revives the failed level.
	/// </summary>
	public void ShowRewardedVideo ()
	{
		Ads.ShowRewardedVideo (watched => {
			if (watched) {
				CityBusLevelManager.instance.Revive ();
			}
		});
	}
}
