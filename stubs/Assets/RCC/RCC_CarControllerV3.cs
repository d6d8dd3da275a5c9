// Stand-in for Realistic Car Controller's RCC_CarControllerV3: the vehicle, driving its Rigidbody from its inputs and the HUD's touch input, and showing its gear and rpm on the HUD.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float gasInput;
	public float brakeInput;
	public float steerInput;
	// 1 and up drive forward, -1 is reverse.
	public int currentGear = 1;
	public float maxspeed = 60f;       // km/h
	public float acceleration = 3f;    // m/s per second at full gas
	public float brakeDeceleration = 4f;  // m/s per second at full brake (a bus)
	public float rollingDeceleration = 0.5f;
	public float steerAngle = 35f;     // degrees at full steer
	public float wheelBase = 6f;
	bool touchGas;
	Rigidbody rb;
	HUDMenuEventListner hud;

	public void ChangeGear(int gear)
	{
		currentGear = gear;
	}

	public void muteSounds()
	{
		MuteAll(true);
	}

	public void unMuteSounds()
	{
		MuteAll(false);
	}

	void MuteAll(bool mute)
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
		{
			source.mute = mute;
		}
	}

	void FixedUpdate()
	{
		// The HUD pedals (forward or, in back drive, reverse) hold the gas while pressed and pick the direction, as an automatic gearbox would.
		bool touch = HUDMenuEventListner.isAccel || HUDMenuEventListner.isReverse;
		if (touch || touchGas)
		{
			gasInput = touch ? 1f : 0f;
		}
		if (touch)
		{
			currentGear = HUDMenuEventListner.isReverse ? -1 : 1;
		}
		touchGas = touch;
		float brake = HUDMenuEventListner.isBrakePressed ? 1f : brakeInput;
		float touchSteer = HUDMenuEventListner.steerPressedTime;
		float steer = Mathf.Clamp(Mathf.Abs(steerInput) > Mathf.Abs(touchSteer) ? steerInput : touchSteer, -1f, 1f);

		if (!rb)
		{
			rb = GetComponent<Rigidbody>();
		}
		if (!rb || rb.isKinematic)
		{
			return;
		}
		float dt = Time.fixedDeltaTime;
		// Signed speed along the bus, in m/s.
		float v = Vector3.Dot(rb.velocity, transform.forward);
		v = Mathf.MoveTowards(v, (currentGear < 0 ? -1f : 1f) * maxspeed / 3.6f, Mathf.Clamp01(gasInput) * acceleration * dt);
		v = Mathf.MoveTowards(v, 0f, (Mathf.Clamp01(brake) * brakeDeceleration + rollingDeceleration) * dt);
		// Yaw rate of a car of this wheel base at this speed and steer angle.
		float yawRate = v * Mathf.Tan(steer * steerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg;
		transform.Rotate(0f, yawRate * dt, 0f);
		rb.velocity = transform.forward * v + Vector3.up * rb.velocity.y;
		// The dashboard: the gear, and the engine turning from 800 rpm at rest to 6000 at top speed.
		if (!hud)
		{
			hud = FindObjectOfType<HUDMenuEventListner>();
		}
		if (hud)
		{
			hud.UpdateGearAndRPM(currentGear, (int)(800f + Mathf.Abs(v) * 3.6f / maxspeed * 5200f));
		}
	}
}
