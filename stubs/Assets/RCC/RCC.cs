// Stand-in for Realistic Car Controller's camera, settings and steering wheel UI.
using UnityEngine;

// The camera rig: follows the player's car from behind at the distance and height of its angle.
public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
	public int cameraAngle = 1;
	public float distance = 6f;
	public float height = 2f;

	public void ChangeCameraAngles(int angle)
	{
		cameraAngle = angle;
		distance = 4f + 2f * angle;
		height = 1f + angle;
	}

	void LateUpdate()
	{
		if (!playerCar)
		{
			RCC_CarControllerV3 car = FindObjectOfType<RCC_CarControllerV3>();
			if (!car)
			{
				return;
			}
			playerCar = car.transform;
		}
		transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
		transform.LookAt(playerCar);
	}
}

// A ScriptableObject in the asset; here plain data with one shared instance.
public class RCC_Settings
{
	public static RCC_Settings instance = new RCC_Settings();
	public bool useAccelerometerForSteering;
	public bool useSteeringWheelForSteering;
	public float gyroSensitivity = 2.5f;

	public static RCC_Settings Instance
	{
		get { return instance; }
	}
}

public class RCC_UISteeringWheelController : MonoBehaviour
{
}
