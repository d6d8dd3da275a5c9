/*
 * Turns this object each frame to face target, while one is set.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
	public Transform target;

	void Update ()
	{
		if (target) {
			transform.LookAt (target);
		}
	}
}
