using UnityEngine;

namespace CityBus
{
	/// <summary>
	/// Counts the passengers who boarded this level and adds their fares to the level's takings.
	/// </summary>
	public class PassengerCount : MonoBehaviour
	{
		public int farePerPassenger = 20;
		public UILabel passengersLabel;
		int passengers;

		void Awake ()
		{
			Constants.Totalfarevalue = 0;
		}

		public void AddPassengers (int count)
		{
			passengers += count;
			Constants.Totalfarevalue += count * farePerPassenger;
			passengersLabel.text = passengers.ToString ();
		}
	}
}
