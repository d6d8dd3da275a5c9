/*
 * The steps a passenger can be in, from waiting through boarding and sitting to leaving.
 */
namespace CityBus
{
	public enum PassengerStatus
	{
		WaitingForBus, WalkTowardsBus, WaitingToStepOnBusQueue, SteppingIntoBus, SittingOnSeat, MovingTowardsSeat,
		MovingAwayFromSeat, SteppingOutOfBus, WalkingTowardsBusStop, RandomWalk
	}
}
