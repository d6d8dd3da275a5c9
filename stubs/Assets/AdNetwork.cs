// Stand-in for the mobile ad network SDK: interstitials are logged; a rewarded video plays to the end and reports it was watched.
using System;
using UnityEngine;

namespace AdNetwork
{
	public static class Ads
	{
		public static void ShowInterstitial()
		{
			Debug.Log("Ad: interstitial shown");
		}

		public static void ShowRewardedVideo(Action<bool> onFinished)
		{
			Debug.Log("Ad: rewarded video shown");
			onFinished(true);
		}
	}
}
