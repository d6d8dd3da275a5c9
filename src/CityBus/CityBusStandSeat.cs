/*
 * Marks whether a waiting spot at a bus stand is taken.
 */
using UnityEngine;

namespace CityBus
{
	public class CityBusStandSeat : MonoBehaviour {
		public bool isOccupied;
    }
}
