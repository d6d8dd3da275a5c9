/*
 * Drives one level button whose GameObject name is its one-based level number. Start and
 * RefreshStatus set the lock and selected markers from UserPrefs. OnClick either opens the chosen
 * level or raises an unlock or not-unlocked state through GameManager.
 */
using UnityEngine;
public class LevelSelectionMenuListnerNew : MonoBehaviour 
{  
	public GameObject lockedSprite;
	public GameObject SelectedSprite;
	public static int CurrentLevelClicked;

	void Start () 
	{
		// CurrentLevelClicked is static and shared by every button, so each button's Start resets
		// it to -1.
		CurrentLevelClicked = -1;
		RefreshStatus();
		
		
		if(UserPrefs.starsAgainstLevel[int.Parse(gameObject.name)-1] == 3) 
		{
			
		}
		else if(UserPrefs.starsAgainstLevel[int.Parse(gameObject.name)-1] == 2) 
		{
			
		}
		else if(UserPrefs.starsAgainstLevel[int.Parse(gameObject.name)-1] == 1) 
		{
		
		}

		if(UserPrefs.currentLevel == int.Parse(gameObject.name))
		{
			SelectedSprite.SetActive(true);
		}
		else
		{
			SelectedSprite.SetActive(false);
		}
	}


	public void RefreshStatus()
	{
		// unlockLevelsArrays holds the highest unlocked level for each episode. With 5 unlocked,
		// buttons 1 to 5 hide their lock. This method only hides the lock and never shows it
		// again.
		if(UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1] >= int.Parse(gameObject.name))
		{
			if (lockedSprite != null) {
				lockedSprite.SetActive(false);
			}

		}
	}


	void Update () {
		
	}
	
	
	void OnClick()
	{
		if (gameObject.CompareTag("btnLevel")) {
			
			
			CurrentLevelClicked = int.Parse(gameObject.name);
			
			if(UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] >= int.Parse(gameObject.name))
			{
				UserPrefs.currentLevel = int.Parse(gameObject.name);
				// levelEpisode is indexed from zero, so currentLevel must be set first; level 6
				// reads entry 5.
				UserPrefs.currentEnv = UserPrefs.levelEpisode [UserPrefs.currentLevel -1];
				SingeltonBase<GAManager>.Instance.LogDesignEvent("LevelSelectionMenu:Level" + UserPrefs.currentLevel + ":Selected");


				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);

				SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
				

			}
			else if(CurrentLevelClicked - 1 == UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1])
			{
				
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOCKEDLEVELUNLOCK);
			}
			
			else
			{
				
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELNOTUNLOCKED);
			}
		}
	}
}
