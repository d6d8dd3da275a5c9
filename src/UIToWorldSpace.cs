using UnityEngine;

public class UIToWorldSpace : MonoBehaviour {
	
	public Transform target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Viewport coordinates run 0 to 1 across the screen, with z as distance from the camera.
		transform.position = Camera.main.WorldToViewportPoint (target.position);
	}
}
