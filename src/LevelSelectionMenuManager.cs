/*
 * Runs the level selection screen. Start resumes muted music when sound is on, picks a graphics
 * quality from device memory, and then shows the eight-level panel that holds the highest unlocked
 * level of the first episode, scrolling toward the current level. The left and right buttons cycle
 * through panels with wraparound and slide the new panel in. Update copies the coin total every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionMenuManager : MonoBehaviour {
	
	public GameObject[] panels;
	public Text coinsLabel;
	int currentPanel;
	int levelsPerPanel = 8;
	public UIScrollView dragPanel;
	void Start () 
	{
		// Play Sound from here as we remove music main menu
		
		if(UserPrefs.isSound)
		{
			// Playback restarts only if the source was muted, so a track that is already playing
			// is not restarted.
			if(SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource> ().mute)
			{
				SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource> ().mute = false;
				SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource> ().Play ();
			}
		}

		if (!UserPrefs.qualitySet) {
			// Picks a default quality tier from device memory in MB.
			if(SystemInfo.systemMemorySize < 500)
			{
				UserPrefs.qualityLevel=1;
			}else if(SystemInfo.systemMemorySize < 1550){
				UserPrefs.qualityLevel=2;
			}else if(SystemInfo.systemMemorySize < 2000){
				UserPrefs.qualityLevel=3;
			}else if(SystemInfo.systemMemorySize >= 2000){
				UserPrefs.qualityLevel=4;
			}else
			{
				UserPrefs.qualityLevel=1;
			}
				// Tiers 1 and 2 use quality index 0, and tiers 3 and 4 use index 5. For example,
				// 1024 MB gives tier 2 and index 0. qualitySet is stored only in the high branch,
				// so lower tiers run this choice again on every Start.
				if (UserPrefs.qualityLevel <= 2) {
					QualitySettings.SetQualityLevel (0);
				}
				if (UserPrefs.qualityLevel >= 3) {
					QualitySettings.SetQualityLevel (5);
					UserPrefs.qualitySet = true;
				}
		}
        RefreshStatus();
    }
	
	
	
	public void RefreshStatus()
	{
		if (UserPrefs.unlockLevelsArrays [0] == 24) {
		}
		
		
		// Integer division picks the panel. With 17 levels unlocked, (17-1)/8 = 2, so the third
		// panel shows; with 8 unlocked, panel 0 shows.
		currentPanel = (UserPrefs.unlockLevelsArrays[0]-1)/levelsPerPanel;
		for(int i = 0; i < panels.Length; i++)
		{
			if(i == currentPanel)
			{
				panels[i].SetActive(true);
			}
			else
			{
				panels[i].SetActive(false);
			}
		}
		if(UserPrefs.currentLevel > 4 && UserPrefs.currentLevel < 16)
		{
			// For levels 5 to 15 the scroll view moves left 210 units for each level past 2. Level
			// 6 moves it by -840.
			dragPanel.MoveRelative(new Vector3(-(UserPrefs.currentLevel - 2) * 210 ,0,0));
        }
		else if(UserPrefs.currentLevel >= 16)
        {
        }
	}
	
	
	void Update () 
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString();
	}
	
	
	public void Back()
	{
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
		
		SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
	}
	
	public void Shop()
	{
		Resources.UnloadUnusedAssets();
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.STORE);
	}
	public void UnlockAllLevels()
	{
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKALLLEVELS);

	}
	
	public void LeftPanel()
	{
		
		panels[currentPanel].SetActive(false);
		// Wraps from the first panel to the last.
		currentPanel = currentPanel == 0 ? currentPanel = panels.Length-1 : --currentPanel;
		panels[currentPanel].SetActive(true);
		
		// The position is reset before MoveFrom, so the panel starts 700 units to the left and
		// eases back to the centre over 1.3 s.
		panels[currentPanel].transform.localPosition = new Vector3(0,0,0);
		
		iTween.MoveFrom(panels[currentPanel],iTween.Hash("x",-700,"time",1.3f,"isLocal",true,"easeType",iTween.EaseType.easeOutCubic));
		
	}
	
	public void RightPanel()
	{
		panels[currentPanel].SetActive(false);
		// Wraps from the last panel back to the first.
		currentPanel = currentPanel == panels.Length-1 ? currentPanel = 0 : ++currentPanel;
		panels[currentPanel].SetActive(true);
		
		panels[currentPanel].transform.localPosition = new Vector3(0,0,0);
		
		iTween.MoveFrom(panels[currentPanel],iTween.Hash("x",700,"time",1.3f,"isLocal",true,"easeType",iTween.EaseType.easeOutCubic));
		
	}
	
}
