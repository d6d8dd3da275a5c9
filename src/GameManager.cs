using System.Collections.Generic;
using UnityEngine;
using CityBus;
using StoreBilling;

public class GameManager : SingeltonBase<GameManager>
{
	public enum GameState
	{
		MAINMENU, LEVELSELECTIONMENU, LOADING, GAMEPLAY, PAUSED, LEVELCOMPLETE, CRASHED, LEVELOUTOFTIME, TIMEOVER, REVIVE,
		LEVELSKIP, GAMEPLAYEXIT, SHOWAD, STORE, OUTOFCOINS, LEVELSETTINGS, LEVELNOTUNLOCKED, LOCKEDLEVELUNLOCK, UNLOCKALLLEVELS,
		UNLOCKALL, UNLOCKMODES, MODEUNLOCKED, MODESELECTIONMENU, EPISODEMENU, VEHICLESELECTIONMENU, RATEUS, TWEETDAILOG
	}

	public enum SoundState { BUTTONCLICKSOUND, VEHICLESTARTSOUND, LEVELSUCCESSSOUND, LEVELFAILSOUND, APPLAUSESOUND, MUTESOUND, UNMUTESOUND }

	// Coins in each store pack, by the end of its product id; the store's labels list the same amounts.
	static readonly Dictionary<string, int> coinPacks = new Dictionary<string, int> {
		{ "Coin4point5", 5000 }, { "Coin7", 20000 }, { "Coin15", 50000 }, { "Coin30", 125000 }, { "Coin50", 300000 }
	};
	// The unlock products that UNLOCKALL and UNLOCKALLLEVELS buy.
	const string unlockAllId = "unlockAll", unlockAllLevelsId = "unlockAllLevels";

	GameState currentState, previousState;
	public bool CPShown;

	public void ChangeState (GameState newState)
	{
		// A purchase leaves the screen and the states as they were, so going back later does not buy again.
		if (newState == GameState.UNLOCKALL || newState == GameState.UNLOCKALLLEVELS) {
			PurchaseUnlock (newState == GameState.UNLOCKALL);
			return;
		}
		previousState = currentState;
		currentState = newState;
		if (newState == GameState.SHOWAD) {
			SingeltonBase<AdsManager>.Instance.ShowInterstitial ();
		} else if (newState == GameState.GAMEPLAYEXIT) {
			Application.LoadLevel ("MenusScene");
		} else if (newState == GameState.LEVELSKIP) {
			SkipLevel ();
		}
		SingeltonBase<SubMenusManager>.Instance.ShowScreen (newState);
	}

	public void ChangeState (SoundState newSound)
	{
		SingeltonBase<SoundManager>.Instance.Play (newSound);
	}

	public void ChangeState (SoundState newSound, GameState newState)
	{
		ChangeState (newSound);
		ChangeState (newState);
	}

	public GameState GetCurrentGameState ()
	{
		return currentState;
	}

	public GameState GetPreviousGameState ()
	{
		return previousState;
	}

	public void SetCurrentGameState (GameState newState)
	{
		currentState = newState;
	}

	public void AddCoins (int coins)
	{
		UserPrefs.totalCoins += coins;
		UserPrefs.Save ();
	}

	public void SubtractCoins (int coins)
	{
		AddCoins (-coins);
	}

	/// <summary>
	/// The level that ran out goes on with timeLeft units left on the fuel timer.
	/// </summary>
	public void AddTime (int timeLeft)
	{
		CityBusLevelManager.instance.Revive ();
		BusConductor.instance.hud.fuelTime.timePassed = CityBusLevelManager.instance.currentLevel.totalTimeAllowed - timeLeft;
	}

	/// <summary>
	/// The level is passed without pay: the next level opens as a completed level opens it, and loads as Next loads it.
	/// </summary>
	void SkipLevel ()
	{
		int episode = UserPrefs.currentEpisode - 1;
		if (UserPrefs.currentLevel == UserPrefs.unlockLevelsArrays [episode] && UserPrefs.unlockLevelsArrays [episode] < 16) {
			UserPrefs.unlockLevelsArrays [episode]++;
		}
		UserPrefs.currentLevel++;
		UserPrefs.currentEnv = UserPrefs.levelEpisode [UserPrefs.currentLevel - 1];
		UserPrefs.Save ();
		ChangeState (GameState.LOADING);
		StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (1f));
	}

	/// <summary>
	/// An empty id means the player lacks coins for a boost; any other id is bought from the store.
	/// </summary>
	public void PurchasePackage (string productId)
	{
		if (productId == string.Empty) {
			ChangeState (GameState.OUTOFCOINS);
			return;
		}
		Billing.Purchase (productId, paid => {
			if (paid) {
				AddCoins (coinPacks [productId.Substring (productId.LastIndexOf ("Coin"))]);
			}
			ShowPurchaseResult (paid ? "Purchase successful, coins added." : "Purchase failed.");
		});
	}

	/// <summary>
	/// Unlock all opens every mode and every level of every episode; unlock all levels only the levels.
	/// </summary>
	void PurchaseUnlock (bool all)
	{
		Billing.Purchase (all ? unlockAllId : unlockAllLevelsId, paid => {
			if (paid) {
				UserPrefs.isAllUnlocked |= all;
				for (int i = 0; i < UserPrefs.unlockLevelsArrays.Length; i++) {
					UserPrefs.unlockLevelsArrays [i] = 16;
				}
				for (int i = 0; all && i < UserPrefs.modesUnlockArray.Length; i++) {
					UserPrefs.modesUnlockArray [i] = true;
				}
				UserPrefs.Save ();
			}
			ShowPurchaseResult (paid ? "Purchase successful, unlocked." : "Purchase failed.");
		});
	}

	public void Restore ()
	{
		Billing.Restore (restored => ShowPurchaseResult (restored ? "Purchases restored." : "Nothing to restore."));
	}

	void OnApplicationQuit ()
	{
		UserPrefs.Save ();
	}

	void ShowPurchaseResult (string text)
	{
		((GameObject)Instantiate (Resources.Load ("MenusNew/IAPResult"))).GetComponent<IAPResultHandler> ().SetText (text);
	}
}
