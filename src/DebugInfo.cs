/*
 * Each frame, writes the steering wheel's current input, angle and pressed state into one debug
 * label.
 */
using UnityEngine;

public class DebugInfo : MonoBehaviour {

	public UILabel debugLabel;
	public SteeringWheel steeringWheelController;

	// Update is called once per frame
	void Update () {

		debugLabel.text = "Input value: " + steeringWheelController.GetInput() + " Angle value: " + steeringWheelController.GetAngle() + " Pressed: " + steeringWheelController.isPressed();

	}
}
