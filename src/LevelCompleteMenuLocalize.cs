/*
 * Drives the level-complete screen. Start hides the HUD and fills the stars, the cash labels and
 * the penalty label for UserPrefs.currentLevel. It then logs completion analytics, credits the
 * reward through GameManager and saves; OnDestroy shows the HUD again. The buttons advance the
 * level and load the next scene, go home, retry the same level, or open the tweet dialog.
 * Continue, home and retry each request the ad state first. Level 16 is treated as the last level
 * throughout.
 */
using UnityEngine;
using GameAnalyticsSDK;
using CityBus;
using UI;
public class LevelCompleteMenuLocalize : MonoBehaviour
{

    public UILabel levelCompleteCash;
    public UILabel timeBonusCash;
    public UILabel totalCash;
    public UILabel penalties;
    /// <summary>
    /// There are two home buttons and two restart buttons; which pair is shown depends on whether
    /// the level is 16.
    /// </summary>
    public GameObject nextBtn;
    public GameObject homeBtn1;
    public GameObject homebtn2;
    public GameObject restartbtn1;
    public GameObject restartbtn2;

    public GameObject Star1Filled;
    public GameObject Star2Filled;
    public GameObject Star3Filled;
    bool isSoundChanged;

    /// <summary>
    /// Shows the HUD that Start hid, and turns sound back on only if isSoundChanged was set.
    /// </summary>
    void OnDestroy()
    {
        SingeltonBase<SubMenusManager>.Instance.EnableHud();
        if (isSoundChanged == true)
        {
            isSoundChanged = false;
            UserPrefs.isSound = true;
        }
    }


    void Start()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.APPLAUSESOUND);
        // On level 16 the next button is hidden and the alternate home and restart buttons are
        // shown; restartbtn1 is only touched in this branch.
        if (UserPrefs.currentLevel == 16)
        {
            nextBtn.SetActive(false);
            homeBtn1.SetActive(false);
            homebtn2.SetActive(true);


            restartbtn1.SetActive(false);
            restartbtn2.SetActive(true);
        }
        else
        {
            nextBtn.SetActive(true);
            homeBtn1.SetActive(true);
            homebtn2.SetActive(false);
            restartbtn2.SetActive(false);

        }
        // Stars are stored per level with a 1-based level number, so level 5 reads index 4. A
        // count of 0, or any value other than 1 to 3, shows no stars.
        if (UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1] == 3)
        {
            Star1Filled.SetActive(true);
            Star2Filled.SetActive(true);
            Star3Filled.SetActive(true);
        }
        else if (UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1] == 2)
        {
            Star1Filled.SetActive(true);
            Star2Filled.SetActive(true);
            Star3Filled.SetActive(false);
        }
        else if (UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1] == 1)
        {
            Star1Filled.SetActive(true);
            Star2Filled.SetActive(false);
            Star3Filled.SetActive(false);

        }
        else
        {
            Star1Filled.SetActive(false);
            Star2Filled.SetActive(false);
            Star3Filled.SetActive(false);


        }
        //GA ProgressionEvent
        SingeltonBase<GAManager>.Instance.LogProgressionEvent (GAProgressionStatus.Complete, "indoor", "LevelComplete", "Level" +UserPrefs.currentLevel,UserPrefs.starsAgainstLevel[UserPrefs.currentLevel - 1]);
        // Levels 1 and 2 also log a tutorial completion event.
        if(UserPrefs.currentLevel<3)
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent ("Gameplay:TutorialLevel"+UserPrefs.currentLevel+":LevelComplete");
        }
        SingeltonBase<SubMenusManager>.Instance.DisableHud();
        levelCompleteCash.text = string.Empty + CityBusLevelManager.instance.cityBusLevels[UserPrefs.currentLevel - 1].levelCompleteBonus;
        if (UserPrefs.mistakes < 60)
        {
            penalties.text = UserPrefs.mistakes.ToString();
        }
        else
        {
            penalties.text = "60";
        }

        timeBonusCash.text = string.Empty + Constants.Totalfarevalue;
        penalties.text = string.Empty + Constants.Totaldeductionvalue;
        // Reward = level bonus + fares − deductions. For example, 500 + 120 − 700 = −80, which the
        // label shows as 0.
        int totalCashCalculated = CityBusLevelManager.instance.cityBusLevels[UserPrefs.currentLevel - 1].levelCompleteBonus + Constants.Totalfarevalue - Constants.Totaldeductionvalue;
        if (totalCashCalculated > 0)
        {
            totalCash.text = string.Empty + totalCashCalculated;
        }
        else
        {
            totalCash.text = "0";
        }
        // The total as shown is paid; a negative sum pays nothing. Opening this screen twice would
        // pay the reward twice.
        SingeltonBase<GameManager>.Instance.AddCoins(Mathf.Max(0, totalCashCalculated));

        UserPrefs.Save();

    }

    /// <summary>
    /// At level 16 the next level is level 1 of episode 2; otherwise the level number just
    /// increments. The environment is then looked up for the new level, so that lookup must follow
    /// the increment.
    /// </summary>
    public void bttnContinueClicked()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
        if (UserPrefs.currentLevel != 16)
        {
            UserPrefs.currentLevel++;
        }
        else
        {
            UserPrefs.currentEpisode = 2;
            UserPrefs.currentLevel = 1;
		 
        }
        UserPrefs.currentEnv = UserPrefs.levelEpisode[UserPrefs.currentLevel - 1];

        SingeltonBase<SoundManager>.Instance.StopLevelCompleteSound();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
    }


    /// <summary>
    /// Advances the stored level like continue does, but at level 16 only the level is reset to 1
    /// and currentEpisode is not touched. It then leaves gameplay for the main menu instead of
    /// loading a scene.
    /// </summary>
    public void bttnHomeClicked()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);
        if (UserPrefs.currentLevel != 16)
        {
            UserPrefs.currentLevel++;
        }
        else
        {
            UserPrefs.currentLevel = 1;
        }
        SingeltonBase<SubMenusManager>.Instance.DestroyHud();
        Resources.UnloadUnusedAssets();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
    }
    public void bttnTweetPressed()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TWEETDAILOG);
    }

    /// <summary>
    /// Slides the two cash labels in from 10 units to the right, over 0.5 and 0.7 seconds.
    /// ignoretimescale lets the tweens run even when Time.timeScale is 0.
    /// </summary>
    void playAnimationOnLabels()
    {
        iTween.MoveFrom(levelCompleteCash.gameObject, iTween.Hash("x", levelCompleteCash.gameObject.transform.position.x + 10f, "time", 0.5, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutCubic));
        iTween.MoveFrom(timeBonusCash.gameObject, iTween.Hash("x", timeBonusCash.gameObject.transform.position.x + 10f, "time", 0.7, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutCubic));
    }

    void setEpisodeMessage()
    {

    }


    /// <summary>
    /// currentLevel is not changed, so the scene load replays the same level. The save happens
    /// before the HUD is torn down.
    /// </summary>
    public void bttnRetry()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.SHOWAD);

        UserPrefs.Save();
        Resources.UnloadUnusedAssets();
        SingeltonBase<SubMenusManager>.Instance.DestroyHud();
        Resources.UnloadUnusedAssets();
        SingeltonBase<GAManager>.Instance.LogDesignEvent ("Gameplay:RestartOnComplete:Level" +UserPrefs.currentLevel);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));

    }

}
