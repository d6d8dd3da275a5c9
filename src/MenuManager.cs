using UnityEngine;
using System.Collections;

/// <summary>
/// The menus scene's menus in order (main menu, level selection); going past the last one loads the
/// level.
/// </summary>
public class MenuManager : SingeltonBase<MenuManager>
{
	public GameObject[] menus;
	int currentMenu;

	protected override void Awake ()
	{
		base.Awake ();
		// Opens the menu that the current state names, e.g. level selection after leaving a level.
		if (menus != null) {
			OpenMenu (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.LEVELSELECTIONMENU ? 1 : 0);
		}
	}

	public void SwitchNextMenu ()
	{
		OpenMenu (currentMenu + 1);
	}

	public void SwitchPreviousMenu ()
	{
		OpenMenu (currentMenu - 1);
	}

	void OpenMenu (int index)
	{
		if (index >= menus.Length) {
			Instantiate (Resources.Load ("MenusNew/Loading"));
			return;
		}
		currentMenu = index;
		for (int i = 0; i < menus.Length; i++) {
			menus [i].SetActive (i == index);
		}
		SingeltonBase<GameManager>.Instance.ChangeState (index == 0 ? GameManager.GameState.MAINMENU : GameManager.GameState.LEVELSELECTIONMENU);
	}

	/// <summary>
	/// The loading screen loads the gameplay scene.
	/// </summary>
	public IEnumerator LoadScene (float delay)
	{
		yield return new WaitForSeconds (delay);
		Instantiate (Resources.Load ("MenusNew/Loading"));
	}
}
