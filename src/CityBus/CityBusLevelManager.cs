/*
 * Holds the levels and steps through the current level's stands. Awake picks the level from the
 * saved 1-based level number, activates its direction objects and destroys the inactive siblings.
 * BusConductor advances the stand after each stop; passing the last stand completes the level.
 * Complete, fail and time-out share isLevelPlaying, so only the first takes effect until a Revive
 * call.
 */
using System;
using UnityEngine;
namespace CityBus{
	public class CityBusLevelManager : MonoBehaviour
	{
		public static CityBusLevelManager instance;

		public Material cloudyWeatherSkybox;
		public CityBusLevel[] cityBusLevels;
		/// <summary>
		/// Guards the end-of-level handlers so only the first ending is processed.
		/// </summary>
		bool isLevelPlaying=true;
		[HideInInspector]
		public CityBusLevel currentLevel;
		[HideInInspector]
		public int currentActiveStandIndex;

		void Awake ()
		{
			// Half the time the cloudy skybox is used and the main camera's first child is
			// switched on.
			if (cloudyWeatherSkybox && UnityEngine.Random.Range (0f, 1f) >= 0.5f) {
				RenderSettings.skybox = cloudyWeatherSkybox;
				Camera.main.transform.GetChild(0).gameObject.SetActive(true);
			}
			// Level 1 maps to cityBusLevels[0].
			currentLevel = cityBusLevels[UserPrefs.currentLevel-1];
			for (int i = 0; i < currentLevel.directions.Length; i++) {
				currentLevel.directions[i].SetActive(true);
			}
			// Works on the parent of the first direction object and destroys every child of it
			// that is inactive after the activation loop above.
			DestroyUnnecessaryWorkers(currentLevel.directions[0].transform);
		}
		void DestroyUnnecessaryWorkers(Transform workerTransform)
		{
			var containerTransform=workerTransform.parent;
			var noOfChildren=containerTransform.childCount;
			for (int i = noOfChildren-1; i >=0 ; i--) {
				if(!containerTransform.GetChild(i).gameObject.activeSelf){
					Destroy(containerTransform.GetChild(i).gameObject);
				}
			}
		}

		void Start ()
		{
			currentActiveStandIndex=0;
			// Until a stand is reached, a respawn puts the bus where the level starts.
			UserPrefs.respawnPosition = GetBusSpawningTransform ().position;
			UserPrefs.respawnRotation = GetBusSpawningTransform ().rotation;
			     
			// Invoke looks the method up by name, so renaming ActivateCurrentActiveBusStand breaks
			// this delayed call.
			Invoke("ActivateCurrentActiveBusStand",0.5f);
		}
		private void ActivateCurrentActiveBusStand()
		{
			ActivateBusStand(currentLevel.activeStands[currentActiveStandIndex].stand);
			DebugNew.Log("Activating Bus Stand: " + this.currentLevel.activeStands[currentActiveStandIndex].stand);

		}
		/// <summary>
		/// With three stands, index 2 becomes 3, which is past the end, so the level completes and
		/// the stand is deactivated.
		/// </summary>
		public void ActivateNextBusStand(){
			
			currentActiveStandIndex++;
			if (currentActiveStandIndex < currentLevel.activeStands.Length) {
				ActivateCurrentActiveBusStand ();
			} else {
				LevelComplete ();
				CityBusStandsManager.instance.DeactivateCurrentBusStand ();
			}
		}

		void ActivateBusStand (int index)
		{			
			CityBusStandsManager.instance.ActivateBusStand(index);
		}
		/// <summary>
		/// The real completion runs 1s later.
		/// </summary>
		void LevelComplete ()
		{
			if (!isLevelPlaying) {
				return;
			}
			isLevelPlaying = false;
			Invoke ("LevelCompleteReal",1f);

		}
		void LevelCompleteReal(){
			
			BusConductor.instance.hud.target.GetComponent<Rigidbody> ().isKinematic = true;
			SubMenusManager.Instance.DisableHud ();
			// Progress unlocks only when the highest unlocked level of the episode is replayed.
			// The level count grows up to 16; at 16 the next episode is unlocked if one exists.
			if(UserPrefs.currentLevel==UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]) {						
				if(UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]+1<=16) 	{
					UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]++;			
				}else if(UserPrefs.currentEpisode<UserPrefs.episodeUnlockArray.Length) {
					UserPrefs.currentEpisode ++;
					UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode-1]=true;
					UserPrefs.isNewEpisodeUnlocked=true;						
					UserPrefs.unlockedEpisodeNumber=UserPrefs.currentEpisode+1;
				}				
			}

			// With starsEarned set to 3, the first branch runs and stores three stars for the
			// level.
			var starsEarned=3;
			if (starsEarned > 0 && starsEarned <= 35)
			{
				UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1]=3;
			}
			else if(starsEarned>30 && starsEarned<=65)
			{
				UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1]=2;
			}
			else 
			{
				UserPrefs.starsAgainstLevel[UserPrefs.currentLevel-1]=1;
			}	
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELSUCCESSSOUND,GameManager.GameState.LEVELCOMPLETE);

			UserPrefs.Save ();
		}
		/// <summary>
		/// Indicators are reset before the guard, so this happens even after the level has already
		/// ended.
		/// </summary>
		public void OutofTime ()
		{
			BusConductor.instance.hud.ResetIndicators ();
			if (!isLevelPlaying) {
				return;
			}
			isLevelPlaying = false;
			BusConductor.instance.hud.target.GetComponent<Rigidbody> ().isKinematic = true;
			SubMenusManager.Instance.DisableHud ();

			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELFAILSOUND,GameManager.GameState.TIMEOVER);
		}
		public void LevelFail ()
		{
			// The out-of-fuel flag is set even when the level has already ended.
			UserPrefs.isOutOfFuel=true;
			BusConductor.instance.hud.ResetIndicators ();
			if (!isLevelPlaying) {
				return;
			}
			isLevelPlaying = false;
			// The Rigidbody and VehicleAudio are checked before use, because hud.target may lack
			// them.
			if (BusConductor.instance.hud.target.GetComponent<Rigidbody>()) {
				BusConductor.instance.hud.target.GetComponent<Rigidbody> ().isKinematic = true;
			}

			if (BusConductor.instance.hud.target.GetComponent<EVP.VehicleAudio>()) {
				BusConductor.instance.hud.target.GetComponent<EVP.VehicleAudio>().MuteSound(true);
			}

			SubMenusManager.Instance.DisableHud ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELFAILSOUND,GameManager.GameState.CRASHED);
		}
		/// <summary>
		/// Restores play and refills fuel time; ReviveWithHalfFuel differs only in setting half the
		/// fuel time.
		/// </summary>
		public void Revive(){
			isLevelPlaying = true;
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
			SubMenusManager.Instance.EnableHud ();
			BusConductor.instance.hud.setFuelTime ();
		}
		public void ReviveWithHalfFuel(){
			isLevelPlaying = true;
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
			SubMenusManager.Instance.EnableHud ();
			BusConductor.instance.hud.SetHalfFuelTime ();
		}
		public void OnEnable ()
		{
			if (instance == null) {
				instance = this;
			} else {
				Debug.LogError ("Another instance of Bus Conductor already exists.");
			}
		}

		public void OnDisable ()
		{
			if (instance == this) {
				instance = null;
			} else {
				Debug.LogError ("Bus Conductor instance is not this!");
			}
		}
		/// <summary>
		/// These read the current stand entry, so they are valid only while currentActiveStandIndex
		/// is below the number of stands.
		/// </summary>
		public int GetNoOfPassengersAlreadyStandingForCurrentLevel(){
			return currentLevel.activeStands [currentActiveStandIndex].noAlreadyStanding;
		}
		public int GetNoOfPassengersToDepart ()
		{
			return currentLevel.activeStands [currentActiveStandIndex].noToDepart;
		}
		public int GetNoOfPassengersToArrive ()
		{
			return currentLevel.activeStands [currentActiveStandIndex].noToArrive;
		}

		/// <summary>
		/// Logs an error and returns null when the level has no spawn transform.
		/// </summary>
		public Transform GetBusSpawningTransform(){
			if (currentLevel.busSpawningTransform) {
				return currentLevel.busSpawningTransform;
			} else {
				DebugNew.LogError ("CityBusLevelManager.GetBusSpawningTransform() returning null");
				return null;
			}
		}
	}
}
