/*
 * Runs the main menu. Awake hides the mode-unlock popup and updates the unlock, restore and
 * free-mode sprites from UserPrefs. Start unlocks modesUnlockArray slot 1 once more than five
 * first-episode levels are open, and shows the popup. Each mode button that finds its slot true
 * sets Constants.GameMode and moves to the next menu with a click sound. Otherwise it raises
 * UNLOCKMODES and stores the requested mode in UnlockModesEventListner.mode. The other buttons log
 * analytics events and open settings, the store, the share panel or external links.
 */
using UnityEngine;
using Prime31;

/**
*  MainMenuEventListner Class
*/
public class MainMenuEventListner : MonoBehaviour
{
	
	public GameObject socialPanel;
	public GameObject SocialBtn;
	bool isSharePanelShown=false;
	
	
	
	public UILabel coinsLabel;
	
	public GameObject modeunlockPopup;
	public GameObject unlockAllBtn;
	public GameObject restoreBtn;
	public GameObject FunlockSprite;
	public GameObject KidslockSprite;
	public GameObject InvinciblelockSprite;
	public GameObject FreelockSprite;
	public GameObject FreeSprite;
	
	

	void Start () 
	{


		// For example, with unlockLevelsArrays[0] at 6, slot 1 is unlocked here. Because the flag
		// is checked first, this happens only while the slot is still false, and the value is not
		// saved in this class.
		if(!UserPrefs.modesUnlockArray[1] && UserPrefs.unlockLevelsArrays[0] > 5)
		{
			UserPrefs.modesUnlockArray[1] = true;
			RefreshStatus();
			modeunlockPopup.SetActive(true);
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODEUNLOCKED);
			
		}

    }
	/// <summary>
	/// Awake runs before Start, so the popup is hidden first and Start can show it again.
	/// </summary>
	void Awake () 
	{
		modeunlockPopup.SetActive(false);
		RefreshStatus();
	}

	public void RefreshStatus()
	{

   

		// Once everything is unlocked, the unlock-all and restore buttons are hidden. They are not
		// shown again here.
		if(UserPrefs.isAllUnlocked)
		{
			unlockAllBtn.SetActive(false);
			restoreBtn.SetActive(false);
		}
		
		if(UserPrefs.modesUnlockArray[1])
		{
			FreelockSprite.SetActive(false);
			FreeSprite.SetActive(true);
		}
	}
	
	void Update ()
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString();
		
	}
	
	
	//Secondary Functions
	public void Play()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Play");
        SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
        // The click sound is played directly through SoundManager rather than through
        // GameManager.ChangeState.
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.gamePlayEffectsSource.PlayOneShot(SingeltonBase<SoundManager>.Instance.buttonClickSound);

        }

    }
	
	public void ShowSettings()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Settings");
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.LEVELSETTINGS);
	}

	
	public void ShowSharePanel()
	{
		// isSharePanelShown makes this button a toggle. CloseSharePanel resets the same flag, so
		// the next press opens the panel again.
		if(!isSharePanelShown)
		{
			socialPanel.SetActive(true);
			SocialBtn.GetComponentInChildren<UISprite>().spriteName = "share-p";
			
			
			isSharePanelShown =true;
		}
		else
		{
			
			socialPanel.SetActive(false);
			SocialBtn.GetComponentInChildren<UISprite>().spriteName = "share-up";
			isSharePanelShown =false;
		}
		
	}
	public void CloseSharePanel()
	{
		
		socialPanel.SetActive(false);
		SocialBtn.GetComponentInChildren<UISprite>().spriteName = "share-up";
		isSharePanelShown =false;
		
	}
	public void ShowShopMenu()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Shop");
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.STORE);
	}

	public void MoreGames()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:MoreGames");
		// Chooses the Amazon store link or the Play store search link based on the build flag.
		if(UserPrefs.isAmazonBuild)
		{
			Application.OpenURL ("amzn://apps/android?s=com.ralvilia");
		}
		else
		{
			Application.OpenURL ("market://search?q=ralvilia");
		}
	}
	
	public void Fb(){
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Facebook");
		Application.OpenURL ("https://www.facebook.com/CalneLor-LLC-168909423624771/");
	}
	public void Tweet()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Twitter");
		Application.OpenURL ("https://twitter.com/CalneLor11");
	}
	private void socialBtnAction(bool isPressed)
	{
		if(isPressed)
		{
			SocialBtn.GetComponentInChildren<UISprite>().spriteName = "share-p";
			iTween.MoveTo(socialPanel, iTween.Hash("y", socialPanel.transform.position.y - 0.8f, "time", 0.4, "easetype", iTween.EaseType.easeInOutCubic));
		}
		else
		{

    		SocialBtn.GetComponentInChildren<UISprite>().spriteName = "share-up";
	    	iTween.MoveTo(socialPanel, iTween.Hash("y", socialPanel.transform.position.y + 0.8f, "time", 0.4, "easetype", iTween.EaseType.easeInOutCubic));
		}
	}


	public void NormalModeClicked()
	{
		// Normal mode has no unlock check and always opens.
		Constants.GameMode = Constants.GAME_MODE.JUST_DRIVING;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:NormalMode");
		
		SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.gamePlayEffectsSource.PlayOneShot(SingeltonBase<SoundManager>.Instance.buttonClickSound);

        }

    }

	public void FunModeClicked()
	{
        // Fun mode is gated by slot 2.
        if (UserPrefs.modesUnlockArray[2])
		{
			Constants.GameMode = Constants.GAME_MODE.MEM_MODE;
			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:FunMode");
			
			SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.gamePlayEffectsSource.PlayOneShot(SingeltonBase<SoundManager>.Instance.buttonClickSound);

            }
        }
		else
		{
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKMODES);
			// ChangeState is called before the requested mode is stored.
			UnlockModesEventListner.mode = Constants.GAME_MODE.MEM_MODE;
		}
	}

	public void FreeModeClicked()
	{
		
		// Free mode and Kids mode both read slot 1, so unlocking one unlocks both.
		if(UserPrefs.modesUnlockArray[1])
		{
			Constants.GameMode = Constants.GAME_MODE.DESTRUCTION_MODE;
			SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:FreeMode");
			
			SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.gamePlayEffectsSource.PlayOneShot(SingeltonBase<SoundManager>.Instance.buttonClickSound);

            }
        }
		else
		{
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKMODES);
			UnlockModesEventListner.mode = Constants.GAME_MODE.DESTRUCTION_MODE;
		}
	}

	public void KidsModeClicked()
	{
        if (UserPrefs.modesUnlockArray[1])
        {
            Constants.GameMode = Constants.GAME_MODE.ENDLESS_MODE;
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:KidsMode");
            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.gamePlayEffectsSource.PlayOneShot(SingeltonBase<SoundManager>.Instance.buttonClickSound);

            }
        }
        else
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKMODES);
            UnlockModesEventListner.mode = Constants.GAME_MODE.ENDLESS_MODE;
        }
	}
	
	public void InvincibleModeClicked()
	{
        // Invincible mode is gated by slot 3.
        if (UserPrefs.modesUnlockArray[3])
        {
            Constants.GameMode = Constants.GAME_MODE.UNLIMITED_TYRE;
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:InvincibleMode");
            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.gamePlayEffectsSource.PlayOneShot(SingeltonBase<SoundManager>.Instance.buttonClickSound);

            }
        }
        else
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKMODES);
            UnlockModesEventListner.mode = Constants.GAME_MODE.UNLIMITED_TYRE;
        }
	}


	public void onClickRestore()
	{
		// Restore and unlock-all both do nothing once isAllUnlocked is set.
		if(!UserPrefs.isAllUnlocked)
		{
			SingeltonBase<GameManager>.Instance.Restore();
		}
	}
	
	
	public void onClickUnlockAll()
	{
		if(!UserPrefs.isAllUnlocked)
		{
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKALL);
		}
	}
	
	
	public void onClickQueryInventory()
	{
	}
	
	public void onClickCross()
	{
		// Hides the popup only if it is active.
		if(modeunlockPopup.activeSelf)
		{
			modeunlockPopup.SetActive(false);
		}
	}
	
}
