/*
 * Handles the out-of-coins dialog's three buttons. Home loads the menu scene by name, and no
 * closes the dialog and returns to the previous state. Store sends the player to STORE by way of
 * the state the dialog came from.
 */
using UnityEngine;
using UI;

public class LevelOutOfCoins : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	


	// Update is called once per frame
	void Update ()
	{
	
	}

	public void HomeButton()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.MAINMENU);
		Application.LoadLevel ("MenusScene");
	}

	public void No()
	{
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
		
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
	}

	/// <summary>
	/// Mirrors the buy-coin prompt. For CRASHED and TIMEOVER this dialog is destroyed; for the
	/// episode and mode menus the menu under its tag is destroyed instead. Each of these branches
	/// re-enters the origin state before STORE.
	/// </summary>
	public void StoreButton()
	{
		SingeltonBase<GAManager>.Instance.LogDesignEvent ("MainMenu:Shop");
		if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.CRASHED) {
			Destroy (gameObject);
			Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.CRASHED);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);

		}		
		else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.TIMEOVER) {
			Destroy (gameObject);
			Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TIMEOVER);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
		else if(SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.VEHICLESELECTIONMENU)
		{
			// The vehicle selection menu is kept: the current state is set directly rather than
			// through ChangeState, and nothing is destroyed or unloaded.
			SingeltonBase<GameManager>.Instance.SetCurrentGameState(GameManager.GameState.VEHICLESELECTIONMENU);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
		else if(SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.EPISODEMENU)
		{
			Destroy(GameObject.FindGameObjectWithTag("EpisodeMenu"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.EPISODEMENU);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
		else if(SingeltonBase<GameManager>.Instance.GetPreviousGameState () == GameManager.GameState.MODESELECTIONMENU)
		{
			Destroy(GameObject.FindGameObjectWithTag("ModeSelectionMenu"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODESELECTIONMENU);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
		else {
			// Unlisted origins destroy the dialog and go straight to STORE without re-entering the
			// previous state.
			Destroy (gameObject);
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
	}
}
