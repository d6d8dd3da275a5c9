/*
 * Searches rows front to back for empty seats: any seat, the first seat of a row (right) or the
 * last seat of a row (left). Each search returns null when none is free. The paths use the
 * hierarchy: row grandparent, then row, then seat, and the same points in reverse when leaving.
 */
using UnityEngine;

namespace CityBus {
public class CityBusSeatsHandler : MonoBehaviour
{
    public CityBusSeatsRow[] allRows;
    public CityBusSeat GetAVacantSeatFromFront()
    {
        for (int i = 0; i < allRows.Length; i++)
        {
            for (int j = 0; j < allRows[i].seatsInRow.Length; j++)
            {
                if (!allRows[i].seatsInRow[j].isFilled)
                {
                    return allRows[i].seatsInRow[j];
                }
            }
        }
        return null;
    }

    public CityBusSeat GetAVacantRightSeat()
    {
        for (int i = 0; i < allRows.Length; i++)
        {
            if (!allRows[i].GetFirstSeat().isFilled)
            {
                return allRows[i].GetFirstSeat();
            }
        }
        return null;
    }

    public CityBusSeat GetAVacantLeftSeat()
    {
        for (int i = 0; i < allRows.Length; i++)
        {
            if (!allRows[i].GetLastSeat().isFilled)
            {
                return allRows[i].GetLastSeat();
            }
        }
        return null;
    }

	public Vector3[] GetPathToSeat(CityBusSeat busSeat){
		return new Vector3[]{busSeat.transform.parent.parent.position,busSeat.transform.parent.position,busSeat.transform.position};
	}
	public Vector3[] GetPathFromSeat(CityBusSeat busSeat){
		// Leaving ends at the conductor's third door-to-aisle point.
		return new Vector3[]{busSeat.transform.parent.position,busSeat.transform.parent.parent.position,BusConductor.instance.doorToAislePositions[2].position};
	}
}
}
