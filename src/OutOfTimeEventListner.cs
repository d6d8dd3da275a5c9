/*
 * Handles the out-of-time popup. Start hides the HUD, shows the background and, if sound is on,
 * mutes it while marking isAudioDisabled; every button handler checks that mark and turns sound
 * back on. The fuel buttons buy extra time with coins and resume gameplay. The other buttons go
 * home, restart the scene or skip the level.
 */
using UnityEngine;
using CityBus;

public class OutOfTimeEventListner : MonoBehaviour {
	
	
	void OnDestroy()
	{
		SingeltonBase<SubMenusManager>.Instance.EnableHud();
	}
	void Start () {
		SingeltonBase<SubMenusManager>.Instance.DisableHud();
		// Only level 16 passes this test. The popup is then hidden, but the rest of Start still
		// runs.
		if (UserPrefs.currentLevel + 1 > 16)
		{
			NGUITools.SetActive(gameObject, false);
		}
		SingeltonBase<SubMenusManager>.Instance.EnableBackground();
		if (UserPrefs.isSound == true)
		{
			// isAudioDisabled records that this popup did the muting, so the handlers restore
			// sound only in that case.
			UserPrefs.isSound = false;
			UserPrefs.isAudioDisabled = true;
		}
	}


    #region Button Events
    public void btnFuel25Clicked()
    {
        // 150 coins buys 20 units passed to AddTime; the other buttons pay 300 for 50 and 500 for
        // 90.
        purchaseFuel(150, 20);
        if(UserPrefs.isAudioDisabled == true)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }

    public void btnFuel50Clicked()
    {
        purchaseFuel(300, 50);
        if(UserPrefs.isAudioDisabled == true)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
    }
	public void btnFuel75Clicked()
    {
        purchaseFuel(500, 90);
        if(UserPrefs.isAudioDisabled == true)
        {
            UserPrefs.isSound = true;
            UserPrefs.isAudioDisabled = false;
        }
	}

	public void btnHomeClicked()
	{
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
		if(UserPrefs.isAudioDisabled == true)
		{
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
    }

	public void btnRestartClicked()
	{
		// Restores normal time before reloading the currently loaded scene.
		Time.timeScale = 1;
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
		SingeltonBase<SubMenusManager>.Instance.DestroyHud();
		Resources.UnloadUnusedAssets();
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		if(UserPrefs.isAudioDisabled == true)
		{
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
        Application.LoadLevel(Application.loadedLevel);
    }

	public void btnSkipClicked()
	{
		if(UserPrefs.isAudioDisabled == true)
		{
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSKIP);
    }
	#endregion

	#region IAP Functions
	public void purchaseFuel (int price,int fuel)
	{
		// Needs strictly more coins than the price: with exactly 150 coins, the 150 pack goes to
		// PurchasePackage instead. On success the coins are taken, the time is added and the
		// change is saved before gameplay resumes.
		if (UserPrefs.totalCoins > price)
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent("CoinCons:LevelTimeUp:Boost:tb" + price + ":Lvl#" + UserPrefs.currentLevel);
			SingeltonBase<GameManager>.Instance.SubtractCoins(price);
			SingeltonBase<GameManager>.Instance.AddTime(fuel);
			UserPrefs.Save();
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		}
        else
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage (string.Empty);
        }
	}

	#endregion
}
