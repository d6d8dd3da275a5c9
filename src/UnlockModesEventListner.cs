using UnityEngine;

/// <summary>
/// The unlock-modes screen; mode is the locked mode the player tapped.
/// </summary>
public class UnlockModesEventListner : MonoBehaviour
{
	public static Constants.GAME_MODE mode;
	public UILabel msgLabel;

	// The mode is set just after the screen opens, so it is read here.
	void Start ()
	{
		msgLabel.text = mode + " locked";
	}
}
