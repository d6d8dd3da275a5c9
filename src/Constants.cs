/// <summary>
/// Game-wide settings and shared totals: the selected game mode, the current level's fare and fine
/// sums, the XP each driving rule is worth, and the HUD text for breaking or keeping each rule.
/// </summary>
public static class Constants
{
	public enum GAME_MODE { test, JUST_DRIVING, MEM_MODE, DESTRUCTION_MODE, ENDLESS_MODE, UNLIMITED_TYRE }

	/// <summary>
	/// Stays JUST_DRIVING until other code assigns a mode.
	/// </summary>
	public static GAME_MODE GameMode = GAME_MODE.JUST_DRIVING;
	public static float XSCALE = 1f;
	// The current level's fares and fines; PassengerCount and CoinsHandler reset them when a level starts.
	public static int Totalfarevalue;
	public static int Totaldeductionvalue;

	public static string xp = " XP";
	/// <summary>
	/// Each rule's XP amount pairs by name with that rule's messages below.
	/// </summary>
	public static int beltXP = 10, indiXP = 10, nocrossingXP = 10, signalXP = 20, speedXP = 10, collisionXP = 20;
	public static string msgBeltError = "Fasten your seat belt!", msgBeltCor = "Seat belt fastened!";
	public static string msgIndiError = "Wrong indicator!", msgnoIndiError = "Use the indicator!", msgIndiCor = "Good indication!";
	public static string msgNoCrossingError = "No crossing here!", msgSignalError = "Red signal jumped!", msgSignalCor = "Signal obeyed!";
	public static string msgSpeedError = "Over speeding!", msgCollision = "Collision!";
}
