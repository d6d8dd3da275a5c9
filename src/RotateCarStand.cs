/*
 * Spins its object about Y at ten degrees per second.
 */
using UnityEngine;

public class RotateCarStand : MonoBehaviour {
	private float speed = 10;
	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate()
	{
 transform.Rotate(0, speed * Time.deltaTime, 0);

	}
}
