/*
 * On every enable, lets the Animator run for 1.5 seconds and then disables it.
 */
using UnityEngine;
using System.Collections;

public class StartTween : MonoBehaviour {

	void OnEnable () {
		StartCoroutine (StartTweening ());
	}

	IEnumerator StartTweening () {
		yield return new WaitForSeconds (1.5f);
		GetComponent<Animator> ().enabled = false;
	}
}
