/*
 * Singleton that passes design and progression events, with their arguments unchanged, to the
 * GameAnalytics SDK.
 */
using GameAnalyticsSDK;

public class GAManager : SingeltonBase<GAManager>
{
	public void LogDesignEvent (string eventName)
	{
		GameAnalytics.NewDesignEvent (eventName);
	}

	public void LogProgressionEvent (GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
	{
		GameAnalytics.NewProgressionEvent (status, progression01, progression02, progression03, score);
	}
}
