/*
 * Runs the fail screen. Start hides the HUD, shows the out-of-fuel notice once, logs a failure and
 * saves; OnDestroy hides the notice and restores the HUD. The buttons leave gameplay for the main
 * menu or level selection, reload the level, or revive. Reviving goes through a rewarded video, or
 * through CityBusLevelManager after paying 200 coins for half fuel or 400 for full fuel.
 */
using UnityEngine;
using GameAnalyticsSDK;
using CityBus;
public class LevelCrashMenuLocalize : MonoBehaviour
{
    public GameObject outOfFuelText;

    UIPanel hudPanel;
    public UILabel penalties;
    public GameObject halfFuelBtn;
    public UISprite halfFuelBtnSp;
    public GameObject fullFuelBtn;
    public UISprite fullFuelBtnSp;
    public GameObject reviveBtn;

    void OnDestroy()
    {
        outOfFuelText.SetActive(false);
            SingeltonBase<SubMenusManager>.Instance.EnableHud();
    }

    // Use this for initialization
    void Start()
    {
        // The flag is cleared once the notice is shown, so a later fail screen without a fuel-out
        // does not show it.
        if (UserPrefs.isOutOfFuel == true)
        {
            outOfFuelText.SetActive(true);
            UserPrefs.isOutOfFuel = false;
        }
        
        SingeltonBase<SubMenusManager>.Instance.DisableHud();
        //GAProgressionEvent
        SingeltonBase<GAManager>.Instance.LogProgressionEvent (GAProgressionStatus.Fail, "indoor", "LevelFail", "Level" +UserPrefs.currentLevel,0);
        if(UserPrefs.currentLevel<3)
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent ("Gameplay:TutorialLevel"+UserPrefs.currentLevel+":LevelFail");
        }
        
        UserPrefs.Save();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Same as bttnContinue except for the destination. Both count an ad, silence the engine and
    /// exit gameplay before switching to the menu state.
    /// </summary>
    public void bttnHome()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
        UserPrefs.adCounter++;
        SingeltonBase<SoundManager>.Instance.vehicleEngineSoundSource.volume = 0f;
        Resources.UnloadUnusedAssets();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
    }

    public void bttnContinue()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
        UserPrefs.adCounter++;
        SingeltonBase<SoundManager>.Instance.vehicleEngineSoundSource.volume = 0f;
        Resources.UnloadUnusedAssets();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSELECTIONMENU);
    }

    public void bttnRetry()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);

        UserPrefs.Save();
        // Time.timeScale is global, so it is reset to normal before the reload to keep the new
        // scene from starting frozen or slowed.
        Time.timeScale = 1f;
        Resources.UnloadUnusedAssets();
        SingeltonBase<SubMenusManager>.Instance.DestroyHud();
        Resources.UnloadUnusedAssets();
       
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:RestartOnFail:Level" +UserPrefs.currentLevel);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));

    }
    /// <summary>
    /// Only enters REVIVE and starts the rewarded video; the revive itself is not triggered here.
    /// </summary>
    public void btnRevive()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.REVIVE);
        SingeltonBase<AdsManager>.Instance.ShowRewardedVideo();

    }

    public void btnReviveHalfFuel()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.REVIVE);

        // The coins are deducted and saved before reviving. Destroying this menu then runs
        // OnDestroy, which restores the HUD.
        UserPrefs.totalCoins = UserPrefs.totalCoins - 200;
        UserPrefs.Save();
        CityBusLevelManager.instance.ReviveWithHalfFuel();
        Destroy(gameObject);

    }

    public void btnReviveFullFuel()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.REVIVE);

        UserPrefs.totalCoins = UserPrefs.totalCoins - 400;
        UserPrefs.Save();
        CityBusLevelManager.instance.Revive();
        Destroy(gameObject);

    }


}
