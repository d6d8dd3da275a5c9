using UnityEngine;
using CityBus;

/// <summary>
/// The bus's switches as the HUD sets them; fresh for each level.
/// </summary>
public class WheelControllerGenericNew : MonoBehaviour
{
	public class VehicleStatus
	{
		public int turn, indi, lastIndi;
		public bool engine, isWiper, doorOpened, isHazard, seatbelt, sportsMode;
	}

	public static VehicleStatus curStatus = new VehicleStatus ();
	public static bool isFirstTime = true;

	void Awake ()
	{
		curStatus = new VehicleStatus ();
		isFirstTime = true;
	}

	public void levelCompleted (float delay)
	{
		CityBusLevelManager.instance.Invoke ("LevelComplete", delay);
	}
}
