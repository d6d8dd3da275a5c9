/*
 * Handles the two buttons of a buy-coins prompt. The yes button checks which game state the prompt
 * was opened from and closes the matching popup or menu by its tag. It then asks the shared
 * GameManager to enter that state and then STORE. The no button goes back to the previous state.
 * Every transition goes through GameManager.ChangeState with the button click sound.
 */
using UnityEngine;

public class LevelBuyCoinListener : MonoBehaviour
{
    public UILabel msgLabel;

    /// <summary>
    /// Coin amounts, largest first, paired by index with productIdentifiers: index 0 is 300000 and
    /// index 4 is 5000.
    /// </summary>
    int[] productIdentifiersAmount = new int[] { 300000, 125000, 50000, 20000, 5000 };
    string[] productIdentifiers = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each branch destroys a different object. For CRASHED and TIMEOVER it is the prompt itself,
    /// tagged LevelBuyCoin. For the three menus it is the menu object under its own tag.
    /// </summary>
    public void YesBtnOnBuyCoinClicked()
    {
        if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.CRASHED)
        {
            Destroy(GameObject.FindGameObjectWithTag("LevelBuyCoin"));
            Resources.UnloadUnusedAssets();
            // The order matters: the origin state is entered first and STORE second, so STORE is
            // reached from the state the prompt came from.
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.CRASHED);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.TIMEOVER)
        {
            Destroy(GameObject.FindGameObjectWithTag("LevelBuyCoin"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TIMEOVER);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.VEHICLESELECTIONMENU)
        {
            Destroy(GameObject.FindGameObjectWithTag("VehicleSelectionMenu"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.EPISODEMENU)
        {
            Destroy(GameObject.FindGameObjectWithTag("EpisodeMenu"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.EPISODEMENU);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.MODESELECTIONMENU)
        {
            Destroy(GameObject.FindGameObjectWithTag("ModeSelectionMenu"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODESELECTIONMENU);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else
        {
            // Any other origin skips the asset unload and passes the previous state back as read,
            // so unlisted states still reach STORE.
            Destroy(GameObject.FindGameObjectWithTag("LevelBuyCoin"));
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
    }
    /// <summary>
    /// Only changes state; this method destroys nothing.
    /// </summary>
    public void NoBtnOnBuyCoin()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());

    }
}
