using System.Collections.Generic;
using UnityEngine;

namespace CityBus
{
	/// <summary>
	/// Knows every stand by id and which one is active; spawns the waiting persons and crash sparks.
	/// </summary>
	public class CityBusStandsManager : MonoBehaviour
	{
		public static CityBusStandsManager instance;
		public GameObject personPrefab;
		public GameObject crashSparkPrefab;
		public Dictionary<int, CityBusStand> cityBusStands = new Dictionary<int, CityBusStand> ();
		[HideInInspector]
		public CityBusStand currentActiveBusStand;
		[HideInInspector]
		public BusStopIndicatorHandler busStopIndicator;

		void Awake ()
		{
			instance = this;
		}

		void Start ()
		{
			busStopIndicator = FindObjectOfType<BusStopIndicatorHandler> ();
		}

		public void RegisterNewBusStand (CityBusStand busStand)
		{
			cityBusStands [busStand.id] = busStand;
		}

		/// <summary>
		/// The HUD's indicator moves on to the stand's name and the bus's arrow points at it.
		/// </summary>
		public void ActivateBusStand (int index)
		{
			DeactivateCurrentBusStand ();
			currentActiveBusStand = cityBusStands [index];
			currentActiveBusStand.ActivateBusStand ();
			BusConductor.instance.updateArrow (currentActiveBusStand.transform);
			var levelManager = CityBusLevelManager.instance;
			busStopIndicator.RegisterNextBusStand (levelManager.currentLevel.activeStands [levelManager.currentActiveStandIndex].standName);
			busStopIndicator.StartMovement ();
		}

		public void DeactivateCurrentBusStand ()
		{
			if (currentActiveBusStand) {
				currentActiveBusStand.DeactivateBusStand ();
			}
		}

		public PersonController SpawnNewPerson (Transform seat)
		{
			return Instantiate (personPrefab, seat.position, seat.rotation).GetComponent<PersonController> ();
		}

		public void CrashSpark (Vector3 point)
		{
			Instantiate (crashSparkPrefab, point, Quaternion.identity);
		}
	}
}
