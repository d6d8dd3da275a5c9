/*
 * Raises the drag of a rigidbody whose root is tagged Player2 while it stays in this trigger, and
 * resets that drag to 0.1 on exit.
 */
using UnityEngine;

public class SurfaceManager : MonoBehaviour {

	public float surfaceType;
	// 1: is low.
	// 2: is normal.
	[System.NonSerialized]
	public float friction;
	Rigidbody body;
	// Use this for initialization
	void Start () {
		if (surfaceType == 1) {
			friction = 0.1f;
		}
		else if (surfaceType == 2) {
			friction = 0.5f;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider col) {
		if (col.transform.root.CompareTag("Player2")) {
			body = col.transform.root.GetComponent<Rigidbody> ();
		}
	}

	void OnTriggerStay (Collider col) {
		// Drag grows by friction each physics step until it exceeds 3; starting from 0.1 at 0.5
		// per step, it stops at 3.1. A surfaceType other than 1 or 2 leaves friction at 0.
		if (col.transform.root.CompareTag("Player2") && body.drag <= 3) {
			body.drag += friction;
		}
	}

	void OnTriggerExit (Collider col) {
		if (col.transform.root.CompareTag("Player2")) {
			body.drag = 0.1f;
		}	
	}
}
