/*
 * Drives the game through Host with scripted mouse, key, tap, drive and wait commands, then checks
 * the state of scene objects and components. Each test starts the host on a new temporary folder,
 * either directly or through Level, which also marks the tutorial as shown, opens the first level
 * and waits four seconds. SavedPrefsAndScreenShapeTheMenus starts twice on the same folder so that
 * saved prefs are read back. G finds objects by name in EngineHost.Objects, ignoring a "(Clone)"
 * suffix and taking the last match.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	static GameObject G(string name) => EngineHost.Objects.Last(g => g.name.Replace("(Clone)", "") == name);
	static float Yaw => G("Vehicle").transform.localEulerAngles.y;
	static string Text(string name) => G(name).GetComponent<UILabel>().text;

	/// <summary>
	/// The pointer is held still at the end point for hold seconds before release, so each drag has
	/// both a length and a held time.
	/// </summary>
	static void Drag(float x0, float y0, float x1, float y1, float hold)
	{
		Host.Do("mouse " + x0 + " " + y0 + " down");
		Host.Do("mouse " + x1 + " " + y1);
		Host.Do("wait " + hold);
		Host.Do("mouse " + x1 + " " + y1 + " up");
	}

	static void Level()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		UserPrefs.isTutorialShown = true;
		Host.Do("tap MainMenu Play");
		Host.Do("tap 1 OnClick");
		Host.Do("wait 4");
	}

	[Fact]
	public void MiddleDragTurnsTheVehicleWhichCoastsDown()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		float yaw = Yaw, released;
		// These three drags must not turn the vehicle: one moves only 3 pixels, one starts at x
		// 100, and one runs along y 700 instead of the middle row.
		Drag(640, 360, 637, 360, 0.2f);
		Drag(100, 360, 180, 360, 0.2f);
		Drag(640, 700, 400, 700, 0.2f);
		Assert.Equal(yaw, Yaw, 3);
		// A 200-pixel drag held for 0.5 s turns 40 to 55 degrees, then the vehicle coasts: 80 to
		// 91 more in the next second, 95 to 115 over the next three, and none in the last second;
		// DeltaAngle keeps each difference correct across the 0/360 wrap.
		Drag(640, 360, 440, 360, 0.5f);
		Assert.InRange(Mathf.DeltaAngle(yaw, released = Yaw), 40, 55);
		Host.Do("wait 1");
		Assert.InRange(Mathf.DeltaAngle(released, released = Yaw), 80, 91);
		Host.Do("wait 3");
		Assert.InRange(Mathf.DeltaAngle(released, released = Yaw), 95, 115);
		Host.Do("wait 1");
		Assert.Equal(released, Yaw, 3);
	}

	[Fact]
	public void UpAndDownDragsTiltTheCameraWithinItsLimits()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		float yaw = Yaw;
		Transform cam = G("MainCamera").transform;
		// A long drag down tilts the camera only to about 6.4 degrees; after it is set to 1
		// degree, a drag up stops at about 0.49, and neither drag may change the vehicle's yaw.
		Drag(640, 360, 640, 560, 4);
		Assert.InRange(cam.eulerAngles.x, 6.39f, 6.42f);
		cam.eulerAngles = new Vector3(1, 0, 0);
		Drag(640, 360, 640, 160, 2);
		Assert.InRange(cam.eulerAngles.x, 0.48f, 0.5f);
		Assert.Equal(yaw, Yaw, 3);
	}

	[Fact]
	public void CarStandTurnsTenDegreesASecond()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		float y = G("CarStand").transform.eulerAngles.y;
		Host.Do("wait 2");
		Assert.Equal(y + 20, G("CarStand").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void SavedPrefsAndScreenShapeTheMenus()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Host.Start(folder);
		Assert.Equal("paint0", G("Body").GetComponent<MeshRenderer>().materials[0].name);
		Assert.True(G("AdNotice").activeSelf);
		Assert.Equal(1.3333f, Constants.XSCALE, 3);
		Assert.Equal(1.3333f, G("UIRoot").transform.localScale.x, 3);
		UserPrefs.currentVehicle = 2;
		UserPrefs.isIgnoreAds = true;
		UserPrefs.Save();
		// The second start reads the saved prefs back, so the body paint follows vehicle 2 and the
		// ad notice stays hidden.
		Host.Start(folder);
		Assert.Equal("paint2", G("Body").GetComponent<MeshRenderer>().materials[0].name);
		Assert.False(G("AdNotice").activeSelf);
	}

	[Fact]
	public void LabelHelpersFollowTheirLabels()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		UserPrefs.totalCoins = 750;
		Host.Do("tap MainMenu ShowSharePanel");
		Assert.Equal("750", Text("coinsShadow"));
		// With 150 characters the helper shows -10, a limit of 140 (140 - 150 = -10); the starting
		// 108 thus means the default text is 32 characters long.
		Assert.Equal("108", Text("CharactersLeft"));
		G("TweetText").GetComponent<UILabel>().text = new string('x', 150);
		// One 0.02 s step lets the helper pick up the new label text.
		Host.Do("wait 0.02");
		Assert.Equal("-10", Text("CharactersLeft"));
	}

	[Fact]
	public void KeyKWritesNumberedScreenShots()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Host.Start(folder);
		Host.Do("key K");
		Host.Do("wait 0.04");
		Host.Do("key K");
		Host.Do("wait 0.04");
		byte[] png = File.ReadAllBytes(folder + "/Desktop/testscreen-0.png");
		Assert.True(File.Exists(folder + "/Desktop/testscreen-1.png"));
		// Checks the first four bytes of the PNG signature and bytes 16 to 23, which in a PNG hold
		// the image width and height.
		Assert.Equal(new byte[] { 137, 80, 78, 71, 0, 0, 5, 0, 0, 0, 2, 208 }, png.Take(4).Concat(png.Skip(16).Take(8)));
	}

	[Fact]
	public void VehicleSoundOnlyInPlayWithSoundOn()
	{
		Level();
		AudioSource engine = G("EngineSound").GetComponent<AudioSource>();
		Assert.False(engine.mute);
		Host.Do("tap HUD onClickPauseButton");
		Assert.True(engine.mute);
		// Sound is turned off while paused, so the engine must stay muted after resuming even
		// though the state is back to GAMEPLAY.
		UserPrefs.isSound = false;
		Host.Do("tap PauseMenu onClickResume");
		Assert.Equal(GameManager.GameState.GAMEPLAY, SingeltonBase<GameManager>.Instance.GetCurrentGameState());
		Assert.True(engine.mute);
	}

	[Fact]
	public void ShakeJittersThenResetsTheCamera()
	{
		Level();
		Transform cam = G("MainCamera").transform;
		Assert.Equal(Quaternion.identity, cam.localRotation);
		Host.Do("tap MainCamera Shake");
		Assert.NotEqual(Quaternion.identity, cam.localRotation);
		Host.Do("wait 0.2");
		Assert.NotEqual(Vector3.zero, cam.localEulerAngles);
		// About 0.7 s after Shake the camera's local rotation is back at exactly zero.
		Host.Do("wait 0.5");
		Assert.Equal(Vector3.zero, cam.localEulerAngles);
	}

	[Fact]
	public void SurfaceDragGrowsToJustOverThreeAndDropsOnLeaving()
	{
		Level();
		Rigidbody bus = G("CityBus").GetComponent<Rigidbody>();
		Host.Do("drive -10 30");
		Host.Do("wait 0.02");
		// One step on the surface gives a drag between 0.5 and 3; after half a second it settles
		// at 3.1, and one step after stopping it drops to 0.1.
		Assert.InRange(bus.drag, 0.5f, 3);
		Host.Do("wait 0.5");
		Assert.Equal(3.1f, bus.drag, 4);
		Host.Do("drive 0 0");
		Host.Do("wait 0.02");
		Assert.Equal(0.1f, bus.drag);
	}

	[Fact]
	public void SceneObjectsStartAsTheirScriptsSay()
	{
		Level();
		GameObject parked = EngineHost.Objects.First(g => g.name == "ParkedCars");
		Assert.False(parked.activeSelf);
		Assert.DoesNotContain(EngineHost.Objects, g => g.name == "PositionIndicator" && g.activeSelf);
		GameObject[] people = EngineHost.Objects.Where(g => g.name == "Person(Clone)").ToArray();
		Assert.Equal(2, people.Length);
		// Each of the two people must have exactly one active child whose name starts with "Bag".
		Assert.All(people, p => Assert.Single(p.transform.Cast<Transform>(), t => t.name.StartsWith("Bag") && t.gameObject.activeSelf));
		Host.Do("drive 0 450");
		Assert.True(parked.activeSelf);
		// The name tag is placed where its target is seen: x and y across the screen, z its distance.
		Host.Do("wait 0.02");
		Vector3 tag = G("StandNameTag").transform.position;
		Assert.Equal(Camera.main.WorldToViewportPoint(G("CityBus").transform.position), tag);
		// A z above 1 means the bus is more than one unit in front of the camera.
		Assert.True(tag.z > 1);
	}

	[Fact]
	public void StandIndicationAnimatorStopsAfterOneAndAHalfSeconds()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		Host.Do("tap MainMenu Play");
		Host.Do("tap 1 OnClick");
		Host.Do("wait 0.1");
		Animator indication = G("BusStand1").transform.Find("Indication").GetComponent<Animator>();
		Assert.False(indication.gameObject.activeSelf);
		// Steps 0.02 s at a time until the indication is switched on, so the 1.5 s that follow are
		// timed from that moment.
		while (!indication.gameObject.activeSelf)
		{
			Host.Do("wait 0.02");
		}
		Host.Do("wait 1.4");
		Assert.True(indication.enabled);
		Host.Do("wait 0.1");
		Assert.False(indication.enabled);
	}

	[Fact]
	public void DebugInfoShowsTheSteeringWheel()
	{
		Level();
		Host.Do("mouse 640 360 down");
		Host.Do("mouse 740 360");
		Host.Do("wait 0.02");
		// A 100-pixel drag to the right gives an angle 200 times the input value (0.140625 × 200 =
		// 28.125); after release and a second's wait, both are back at 0.
		Assert.Equal("Input value: 0.140625 Angle value: 28.125 Pressed: True", Text("debugLabel"));
		Host.Do("mouse 740 360 up");
		Host.Do("wait 1");
		Assert.Equal("Input value: 0 Angle value: 0 Pressed: False", Text("debugLabel"));
	}
}
