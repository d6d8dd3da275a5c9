// Stand-in for the GameAnalytics SDK: design and progression events are printed and kept in GameAnalytics.events.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

	public class GameAnalytics : MonoBehaviour
	{
		public static List<string> events = new List<string>();

		public static void NewDesignEvent(string eventName)
		{
			Record("design " + eventName);
		}

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
		{
			Record("progression " + status + " " + progression01 + ":" + progression02 + ":" + progression03 + " " + score);
		}

		/// <summary>
		/// Nothing is sent here; the real SDK sends events to its servers.
		/// </summary>
		static void Record(string gaEvent)
		{
			events.Add(gaEvent);
			Debug.Log("GA " + gaEvent);
		}
	}
}
