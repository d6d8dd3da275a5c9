/*
 * Marks whether a seat is taken; the seat searches skip filled seats.
 */
using UnityEngine;

namespace CityBus {
public class CityBusSeat : MonoBehaviour
{
    public bool isFilled;
}
}
