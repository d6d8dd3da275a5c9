/*
 * Gives a row's first and last seat; a row with no seats makes both calls throw.
 */
using UnityEngine;

namespace CityBus {
public class CityBusSeatsRow : MonoBehaviour
{
    public CityBusSeat[] seatsInRow;

    public CityBusSeat GetFirstSeat()
    {
        return seatsInRow[0];
    }
    public Transform GetFirstSeatTransform()
    {
        return seatsInRow[0].transform;
    }

    public CityBusSeat GetLastSeat()
    {
        return seatsInRow[seatsInRow.Length - 1];
    }
    public Transform GetLastSeatTransform()
    {
        return seatsInRow[seatsInRow.Length - 1].transform;
    }
}
}
