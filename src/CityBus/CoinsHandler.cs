using UnityEngine;

namespace CityBus
{
	/// <summary>
	/// Fines: each one adds to the level's deductions, shows its message on the HUD and counts a hit.
	/// </summary>
	public class CoinsHandler : MonoBehaviour
	{
		void Awake ()
		{
			Constants.Totaldeductionvalue = 0;
		}

		public void DeductCoins (int amount, string message)
		{
			Constants.Totaldeductionvalue += amount;
			HUDMenuEventListner.msg = message + " -" + amount;
			BusConductor.instance.hud.ded_xp ();
			UserPrefs.hits++;
		}
	}
}
