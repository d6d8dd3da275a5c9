using UnityEngine;

public class MobileSelection : MonoBehaviour {

	
	public GameObject TSLow, TSHigh;
	public ManualCameraClipping MCC;
	// A reference of manual view port clipper. 
	public Camera camera;
	// Reference of camera. 
	public Rigidbody[] Rbodies;
	// Reference of rigidbodies as rigidbody array.

	public void StartSelection () {
	}
}
