/*
 * Drives a minimap object in one of three roles. With isCamera or isPlayer it copies its target's
 * x, z and yaw in every late update; otherwise it is a blinking marker held inside the map
 * camera's view. The target comes from a coroutine that polls for a CityBus-tagged object, and the
 * map camera from a tag search that Invoke repeats until it succeeds.
 */
using UnityEngine;
using System.Collections;

public class MapHandler : MonoBehaviour {

	public bool isPlayer, isCamera;
	public Camera mapCamera;
	public Transform target;
	float Upperx;
	float Lowerx;
	float Upperz;
	float Lowerz;
	float Originalx;
	float Originalz;

	// Use this for initialization
	void Start () {

		if (isPlayer || isCamera) {
			StartCoroutine (FindTargetWithDelay ());
		}
		else {
			StartCoroutine (FindTargetWithDelay ());
			// A marker records its start position once, and RegularPlacement measures against it
			// every frame, so the marker moves only when the map view shrinks past that point.
			Originalx = transform.position.x;
			Originalz = transform.position.z;

			Invoke ("AssignMapCamera", 0.5f);
			StartCoroutine ("blinkit");
		}
	}

	public void AssignMapCamera () {
		GameObject mapCam =  GameObject.FindGameObjectWithTag ("MapCamera");
		if (mapCam) {
			mapCamera = mapCam.GetComponent<Camera> ();
		}
		else {
			// Retries every 0.2 seconds until a MapCamera-tagged object exists; until then
			// LateUpdate skips the marker branch.
			Invoke ("AssignMapCamera", 0.2f);
		}
	}

	IEnumerator FindTargetWithDelay () {
		yield return new WaitForSeconds (0.5f);
		GameObject bus = GameObject.FindWithTag ("CityBus");
		if (bus != null) {

			target = bus.transform;
			// Climbs while the parent is also tagged CityBus, so a tagged child resolves to its
			// outermost tagged ancestor.
			while (target.parent != null && target.parent.CompareTag ("CityBus")) {
				target = target.parent;
			}
		}
		if (bus == null) {
			// With no bus found, a fresh coroutine waits another 0.5 seconds and searches again,
			// repeating until one appears.
			StartCoroutine (FindTargetWithDelay ());
		}
	}
	
	void OnEnable() {
		if (!isPlayer && !isCamera) {
			StartCoroutine ("blinkit");
		}

		if (isCamera) {
			// On the first enable, FindTargetWithDelay (started by Start) replaces this Player2
			// target once it finds a bus.
			GameObject player = GameObject.FindGameObjectWithTag ("Player2");
			if (player != null) {
				target = player.transform;
			}
		}
	}

	void LateUpdate () {

		if (target != null) {
			if (isCamera) {
				transform.position = new Vector3 (target.position.x, transform.position.y, target.position.z);
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, target.eulerAngles.y, transform.localEulerAngles.z);
			}
			else if (isPlayer) {
				transform.position = new Vector3 (target.position.x, transform.position.y, target.position.z); 
				transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, target.eulerAngles.y, transform.localEulerAngles.z);
			}
			else {
				if (mapCamera) {
					// The box is the camera's orthographic half-size shrunk by 50; a camera at
					// x=100 with size 150 gives x limits of 0 to 200.
					Upperx = mapCamera.transform.position.x + (mapCamera.orthographicSize - 50);
					Lowerx = mapCamera.transform.position.x - (mapCamera.orthographicSize - 50);
					Upperz = mapCamera.transform.position.z + (mapCamera.orthographicSize - 50);
					Lowerz = mapCamera.transform.position.z - (mapCamera.orthographicSize - 50);
					RegularPlacement ();
				}
			}
		}
	}
	
	IEnumerator blinkit() {
		while (true) {
			yield return new WaitForSeconds (0.7f);
			GetComponent<Renderer> ().enabled = false;
			yield return new WaitForSeconds (0.4f);
			GetComponent<Renderer> ().enabled = true;
		}
	}

	void RegularPlacement () {
		// An axis whose start lies outside the box is moved onto the nearer edge, else back to its start.
		if (Originalx > Upperx) {
			transform.position = new Vector3(Upperx, transform.position.y, transform.position.z);
		}
		else if (Originalx < Lowerx) {
			transform.position = new Vector3(Lowerx, transform.position.y, transform.position.z);
		}
		else {
			transform.position = new Vector3(Originalx, transform.position.y, transform.position.z);
		}

		if (Originalz > Upperz) {
			transform.position = new Vector3(transform.position.x, transform.position.y, Upperz);
		}
		else if (Originalz < Lowerz) {
			transform.position = new Vector3(transform.position.x, transform.position.y, Lowerz);
		}
		else {
			transform.position = new Vector3(transform.position.x, transform.position.y, Originalz);
		}
	}
}
