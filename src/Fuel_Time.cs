using UnityEngine;
using CityBus;

/// <summary>
/// The level's fuel timer on the HUD: runs in GAMEPLAY; when the level's totalTimeAllowed is used
/// up it switches itself off and the level fails. Revives set timePassed again.
/// </summary>
public class Fuel_Time : MonoBehaviour
{
	public float timePassed;

	void Update ()
	{
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () != GameManager.GameState.GAMEPLAY) {
			return;
		}
		timePassed += Time.deltaTime;
		float totalTime = CityBusLevelManager.instance.currentLevel.totalTimeAllowed;
		float timeLeft = Mathf.Max (totalTime - timePassed, 0f);
		HUDMenuEventListner hud = BusConductor.instance.hud;
		hud.fuelBar.fillAmount = timeLeft / totalTime;
		hud.timerLabel.text = Mathf.CeilToInt (timeLeft).ToString ();
		if (timeLeft <= 0f) {
			enabled = false;
			CityBusLevelManager.instance.LevelFail ();
		}
	}
}
