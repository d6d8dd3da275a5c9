using UnityEngine;

public class VehicleSound : MonoBehaviour {

	private bool isSoundOn;
	// Use this for initialization
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame so sound follows state and setting changes without events.
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState () == GameManager.GameState.GAMEPLAY && UserPrefs.isSound) {
			GetComponent <RCC_CarControllerV3> ().unMuteSounds ();
		}
		else {
			GetComponent<RCC_CarControllerV3>().muteSounds ();
		}
	}
}
