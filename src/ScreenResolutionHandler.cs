/*
 * Stretches this object's x scale by the screen aspect over 4:3 and stores that factor in
 * Constants.XSCALE; 16:9 gives about 1.33.
 */
using UnityEngine;

public class ScreenResolutionHandler : MonoBehaviour {

	float defaultRatio = 1.33333333f;

	void Awake () {
		float currentRatio = (float)Screen.width / (float)Screen.height;
		Vector3 currentScale = transform.localScale;
		transform.localScale = new Vector3 (currentRatio/defaultRatio, currentScale.y, currentScale.z);
		Constants.XSCALE =  currentRatio/defaultRatio;
	}
}
