namespace CityBus
{
	public static class CityConstants
	{
		public static float callDistance_BusConductor = 15f;
		public static float busStoppingSpeedSquare = 0.5f;
		// Dot of the bus's up with world up; 0.9 is a tilt of about 25 degrees.
		public static float busStandingPositionRatio = 0.9f;
		public static float maxDistanceToRaycastForOuterBusPositions = 10f;
		public static int accidentFineAmount = 50;
		public static string accidentDisplayMessage = "Accident fine";
		public static int illegalSignalCrossingChallanAmount = 100;
		public static string illegalSignalCrossingChallanMessage = "Red light challan";
	}
}
