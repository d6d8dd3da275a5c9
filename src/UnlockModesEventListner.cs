using UnityEngine;

/// <summary>
/// The unlock-modes screen; mode is the locked mode the player tapped.
/// </summary>
public class UnlockModesEventListner : MonoBehaviour
{
	public static Constants.GAME_MODE mode;
}
