using System.Linq;
using UnityEngine;
using Xunit;

public class AssetTests
{
	static RCC_CarControllerV3 NewCar ()
	{
		EngineHost.Reset ();
		HUDMenuEventListner.isAccel = HUDMenuEventListner.isReverse = HUDMenuEventListner.isBrakePressed = false;
		HUDMenuEventListner.steerPressedTime = 0f;
		GameObject bus = new GameObject ("Bus");
		bus.AddComponent<Rigidbody> ();
		return bus.AddComponent<RCC_CarControllerV3> ();
	}

	[Fact]
	public void CarDrivesTurnsReversesAndBrakes ()
	{
		RCC_CarControllerV3 car = NewCar ();
		HUDMenuEventListner.isAccel = true;
		EngineHost.Run (2f);
		Vector3 p = car.transform.position;
		Assert.True (p.z > 3f && Mathf.Abs (p.x) < 0.01f);
		Assert.Equal (1f, car.gasInput);
		car.steerInput = 1f;
		EngineHost.Run (1f);
		Assert.True (car.transform.eulerAngles.y > 10f && car.transform.position.x > p.x);
		HUDMenuEventListner.isAccel = false;
		car.steerInput = 0f;
		HUDMenuEventListner.isBrakePressed = true;
		EngineHost.Run (2f);
		Assert.Equal (0f, car.gasInput);
		Assert.True (car.GetComponent<Rigidbody> ().velocity.magnitude < 0.01f);
		HUDMenuEventListner.isBrakePressed = false;
		car.ChangeGear (-1);
		HUDMenuEventListner.isReverse = true;
		EngineHost.Run (1f);
		Assert.True (Vector3.Dot (car.GetComponent<Rigidbody> ().velocity, car.transform.forward) < -1f);
	}

	[Fact]
	public void RespawnPutsTheVehicleBackAtRest ()
	{
		RCC_CarControllerV3 car = NewCar ();
		EVP.VehicleManager vm = new GameObject ("VM").AddComponent<EVP.VehicleManager> ();
		vm.vehicles = new[] { car.GetComponent<Rigidbody> () };
		UserPrefs.respawnPosition = new Vector3 (5f, 0f, 7f);
		UserPrefs.respawnRotation = Quaternion.Euler (0f, 90f, 0f);
		HUDMenuEventListner.isAccel = true;
		EngineHost.Run (1f);
		HUDMenuEventListner.isAccel = false;
		vm.Respawn ();
		Assert.Equal (new Vector3 (5f, 0f, 7f), car.transform.position);
		Assert.Equal (Vector3.zero, car.GetComponent<Rigidbody> ().velocity);
		Assert.True (Mathf.Abs (car.transform.eulerAngles.y - 90f) < 0.01f);
	}

	[Fact]
	public void TweensMoveOverTheirTime ()
	{
		EngineHost.Reset ();
		GameObject panel = new GameObject ("Panel");
		UIWidget widget = panel.AddComponent<UIWidget> ();
		iTween.MoveFrom (panel, iTween.Hash ("x", 10, "time", 1f, "isLocal", true));
		Assert.Equal (10f, panel.transform.localPosition.x);
		iTween.ValueTo (panel, iTween.Hash ("from", 1, "to", 0, "delay", 1, "time", 1, "onupdate", "set_alpha"));
		TweenScale scale = panel.AddComponent<TweenScale> ();
		scale.from = Vector3.zero;
		EngineHost.Run (0.5f);
		Assert.True (panel.transform.localPosition.x > 4f && panel.transform.localPosition.x < 6f);
		Assert.Equal (1f, widget.alpha);
		Assert.True (scale.enabled && panel.transform.localScale.x < 0.6f);
		EngineHost.Run (1f);
		Assert.Equal (0f, panel.transform.localPosition.x);
		Assert.True (widget.alpha > 0.4f && widget.alpha < 0.6f);
		Assert.False (scale.enabled);
		Assert.Equal (Vector3.one, panel.transform.localScale);
		EngineHost.Run (1f);
		Assert.Equal (0f, widget.alpha);
		Assert.Empty (panel.GetComponents<iTween> ());
	}
}
