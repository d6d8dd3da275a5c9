using UnityEngine;

/// <summary>
/// Keeps the gameplay HUD and the one popup screen open at a time.
/// </summary>
public class SubMenusManager : SingeltonBase<SubMenusManager>
{
	// Optional backdrop that a popup can ask for; hidden again when the popup closes.
	public GameObject background;
	GameObject hud;
	GameObject popup;

	public void SetHud (GameObject newHud)
	{
		hud = newHud;
	}

	public void DisableHud ()
	{
		if (hud) {
			hud.SetActive (false);
		}
	}

	public void EnableHud ()
	{
		if (hud) {
			hud.SetActive (true);
		}
	}

	public void DestroyHud ()
	{
		if (hud) {
			Destroy (hud);
		}
	}

	public void EnableBackground ()
	{
		if (background) {
			background.SetActive (true);
		}
	}

	/// <summary>
	/// A state with a prefab at Resources "MenusNew/STATE" opens it in place of the current popup;
	/// GAMEPLAY and the two menus close the popup; any other state leaves it.
	/// </summary>
	public void ShowScreen (GameManager.GameState state)
	{
		Object screen = Resources.Load ("MenusNew/" + state);
		if (screen || state == GameManager.GameState.GAMEPLAY || state == GameManager.GameState.MAINMENU || state == GameManager.GameState.LEVELSELECTIONMENU) {
			if (popup) {
				Destroy (popup);
			}
			if (background) {
				background.SetActive (false);
			}
			popup = screen ? (GameObject)Instantiate (screen) : null;
		}
	}
}
