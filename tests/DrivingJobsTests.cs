/*
 * Drives whole levels through the text-command Host, covering the tutorial, touch and tilt
 * controls, gears, the brake bar, the horn and camera, respawn, the vehicle switches and the
 * seat-belt scoring. Play starts each test on a fresh data folder and polls until the HUD exists,
 * and Drive then waits out the countdown. Do sends commands, requires each one to return an empty
 * string, and returns a "show" snapshot for text checks. Other checks read static vehicle status,
 * HUD statics, the bus Rigidbody and recorded analytics events.
 */
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class DrivingJobsTests
{
	HUDMenuEventListner hud;
	/// <summary>
	/// The vehicle status lives in a static, so it can be read without going through the HUD.
	/// </summary>
	WheelControllerGenericNew.VehicleStatus Status => WheelControllerGenericNew.curStatus;
	/// <summary>
	/// The bus is the HUD's target car, so this is only valid after Play has set hud.
	/// </summary>
	Rigidbody Bus => hud.target.GetComponent<Rigidbody>();

	// From the main menu into a level; returns in the frame its HUD appears.
	void Play(int level, bool tutorialSeen = true)
	{
		// These prefs are set after Host.Start, so they change what the running game reads in
		// memory, not what it loads from disk.
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		UserPrefs.isTutorialShown = tutorialSeen;
		UserPrefs.unlockLevelsArrays[0] = level;
		// Events are cleared so the analytics asserts only see events from this level start.
		GameAnalytics.events.Clear();
		Do("tap MainMenu Play");
		Do("tap " + level + " OnClick");
		// Polls one 0.02 s wait at a time, so hud is set in the first frame that has a HUD.
		while ((hud = Object.FindObjectOfType<HUDMenuEventListner>()) == null)
		{
			Do("wait 0.02");
		}
	}

	// A level past its countdown, the engine on.
	void Drive(int level = 1)
	{
		Play(level);
		// A 3.5 s wait passes the countdown, whose "GO!" shows by about 3.1 s in the tutorial
		// test.
		Do("wait 3.5");
	}

	static string Do(params string[] lines)
	{
		foreach (string l in lines)
		{
			Assert.Equal("", Host.Do(l));
		}
		// With no arguments, Do just returns the current screen snapshot.
		return Host.Do("show");
	}

	[Fact]
	public void FirstStartShowsTheTutorialThenTheControls()
	{
		Play(1, false);
		// At 2.1 s the countdown still shows "Ready!", the tutorial is already open, and the
		// engine is off until "GO!".
		string s = Do("wait 2.1");
		Assert.Contains("\ncountDown \"Ready!\"", s);
		Assert.Contains("\nTutorial1 \"Welcome", s);
		Assert.Contains("\nSkipbtn", s);
		Assert.False(Status.engine);
		s = Do("wait 1");
		Assert.Contains("\ncountDown \"GO!\"", s);
		Assert.True(Status.engine);
		// Three taps from Tutorial1 land on Tutorial4, and a snapshot lists only the current page,
		// so Tutorial3 is absent.
		s = Do("tap HUD OnClickNextTutorial", "tap HUD OnClickNextTutorial", "tap HUD OnClickNextTutorial");
		Assert.Contains("\nTutorial4 ", s);
		Assert.DoesNotContain("Tutorial3", s);
		Assert.Contains("\nNextBtn", s);
		s = Do("tap HUD OnClickNextTutorial");
		Assert.Contains("\nTutorial5 ", s);
		Assert.Contains("\nClosebtn", s);
		Assert.DoesNotContain("NextBtn", s);
		Assert.DoesNotContain("AccelerateBtn", s);
		// Closing the last page brings in the driving controls and marks the tutorial as seen.
		s = Do("tap HUD OnClickNextTutorial");
		Assert.Contains("\nAccelerateBtn", s);
		Assert.Contains("\nPauseBtn", s);
		Assert.DoesNotContain("Tutorial", s);
		Assert.True(UserPrefs.isTutorialShown);
		// Level 1 has no traffic; the test for later starts shows traffic from level 4.
		Assert.Null(GameObject.Find("TrafficCar"));
		Assert.Contains("design Gameplay:TutorialLevel1:TutorialStart", GameAnalytics.events);
		Assert.Contains("design Gameplay:LevelStart:Level1", GameAnalytics.events);
		Assert.Contains("progression Start indoor:LevelStart:Level1 0", GameAnalytics.events);
	}

	[Fact]
	public void SkippedTutorialShowsTheLevelInfoAndItsCloseGivesTheControls()
	{
		Play(1, false);
		string s = Do("wait 4", "tap HUD OnClickSkipTutorial");
		Assert.Contains("\nStartTutorialText", s);
		Assert.DoesNotContain("Tutorial1", s);
		Assert.DoesNotContain("AccelerateBtn", s);
		s = Do("tap HUD OnClickStartTutorialClose");
		Assert.Contains("\nAccelerateBtn", s);
		Assert.DoesNotContain("StartTutorialText", s);
	}

	[Fact]
	public void LaterStartsGiveTheControls25SecondsAfterTheHudAndTrafficFromLevel4()
	{
		Play(4);
		// With the tutorial already seen, the controls appear between 2.4 s and 2.6 s after the
		// HUD, with no tutorial in between.
		string s = Do("wait 2.4");
		Assert.DoesNotContain("AccelerateBtn", s);
		Assert.DoesNotContain("Tutorial1", s);
		Assert.Contains("\nAccelerateBtn", Do("wait 0.2"));
		Assert.NotNull(GameObject.Find("TrafficCar"));
		Assert.Contains("design Gameplay:NewTutorialLevel4:TutorialAlreadyShown", GameAnalytics.events);
		Assert.Contains("progression Start indoor:LevelStart:Level4 0", GameAnalytics.events);
		// Level 3 also gets its controls by 2.6 s but has no traffic, which sets the traffic
		// threshold at level 4.
		Play(3);
		Assert.Contains("\nAccelerateBtn", Do("wait 2.6"));
		Assert.Null(GameObject.Find("TrafficCar"));
	}

	[Fact]
	public void TouchPedalsDriveAndSteerTheBusAndTheSpeedLabelFollows()
	{
		Drive();
		Do("tap HUD onPressAccelerateForward true", "wait 2");
		float v = Bus.velocity.magnitude;
		Assert.True(v > 3);
		// The label shows velocity times 3, cut to an int, so a speed of 4.5 gives "13".
		Assert.Contains("\nspeedLabel \"" + (int)(v * 3) + "\"", Do());
		Do("tap HUD onPressTurnLeft true", "wait 1", "tap HUD onReleaseTurnLeft");
		// DeltaAngle maps the yaw into -180..180, so a left turn reads as a negative angle between
		// -90 and -1.
		Assert.InRange(Mathf.DeltaAngle(0, Bus.transform.eulerAngles.y), -90, -1);
		Do("tap HUD onReleaseAccelerateForward", "tap HUD onPressBrake true");
		Assert.Contains("\nspeedLabel \"0\"", Do("wait 2", "tap HUD onReleaseBrake"));
		// Two seconds of braking with no throttle bring the bus to a full stop, and the label
		// reads "0".
		Assert.Equal(0, Bus.velocity.magnitude);
	}

	[Fact]
	public void TouchSteeringRampsAndComesBackFasterTheOtherWay()
	{
		Drive();
		Do("tap HUD onPressTurnLeft true", "wait 1");
		// After a 1 s hold the steering value is -0.51 and still ramping; by 3 s it has reached
		// its -1 limit.
		Assert.Equal(-0.51f, HUDMenuEventListner.steerPressedTime, 3);
		Assert.Equal(-1, Status.turn);
		Do("wait 2");
		Assert.Equal(-1f, HUDMenuEventListner.steerPressedTime, 3);
		// Released: back to the middle at 0.02 a step.
		Do("tap HUD onReleaseTurnLeft", "wait 0.5");
		// Starting from -1 and moving 0.02 a step, -0.48 means 26 steps have run.
		Assert.Equal(-0.48f, HUDMenuEventListner.steerPressedTime, 3);
		// The other way: 0.03 a step until the middle, then 0.01.
		Do("tap HUD onPressTurnRight true", "wait 0.3");
		// From -0.48 at 0.03 a step, 16 steps reach the middle.
		Assert.Equal(0f, HUDMenuEventListner.steerPressedTime, 3);
		Do("wait 0.2");
		// About 10 further steps at 0.01 give roughly 0.1, hence the 0.09..0.13 range.
		Assert.InRange(HUDMenuEventListner.steerPressedTime, 0.09f, 0.13f);
		Assert.Equal(1, Status.turn);
	}

	[Fact]
	public void TiltSteersWithTiltControls()
	{
		Drive();
		// The control type is changed from the pause menu, and the wait after resuming lets the
		// HUD swap its touch controls for tilt controls.
		Do("tap HUD onClickPauseButton", "tap PauseMenu ChangeControlToTilt", "tap PauseMenu onClickResume", "wait 2.6");
		Assert.NotNull(GameObject.Find("titlControls"));
		Assert.Null(GameObject.Find("touchControls"));
		Do("tilt 0.3", "tap HUD onPressAccelerateForward true", "wait 2");
		// A tilt of 0.3 gives a steering value of 0.45 and a rightward yaw.
		Assert.Equal(0.45f, HUDMenuEventListner.steerPressedTime, 3);
		Assert.InRange(Mathf.DeltaAngle(0, Bus.transform.eulerAngles.y), 1, 90);
		Do("tilt 0.1", "wait 0.1");
		// A tilt of 0.1 gives no steering at all.
		Assert.Equal(0f, HUDMenuEventListner.steerPressedTime);
	}

	[Fact]
	public void GearButtonsChangeGearAndSprites()
	{
		Drive();
		RCC_CarControllerV3 car = hud.target;
		// At engine start the HUD shows gear 1 and 800 rpm.
		Assert.Contains("\ngearLabel \"1\"\nrpmLabel \"800\"", Do());
		string s = Do("tap HUD onClickRwdDrive");
		// Reverse is gear -1, and the D and R button sprites swap together.
		Assert.Equal(-1, car.currentGear);
		Assert.Contains("\ngearLabel \"R\"", s);
		Assert.Contains("\nDBtn [d-off]", s);
		Assert.Contains("\nRBtn [r-on]", s);
		// The button's normal sprite changes too, not only the sprite shown in the snapshot.
		Assert.Equal("r-on", hud.RBtn.transform.parent.GetComponent<UIButton>().normalSprite);
		// Re-applied 1.5 s later, unless D is pressed meanwhile.
		Do("wait 1.5", "tap HUD onClickRwdDrive", "wait 1", "tap HUD onClickFwdDrive");
		Assert.Equal(1, car.currentGear);
		s = Do("wait 1.5");
		Assert.Equal(1, car.currentGear);
		Assert.Contains("\nRBtn [r-off]", s);
		// Backing with the pedal, then D and the pedal drive forward again.
		Do("tap HUD onClickRwdDrive", "tap HUD onPressAccelerateForward true", "wait 1", "tap HUD onReleaseAccelerateForward");
		float z = Bus.position.z;
		// The start is at the origin, so a z below -1 shows the bus moved backwards.
		Assert.True(z < -1);
		Do("tap HUD onClickFwdDrive");
		Assert.Equal(1, car.currentGear);
		s = Do("tap HUD onPressAccelerateForward true", "wait 4");
		Assert.Contains("\nDBtn [d-on]", s);
		Assert.Contains("\nRBtn [r-off]", s);
		Assert.True(Bus.position.z > z + 2);
		Assert.Contains("\ngearLabel \"1\"", s);
		// The rpm is pulled from the snapshot text with a regex and must fall between 1000 and
		// 6000 while accelerating in gear 1.
		Assert.InRange(int.Parse(System.Text.RegularExpressions.Regex.Match(s, "\nrpmLabel \"(\\d+)\"").Groups[1].Value), 1000, 6000);
	}

	[Fact]
	public void BrakingAtSpeedFillsTheBrakeBarAndShowsTheSadFace()
	{
		Drive();
		// Twelve seconds of throttle build enough speed that the hard brake below fills the bar in
		// stages.
		Do("tap HUD onPressAccelerateForward true", "wait 12", "tap HUD onReleaseAccelerateForward", "tap HUD onPressBrake true");
		string s = Do("wait 1");
		// One second into braking the bar is about half full, and the sad face has not appeared
		// yet.
		Assert.InRange(hud.brakesBar.fillAmount, 0.4f, 0.6f);
		Assert.DoesNotContain("sadFace", s);
		Assert.Contains("\nsadFace", Do("wait 1.1"));
		Assert.Equal(1f, hud.brakesBar.fillAmount);
		Do("tap HUD onReleaseBrake");
		// Releasing the brake empties the bar at once, and the sad face is gone within 2 s.
		Assert.Equal(0f, hud.brakesBar.fillAmount);
		Assert.DoesNotContain("sadFace", Do("wait 2"));
	}

	[Fact]
	public void HornAndCameraButtons()
	{
		Drive();
		SoundManager sound = SingeltonBase<SoundManager>.Instance;
		// The horn counts as sounding when any AudioSource on the sound manager is playing the
		// horn clip.
		System.Func<bool> horn = () => sound.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip == sound.carHornSound);
		Do("tap HUD onClickHorn", "wait 2");
		Assert.True(horn());
		Do("tap HUD onReleaseHorn");
		Assert.False(horn());
		Do("tap HUD onClickCameraButton");
		Assert.Equal(1, hud.vm.cameraController.mode);
		int[] angles = Enumerable.Range(0, 5).Select(i => { Do("tap HUD OnClickChangeCameraAngle"); return hud.rccCamera.cameraAngle; }).ToArray();
		// Starting from angle 1, five taps step through 2..5 and wrap back to 1.
		Assert.Equal(new[] { 2, 3, 4, 5, 1 }, angles);
		string s = Do("tap HUD increaseHeight", "tap HUD decreaseDistance", "tap HUD increaseRatio");
		// One press each of height, distance and ratio gives these label values.
		Assert.Contains("\nh \"5.05\"", s);
		Assert.Contains("\nd \"9\"", s);
		Assert.Contains("\nr \"0.55\"", s);
	}

	[Fact]
	public void RespawnPutsTheBusBackAtTheLastStandReachedOrTheLevelStart()
	{
		Drive();
		// The bus is moved to z 99 and then on, so the respawn must return it to the stand at z 99
		// facing yaw 0.
		Do("drive 0 99", "wait 0.1", "drive 5 40 30", "tap HUD onPressRespawn true");
		Assert.Equal(new Vector3(0, 0, 99), Bus.position);
		Assert.Equal(0, Bus.transform.eulerAngles.y, 3);
		// A level started again has reached no stand yet.
		Do("tap HUD onClickPauseButton", "tap PauseMenu onClickRestart", "wait 10");
		// The restart builds a new HUD, so the field is read again before any more taps.
		hud = Object.FindObjectOfType<HUDMenuEventListner>();
		Do("drive 0 50 30", "tap HUD onPressRespawn true");
		Assert.Equal(Vector3.zero, Bus.position);
		Assert.Equal(0, Bus.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void VehicleSwitchesShowOnTheirButtons()
	{
		Drive();
		Assert.Contains("\nbtnHazardON", Do("tap HUD onClickHazard"));
		string s = Do("tap HUD onClickLeftIndi");
		Assert.Contains("\nbtnleftIndiOn", s);
		// Turning on an indicator switches the hazards off.
		Assert.Contains("\nbtnHazardOFF", s);
		s = Do("tap HUD onClickRightIndi");
		Assert.Contains("\nbtnrightIndiOn", s);
		// The right indicator switches the left one off.
		Assert.Contains("\nbtnleftIndiOff", s);
		s = Do("tap HUD onClickSeatBelt", "wait 0.6");
		Assert.Contains("\nPlusXPLbl \"Seat belt fastened! +10 XP\"", s);
		Assert.Contains("\nbeltOn", s);
		Assert.Contains("\nbtnseatBeltOn", s);
		Assert.Contains("\nLightsLow [lights-low]", Do("tap HUD onClickLights"));
		// From low, two more taps end with the lights off, and high is not visible at that point.
		s = Do("tap HUD onClickLights", "tap HUD onClickLights");
		Assert.Contains("\nLightsOff", s);
		Assert.DoesNotContain("LightsHigh", s);
		s = Do("tap HUD onClickWiper", "tap HUD onClickDoor", "tap HUD ToggleSportsMode", "tap HUD onClickEngine");
		foreach (string b in new[] { "btnwiperOn", "btnDoorOn", "sportsModeOnBtn", "btnengineOn" })
		{
			Assert.Contains("\n" + b, s);
		}
		s = Do("tap HUD onClickWiper", "tap HUD onClickDoor", "tap HUD ToggleSportsMode", "tap HUD onClickEngine");
		// After the second round, wiper, door and sports mode read off, while the engine button
		// still reads on and the engine status stays true.
		foreach (string b in new[] { "btnwiperOff", "btnDoorOff", "sportsModeOffBtn", "btnengineOn" })
		{
			Assert.Contains("\n" + b, s);
		}
		Assert.True(Status.engine);
	}

	[Fact]
	public void IndicatorsAndHazardsExcludeOneAnother()
	{
		Drive();
		Do("tap HUD onClickLeftIndi");
		// indi is -1 for left, 0 for off and 1 for right; lastIndi keeps the last direction used
		// after the indicator is switched off.
		Assert.Equal(-1, Status.indi);
		Do("tap HUD onClickLeftIndi");
		Assert.Equal(0, Status.indi);
		Assert.Equal(-1, Status.lastIndi);
		Do("tap HUD onClickRightIndi");
		Assert.Equal(1, Status.indi);
		string s = Do("tap HUD onClickHazard");
		Assert.True(Status.isHazard);
		// Hazards clear the active indicator, and its button shows off.
		Assert.Equal(0, Status.indi);
		Assert.Contains("\nbtnrightIndiOff", s);
		// An indicator turns the hazards off; the next hazard press turns them on again.
		s = Do("tap HUD onClickRightIndi", "tap HUD onClickHazard");
		Assert.True(Status.isHazard);
		Assert.Contains("\nbtnHazardON", s);
		Assert.Contains("\nbtnrightIndiOff", s);
		Assert.DoesNotContain("HazardOFF", s);
		// A restarted level starts with the indicators off.
		s = Do("tap HUD onClickLeftIndi", "tap HUD onClickPauseButton", "tap PauseMenu onClickRestart", "wait 8");
		Assert.Contains("\nbtnleftIndiOff", s);
		Assert.DoesNotContain("btnleftIndiOn", s);
	}

	[Fact]
	public void HighlightsPulseUntilTappedAndTheBeltLeadsToTheRightIndicator()
	{
		Drive(2);
		// The scale is recorded now so a change later shows the highlight tween is animating the
		// button.
		Vector3 scale = hud.btnseatBeltOff.transform.localScale;
		Do("wait 10");
		Assert.True(HUDMenuEventListner.seatbeltTween.enabled);
		Assert.NotEqual(scale, hud.btnseatBeltOff.transform.localScale);
		Do("tap HUD onClickSeatBelt", "wait 0.6");
		Assert.False(HUDMenuEventListner.seatbeltTween.enabled);
		// Fastening the belt stops its own highlight and starts the right indicator's highlight.
		Assert.True(HUDMenuEventListner.rightindiTween.enabled);
		Do("wait 5", "tap HUD onClickRightIndi");
		Assert.False(HUDMenuEventListner.rightindiTween.enabled);
	}

	[Fact]
	public void SeatBeltBonusOnceAndPenaltyForDrivingUnbelted()
	{
		Drive();
		int mistakes = UserPrefs.mistakes;
		// Driving 0.6 s unbelted shows the -10 XP label and adds one mistake.
		string s = Do("tap HUD onPressAccelerateForward true", "wait 0.6", "tap HUD onReleaseAccelerateForward");
		Assert.Contains("\nMinusXPLbl \"Fasten your seat belt! -10 XP\"", s);
		Assert.Equal(mistakes + 1, UserPrefs.mistakes);
		Assert.Contains("\nPlusXPLbl \"Seat belt fastened! +10 XP\"", Do("tap HUD onClickSeatBelt", "wait 0.6"));
		// The first fastening clears isFirstTime, and that flag gates the +10 XP bonus.
		Assert.False(WheelControllerGenericNew.isFirstTime);
		// Unfastened and fastened again: no check, no second bonus.
		s = Do("tap HUD onClickSeatBelt", "tap HUD onPressAccelerateForward true", "wait 0.6", "tap HUD onReleaseAccelerateForward");
		// Driving unbelted again adds a second mistake.
		Assert.Equal(mistakes + 2, UserPrefs.mistakes);
		s = Do("tap HUD onClickSeatBelt", "wait 0.6", "tap HUD onPressAccelerateForward true", "wait 0.6");
		Assert.DoesNotContain("PlusXPLbl", s);
		// Refastening and driving give no bonus and no new mistake, so the count stays at +2.
		Assert.Equal(mistakes + 2, UserPrefs.mistakes);
	}
}
