/*
 * Rate-us prompt. Start hides the HUD, yes moves to the RATEUS state, and no records
 * RateUsNeverClicked and returns to the previous game state.
 */
using UnityEngine;

public class LevelEnjoyMenuEventListner : MonoBehaviour
{

	UIPanel hudPanel;
	// Use this for initialization
	void Start ()
	{
        SingeltonBase<SubMenusManager>.Instance.DisableHud();

	}


    


	// Update is called once per frame
	void Update ()
	{
	
	}

	public void onClickYes()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.RATEUS);
	}
	
	public void onClickNo()
	{
		UserPrefs.RateUsNeverClicked = true;
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
	}

}
