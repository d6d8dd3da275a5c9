/*
 * Runs the pause menu. Start hides the HUD, shows the coin total, and syncs the sound icon and the
 * highlighted control scheme with UserPrefs. Control buttons store the scheme in
 * accelerometerFactor and redraw the icons; the sound toggle mutes or unmutes through GameManager
 * and saves. Restart, resume and exit each reset Time.timeScale to 1 and restore sound that was
 * muted via isAudioDisabled. OnDestroy restarts the vehicle sound if sound is on and shows the HUD
 * again.
 */
using UnityEngine;
using CityBus;

public class PauseMenuEventListner : MonoBehaviour
{

	public GameObject soundBtn;
	public GameObject touchControl;
	public GameObject steerControl;
	public GameObject tiltControl;
	public UILabel  totalCash;



	// Use this for initialization
	void Start ()
	{
	
		SingeltonBase<SubMenusManager>.Instance.DisableHud();
		totalCash.text = "Total Cash : " + UserPrefs.totalCoins;
		SetSoundButtonState ();
		InitializeControls ();
	}
	/// <summary>
	/// Sound is resumed only when it is enabled, so closing the menu with sound off keeps it
	/// silent.
	/// </summary>
	void OnDestroy()
	{
		if (UserPrefs.isSound == true) {
				
				SingeltonBase<SoundManager>.Instance.PlayVehicleSound ();
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.UNMUTESOUND);
		}
		SingeltonBase<SubMenusManager>.Instance.EnableHud();
	}
	public void ChangeControlToSteer()
	{
		// accelerometerFactor encodes the scheme: 0 is steering, 1 is tilt and 2 is touch.
		UserPrefs.accelerometerFactor = 0;
		InitializeControls ();

	}
	
	public void ChangeControlToTilt()
	{
		UserPrefs.accelerometerFactor = 1;
		InitializeControls ();
	}
	
	public void ChangeControlToTouch()
	{
		UserPrefs.accelerometerFactor = 2;
		InitializeControls ();
	}
	
	public void ToggleSound()
	{
		
		// The icon follows the flag, and the change is saved at once so it outlasts the menu.
		if (UserPrefs.isSound) {
			
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTESOUND);
			soundBtn.GetComponent<UIPlaySound>().enabled=true;
			UserPrefs.isSound = false;
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "of";
		} else {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
			UserPrefs.isSound = true;
			soundBtn.GetComponent<UIPlaySound>().enabled=false;
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "on";
		}
		UserPrefs.Save();
	}
    private void SetSoundButtonState()
	{
		if (UserPrefs.isSound) {
						
						soundBtn.GetComponentInChildren<UISprite>().spriteName = "on";
				} else {
						soundBtn.GetComponentInChildren<UISprite>().spriteName = "of";
				}
	}
	
	/// <summary>
	/// The selected scheme gets its -p sprite and the other two get their plain sprite. A value
	/// outside 0 to 2 leaves all icons as they are.
	/// </summary>
	public void InitializeControls()
	{
		if (UserPrefs.accelerometerFactor == 0) {
			steerControl.GetComponentInChildren<UISprite>().spriteName="steering-p";
			tiltControl.GetComponentInChildren<UISprite>().spriteName="tilt";
			touchControl.GetComponentInChildren<UISprite>().spriteName="touch";
		} 
		else if (UserPrefs.accelerometerFactor == 1) {
			tiltControl.GetComponentInChildren<UISprite>().spriteName="tilt-p";
			touchControl.GetComponentInChildren<UISprite>().spriteName="touch";
			steerControl.GetComponentInChildren<UISprite>().spriteName="steering";
		
		}
		else if (UserPrefs.accelerometerFactor == 2) {
			touchControl.GetComponentInChildren<UISprite>().spriteName="touch-p";
			steerControl.GetComponentInChildren<UISprite>().spriteName="steering";
			tiltControl.GetComponentInChildren<UISprite>().spriteName="tilt";
		}
	}
    #region Button Events
    /// <summary>
    /// Unlike the LoadScene coroutine used elsewhere, this spawns the Loading prefab from Resources
    /// after switching to LOADING. Levels 1 and 2 also log a tutorial restart.
    /// </summary>
    public void onClickRestart()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
			
		UserPrefs.Save();
		Time.timeScale = 1f;
		Resources.UnloadUnusedAssets();
		SingeltonBase<SubMenusManager>.Instance.DestroyHud();
		Resources.UnloadUnusedAssets();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
		if(UserPrefs.isAudioDisabled == true)
		{
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
		if(UserPrefs.currentLevel<3)
		{
			SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:TutorialLevel"+UserPrefs.currentLevel+":LevelRestart");
		}
		SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:RestartOnPause:Level" +UserPrefs.currentLevel);
		Instantiate (Resources.Load ("MenusNew/Loading"));
	}
	
	public void onClickResume()
	{
			
		UserPrefs.Save();
		Time.timeScale = 1f;
		// Returns to whatever state was active before pausing, with normal time speed restored
		// first.
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
		if(UserPrefs.isAudioDisabled == true)
		{
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}


	}

	public void onClickExit()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
			
		Time.timeScale = 1f;
		// The engine audio is silenced directly before the exit so it does not carry into the
		// menu.
		SingeltonBase<SoundManager>.Instance.vehicleEngineSoundSource.volume = 0;
		Resources.UnloadUnusedAssets();
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
		if(UserPrefs.isAudioDisabled == true)
		{
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}
    #endregion
}
