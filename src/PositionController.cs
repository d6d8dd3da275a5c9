using UnityEngine;

public class PositionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hidden as soon as the scene starts; another script must re-activate it.
		gameObject.SetActive (false);
	}
}
