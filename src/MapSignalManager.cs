using UnityEngine;

/// <summary>
/// Moves the map's bus stand marker to the active stand, keeping the marker's height.
/// </summary>
public class MapSignalManager : MonoBehaviour
{
	public static MapSignalManager instance;
	public Transform busStandMarker;

	void Awake ()
	{
		instance = this;
	}

	public void UpdateBusStandTransform (Transform busStand)
	{
		busStandMarker.position = new Vector3 (busStand.position.x, busStandMarker.position.y, busStand.position.z);
	}
}
