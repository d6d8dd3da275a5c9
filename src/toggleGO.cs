/*
 * Activates every listed object when a collider tagged Player2 enters this trigger; nothing here
 * deactivates them.
 */
using UnityEngine;

public class ToggleGO : MonoBehaviour {

	public GameObject[] objects;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag.Equals ("Player2")) {
			foreach (GameObject go in objects) {
				go.SetActive (true);
			}
		}
	}
}
