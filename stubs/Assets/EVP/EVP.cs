// Stand-in for Edy's Vehicle Physics: the vehicle manager (respawn, next vehicle), its camera controller and the vehicle audio.
using UnityEngine;

namespace EVP
{
	public class VehicleManager : MonoBehaviour
	{
		public Rigidbody[] vehicles = new Rigidbody[0];
		public int currentVehicle;
		public VehicleCameraController cameraController;

		// Puts the current vehicle at rest where the game saved the respawn pose.
		public void Respawn()
		{
			Rigidbody vehicle = vehicles[currentVehicle];
			vehicle.transform.position = UserPrefs.respawnPosition;
			vehicle.transform.rotation = UserPrefs.respawnRotation;
			vehicle.velocity = Vector3.zero;
			vehicle.angularVelocity = Vector3.zero;
		}

		public void SelectNextVehicle()
		{
			currentVehicle = (currentVehicle + 1) % vehicles.Length;
			if (cameraController)
			{
				cameraController.target = vehicles[currentVehicle].transform;
			}
		}
	}

	[System.Serializable]
	public class SmoothFollowSettings
	{
		public float distance = 10f;
		public float height = 5f;
		public float viewHeightRatio = 0.5f;
	}

	// Mode 0 follows the target from behind (smoothFollow); mode 1 stays where it is.
	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target;
		public int mode;
		public SmoothFollowSettings smoothFollow = new SmoothFollowSettings();

		public void NextCameraMode()
		{
			mode = (mode + 1) % 2;
		}

		void LateUpdate()
		{
			if (!target || mode != 0)
			{
				return;
			}
			transform.position = target.position - target.forward * smoothFollow.distance + Vector3.up * smoothFollow.height;
			transform.LookAt(target.position + Vector3.up * smoothFollow.height * smoothFollow.viewHeightRatio);
		}
	}

	public class VehicleAudio : MonoBehaviour
	{
		public void MuteSound(bool mute)
		{
			foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
			{
				source.mute = mute;
			}
		}
	}
}
