/*
 * Inspector-edited level data. Each stand entry names an index into
 * CityBusStandsManager.cityBusStands and the passenger counts BusConductor uses at that stop.
 */
using UnityEngine;

namespace CityBus{
	[System.Serializable]
	public class CityBusLevel {
		
		
		public int totalTimeAllowed;
		public int levelCompleteBonus;
		public Transform busSpawningTransform;
		public GameObject[] directions;
		public CBLevelStandHappening[] activeStands;
	}

	[System.Serializable]
	public class CBLevelStandHappening{
		public int stand;
		public int noAlreadyStanding;
		public int noToDepart;
		public int noToArrive;
		public string standName;
	}
}
