/*
 * Runs the settings screen. Each button writes a choice into UserPrefs, logs an analytics event,
 * and then calls a refresh method that swaps sprite names so the chosen option shows its selected
 * image. accelerometerFactor holds the controls (0 steer, 1 tilt, 2 touch), and resolution holds
 * the graphics level (0 high, 1 medium, 2 low). Start runs the same refresh methods so the screen
 * matches the saved values, and Update copies the coin total every frame. Only the sound toggle
 * calls UserPrefs.Save.
 */
using UnityEngine;

public class LevelSettingsMenuEventListner : MonoBehaviour 
{
	public UILabel coinsLabel;
	public GameObject soundBtn;
	public GameObject touchControl;
	public GameObject steerControl;
	public GameObject tiltControl;
	public GameObject high;
	public GameObject med;
	public GameObject low;
	
	void Start () 
	{
		SetSoundButtonState();
        InitializeControls();
        ChangeRes();
	}
	
	
	void OnDestroy () 
	{
	}
	
	
	void Update () 
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString();
		
	}
	
	public void ShowShopMenu()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Shop");
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.STORE);
	}
	
	/// <summary>
	/// Unloads unused assets before GameManager switches back to the main menu state.
	/// </summary>
	public void HideMenu()
	{
		Resources.UnloadUnusedAssets();
		
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.MAINMENU);
	}

	public void ChangeControlToSteer()
	{
		// The preference is written first because InitializeControls reads it to choose the
		// highlighted sprite.
		UserPrefs.accelerometerFactor=0;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SettingsMenu:Controls:Steer");
		InitializeControls ();
	}
	
	public void ChangeControlToTilt()
	{
		UserPrefs.accelerometerFactor=1;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SettingsMenu:Controls:Tilt");
		InitializeControls ();
	}
	
	public void ChangeControlToTouch()
	{
		UserPrefs.accelerometerFactor=2;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SettingsMenu:Controls:Touch");
		
		InitializeControls ();
	}
	
	public void ToggleSound()
	{
		// Muting enables the sound button's own UIPlaySound, and unmuting disables it. The sprite
		// is switched to match the new state.
		if(UserPrefs.isSound)
		{
			
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTESOUND); // Mute Sounds
			soundBtn.GetComponent<UIPlaySound>().enabled = true;
			UserPrefs.isSound = false;
			
			
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "of";
			
		}
		else
		{
			
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND); // Un mute Sounds
			UserPrefs.isSound = true;
			soundBtn.GetComponent<UIPlaySound>().enabled = false;
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "on";
		}
		
		// Saves the sound flag immediately; the control and graphics choices are not saved in this
		// class.
		UserPrefs.Save();
		
	}
	
	void SetSoundButtonState()
	{
		if(UserPrefs.isSound)
		{
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "on";
			
		}
		else
		{
			soundBtn.GetComponentInChildren<UISprite>().spriteName = "of";
			
		}
	}
	

	public void InitializeControls()
	{
		// Each branch sets all three sprites, so only the chosen control shows its "-p" image. Any
		// value outside 0 to 2 leaves the sprites as they were.
		if(UserPrefs.accelerometerFactor == 0)
		{
			steerControl.GetComponentInChildren<UISprite>().spriteName = "steering-p";
			tiltControl.GetComponentInChildren<UISprite>().spriteName = "tilt";
			touchControl.GetComponentInChildren<UISprite>().spriteName = "touch";

		}
		else if(UserPrefs.accelerometerFactor == 1)
		{
			tiltControl.GetComponentInChildren<UISprite>().spriteName = "tilt-p";
			touchControl.GetComponentInChildren<UISprite>().spriteName = "touch";
			steerControl.GetComponentInChildren<UISprite>().spriteName = "steering";
			
			
		}
		else if(UserPrefs.accelerometerFactor == 2)
		{
			touchControl.GetComponentInChildren<UISprite>().spriteName = "touch-p";
			steerControl.GetComponentInChildren<UISprite>().spriteName = "steering";
			tiltControl.GetComponentInChildren<UISprite>().spriteName = "tilt";
		}
	}
	
	public void ChangeRestoHigh() {
		UserPrefs.resolution=0;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SettingsMenu:Graphics:High");	
		ChangeRes();
	}
	
	public void ChangeRestoMed() {
		UserPrefs.resolution=1;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SettingsMenu:Graphics:Med");
		ChangeRes();
	}
	
	public void ChangeRestoLow() {
		UserPrefs.resolution=2;
		SingeltonBase<GAManager>.Instance.LogDesignEvent("SettingsMenu:Graphics:Low");
		ChangeRes();
	}
	
	
	public void ChangeRes() {
		// Like InitializeControls, each branch sets all three graphics sprites so that only one
		// shows its "on" image.
		if(UserPrefs.resolution==0){
			high.GetComponentInChildren<UISprite>().spriteName = "hign-on";
			med.GetComponentInChildren<UISprite>().spriteName = "medium-off";
			low.GetComponentInChildren<UISprite>().spriteName = "low-off";
		}
		else if(UserPrefs.resolution==1){
			high.GetComponentInChildren<UISprite>().spriteName = "high-off";
			med.GetComponentInChildren<UISprite>().spriteName = "medium-on";
			low.GetComponentInChildren<UISprite>().spriteName = "low-off";
		}
		else if(UserPrefs.resolution==2){
			high.GetComponentInChildren<UISprite>().spriteName = "high-off";
			med.GetComponentInChildren<UISprite>().spriteName = "medium-off";
			low.GetComponentInChildren<UISprite>().spriteName = "low-on";
		}
	}
	
	public void showPrivacyPolicy()
	{
		// Opens the privacy policy page in the device browser through Application.OpenURL.
		Application.OpenURL ("http://www.brilaro.com/privacy");
	}
	
}
