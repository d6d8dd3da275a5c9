/*
 * Names the three bus-stop indication states: Stop1, Moving and Stop2.
 */
namespace CityBus
{
	public enum BusStopIndicationState { Stop1, Moving, Stop2 }
}
