// Stand-in for the SteeringWheel UI control: the wheel turns with a horizontal mouse/touch drag and returns to centre when let go.
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
	public float maximumSteeringAngle = 200f;
	public float wheelReleasedSpeed = 350f;   // degrees per second back to centre
	float angle;
	float pressX;
	bool pressed;

	public float GetInput()
	{
		return angle / maximumSteeringAngle;
	}

	public float GetAngle()
	{
		return angle;
	}

	public bool isPressed()
	{
		return pressed;
	}

	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			if (!pressed)
			{
				pressed = true;
				pressX = Input.mousePosition.x - angle * Screen.width / 360f;
			}
			// Dragging across the whole screen turns the wheel a full turn.
			angle = Mathf.Clamp((Input.mousePosition.x - pressX) * 360f / Screen.width, -maximumSteeringAngle, maximumSteeringAngle);
		}
		else
		{
			pressed = false;
			angle = Mathf.MoveTowards(angle, 0f, wheelReleasedSpeed * Time.deltaTime);
		}
	}
}
