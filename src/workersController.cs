/*
 * A CityBus collision sets the animator's isHit flag and destroys this object four seconds later.
 */
using UnityEngine;

public class workersController : MonoBehaviour {

	private Animator animator;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter (Collision collisionInfo) {
		if (collisionInfo.gameObject.CompareTag ("CityBus")) {
			HitonGround ();
		}
	}

	public void HitonGround () {
		// HitonGround is public and may run before Start, so the animator is fetched on demand.
		if (!animator) 
			animator = GetComponent<Animator>();

		animator.SetBool ("isHit", true);
		Invoke ("destroyme", 4f);
	}

	void destroyme () {
		Destroy (gameObject);
	}

	void resume () {
		animator.SetBool ("isHit", false);
	}
}
