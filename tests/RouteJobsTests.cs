/*
 * Xunit tests that play the bus game through Host's text commands and check both the game objects
 * and the screen text. Each test calls Play to start from a fresh save directory and go through
 * the menu into a level. It then repeats a cycle of "drive" (x, z and an optional heading), "tap"
 * on a named object and method, "wait", and "show" for the screen text. Between commands it reads
 * singletons such as BusConductor, CityBusLevelManager and the stand manager. StopAt is the shared
 * step for a full stop at a stand: park, fast-forward, then wait for the active stand index to
 * change.
 */
using System.IO;
using System.Linq;
using CityBus;
using UnityEngine;
using Xunit;

public class RouteJobsTests
{
	/// <summary>
	/// Takes the last match in EngineHost.Objects, so a newer object with a repeated name wins over
	/// an older one; returns null when nothing matches.
	/// </summary>
	static GameObject G (string name)
	{
		return EngineHost.Objects.LastOrDefault (g => g.name == name);
	}

	/// <summary>
	/// Indexes the manager's stand array directly, so an id past the level's stands throws instead
	/// of returning null.
	/// </summary>
	static CityBusStand Stand (int id)
	{
		return CityBusStandsManager.instance.cityBusStands [id];
	}

	static Rigidbody Bus ()
	{
		return BusConductor.instance.GetComponent<Rigidbody> ();
	}

	// From the main menu into the level; returns once the gameplay scene has started.
	static void Play (int level)
	{
		// Every call uses a new temporary directory, so prefs saved by one test are not read by
		// the next.
		Host.Start (Directory.CreateTempSubdirectory ().FullName);
		// Written before the menu is used; after level 1 is completed the first test expects this
		// entry to go from 1 to 2.
		UserPrefs.unlockLevelsArrays [0] = level;
		Host.Do ("tap MainMenu Play");
		Host.Do ("tap " + level + " OnClick");
		// Polls in 0.02 steps and has no limit, so a level that never loads makes the test hang
		// instead of fail. The extra wait after the loop gives the new scene one more step before
		// any checks run.
		while (Application.loadedLevelName != GameplayScene.Name) {
			Host.Do ("wait 0.02");
		}
		Host.Do ("wait 0.02");
	}

	// Stops straight on the stand at z, fast-forwards, and waits until the route moves on.
	static void StopAt (int z)
	{
		// Records the stand before parking. The loop then ends as soon as the active index
		// changes, or after 60 waits of 0.5 (30 in all). If the index never changes, StopAt
		// returns without error and the caller's asserts must catch it.
		int stand = CityBusLevelManager.instance.currentActiveStandIndex;
		Host.Do ("drive 0 " + z);
		Host.Do ("tap HUD OnClickForwardButton");
		for (int i = 0; i < 60 && CityBusLevelManager.instance.currentActiveStandIndex == stand; i++) {
			Host.Do ("wait 0.5");
		}
	}

	[Fact]
	public void RouteCarriesPassengersFromStandToStandThenCompletes ()
	{
		// Level 1 uses two stands (indexes 0 and 1) and two riders; the first stand's collider
		// switches on somewhere between 0 and 0.52 after start.
		Play (1);
		CityBusStand first = Stand (0);
		Assert.False (first.GetComponent<BoxCollider> ().enabled);
		Host.Do ("wait 0.52");
		Assert.True (first.GetComponent<BoxCollider> ().enabled && first.busStopMeshRenderers [0].gameObject.activeSelf);
		Assert.True (first.standIndication.activeSelf && first.arrow.activeSelf);
		PersonController[] riders = BusConductor.instance.allPersons.ToArray ();
		Assert.Equal (2, riders.Length);
		Assert.All (riders, p => Assert.True (p.passengerStatus == PassengerStatus.WaitingForBus && p.transform.position == p.busStandSeat.transform.position));

		// Stopping straight on the stand at z 100 freezes the bus (kinematic), sets time scale to
		// 1.5 and moves the main camera's grandparent rig to the stand's camera point. The forward
		// button then raises the scale to 2.2 and hides itself.
		Host.Do ("drive 0 100");
		Assert.True (Bus ().isKinematic);
		Assert.Equal (1.5f, Time.timeScale);
		Assert.True (G ("forwardButton").activeSelf);
		Assert.Equal (first.cameraPosTransform.position, Camera.main.transform.parent.parent.position);
		Host.Do ("tap HUD OnClickForwardButton");
		Assert.Equal (2.2f, Time.timeScale);
		Assert.False (G ("forwardButton").activeSelf);
		// Once both riders are seated and hidden, the fare total is 40, time scale is back at 1,
		// physics is restored and the active collider has moved from stand 0 to stand 1.
		Host.Do ("wait 9");
		Assert.All (riders, p => Assert.True (p.passengerStatus == PassengerStatus.SittingOnSeat && !p.gameObject.activeSelf));
		Assert.Contains ("\npassengersLabel \"2\"", Host.Do ("show"));
		Assert.Equal (40, Constants.Totalfarevalue);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Bus ().isKinematic);
		Assert.True (Stand (1).GetComponent<BoxCollider> ().enabled && !first.GetComponent<BoxCollider> ().enabled);

		// At the last stand the riders step off, settle within 0.1 squared distance of seats
		// parented to stand 1, and the level ends with level 2 unlocked and 3 stars kept for level
		// index 0.
		Host.Do ("drive 0 200");
		Host.Do ("wait 10");
		Assert.All (riders, p => Assert.True (p.passengerStatus == PassengerStatus.RandomWalk && p.busStandSeat.transform.parent == Stand (1).transform
			&& (p.transform.position - p.busStandSeat.transform.position).sqrMagnitude < 0.1f));
		Assert.StartsWith ("state LEVELCOMPLETE", Host.Do ("show"));
		Assert.NotNull (G ("LevelCompleteMenu(Clone)"));
		Assert.Equal (2, UserPrefs.unlockLevelsArrays [0]);
		Assert.Equal (3, UserPrefs.starsAgainstLevel [0]);
	}

	[Fact]
	public void HurdleSignalAndWorkerHitsAreFined ()
	{
		Play (1);
		Host.Do ("wait 3");
		// Touching the hurdle at rest, or crossing the signal against its direction, costs nothing.
		Host.Do ("drive -5 44");
		// Heading 180 puts the bus on the signal facing back along the road.
		Host.Do ("drive 0 150 180");
		Assert.Equal (0, Constants.Totaldeductionvalue);
		// Accelerating from x -5, z 35 for 3 runs into the hurdle: one accident fine, the sad
		// face, and a spark near z 49.5, checked to one decimal place.
		Host.Do ("drive -5 35");
		Host.Do ("tap HUD onPressAccelerateForward true");
		Host.Do ("wait 3");
		Assert.Equal (CityConstants.accidentFineAmount, Constants.Totaldeductionvalue);
		string hud = Host.Do ("show");
		Assert.Contains ("\nMinusXPLbl \"Accident fine -50\"", hud);
		Assert.Contains ("\nsadFace [sad-face]", hud);
		Assert.Equal (49.5f, G ("CrashSpark(Clone)").transform.position.z, 1);

		Host.Do ("tap HUD onReleaseAccelerateForward");
		// Moving onto the signal with the default heading adds the red-light fine: 50 + 100 = 150.
		Host.Do ("drive 0 150");
		Assert.Equal (150, Constants.Totaldeductionvalue);
		Assert.Contains ("\nMinusXPLbl \"Red light challan -100\"", Host.Do ("show"));
		// Backing off and coming onto the signal again leaves the total at 150, so the same
		// crossing is not fined twice.
		Host.Do ("drive 0 130");
		Host.Do ("drive 0 150");
		Assert.Equal (150, Constants.Totaldeductionvalue);

		GameObject worker = Object.FindObjectOfType<workersController> ().gameObject;
		Host.Do ("drive -5 64");
		// The worker is destroyed between 3.9 and 4.1 after the hit; Unity's overloaded == reports
		// a destroyed object as null.
		Assert.True (worker.GetComponent<Animator> ().GetBool ("isHit"));
		Host.Do ("wait 3.9");
		Assert.False (worker == null);
		Host.Do ("wait 0.2");
		Assert.True (worker == null);
	}

	[Fact]
	public void StopIndicatorArrowAndMapFollowTheRoute ()
	{
		Play (1);
		// At 0.2 both labels still read "Start". By 0.6 the state is Moving, the next stop reads
		// "Central", and the arrow points at stand 0 to within about 2.6 degrees (dot > 0.999).
		Host.Do ("wait 0.2");
		BusStopIndicatorHandler indicator = Object.FindObjectOfType<BusStopIndicatorHandler> ();
		Transform arrow = G ("BusArrow").transform;
		Assert.Equal (BusStopIndicationState.Stop1, indicator.currentIndicationState);
		Assert.Contains ("\nstop1Label \"Start\"\nstop2Label \"Start\"", Host.Do ("show"));
		Host.Do ("wait 0.4");
		Assert.Equal (BusStopIndicationState.Moving, indicator.currentIndicationState);
		Assert.Contains ("\nstop1Label \"Start\"\nstop2Label \"Central\"", Host.Do ("show"));
		Assert.True (Vector3.Dot (arrow.forward, (Stand (0).transform.position - arrow.position).normalized) > 0.999f);
		Assert.Equal (100, G ("StandMarker").transform.position.z);

		// The map camera and player marker copy the bus's z and yaw, each checked to 3 decimal
		// places.
		Host.Do ("drive 0 60 30");
		Host.Do ("wait 0.1");
		foreach (string map in new[] { "MapCamera", "PlayerMarker" }) {
			Assert.Equal (60, G (map).transform.position.z, 3);
			Assert.Equal (30, G (map).transform.eulerAngles.y, 3);
		}
		// The fixed marker at z 150 stays within 50 of the map camera's half size 100.
		Assert.Equal (110, G ("SignalMarker").transform.position.z, 3);
		Renderer blinker = G ("SignalMarker").GetComponent<Renderer> ();
		bool shown = false, hidden = false;
		// Twelve samples 0.1 apart must include both states, so the clamped marker blinks with a
		// period shorter than 1.2.
		for (int i = 0; i < 12; i++) {
			Host.Do ("wait 0.1");
			shown |= blinker.enabled;
			hidden |= !blinker.enabled;
		}
		Assert.True (shown && hidden);

		Host.Do ("drive 0 100");
		// While the bus sits on a stand the state is Stop2; after the stop completes it returns to
		// Moving and every pointer moves on to stand 1 at z 200.
		Assert.Equal (BusStopIndicationState.Stop2, indicator.currentIndicationState);
		StopAt (100);
		Host.Do ("wait 0.1");
		Assert.Equal (BusStopIndicationState.Moving, indicator.currentIndicationState);
		Assert.Contains ("\nstop1Label \"Central\"\nstop2Label \"Market\"", Host.Do ("show"));
		Assert.True (Vector3.Dot (arrow.forward, (Stand (1).transform.position - arrow.position).normalized) > 0.999f);
		Assert.Equal (200, G ("StandMarker").transform.position.z);
		// Back within the box, the fixed marker is back at its start.
		Assert.Equal (150, G ("SignalMarker").transform.position.z, 3);
	}

	[Fact]
	public void FuelRunsOutAndTheLevelFails ()
	{
		Play (1);
		Host.Do ("wait 2");
		Fuel_Time fuel = BusConductor.instance.hud.fuelTime;
		float left = 150 - fuel.timePassed;
		Assert.Contains ("\ntimerLabel \"" + Mathf.CeilToInt (left) + "\"", Host.Do ("show"));
		Assert.Equal (left / 150, G ("fuelBar").GetComponent<UISprite> ().fillAmount, 3);
		fuel.timePassed = 149;
		Host.Do ("wait 1.1");
		Assert.False (fuel.enabled);
		string screen = Host.Do ("show");
		Assert.StartsWith ("state CRASHED", screen);
		Assert.Contains ("\noutOfFuelText \"Out of fuel!\"", screen);
	}

	[Fact]
	public void DoorsStayShutWhileMovingSkewedOrAwayFromTheActiveStand ()
	{
		Play (1);
		Host.Do ("wait 3");
		UILabel popup = G ("parkStraightPopUp").GetComponent<UILabel> ();
		// Stand 1 at z 200 is not active yet, and z 105 is 5 away from stand 0, so in neither spot
		// does the bus stop or show the popup.
		foreach (string away in new[] { "drive 0 200", "drive 0 105" }) {
			Host.Do (away);
			Host.Do ("wait 0.5");
			Assert.False (Bus ().isKinematic || popup.enabled);
		}
		// A 70-degree heading on the stand shows the park-straight popup and keeps physics on,
		// while 40 degrees later stops the bus. The allowed skew therefore lies between these two
		// values.
		Host.Do ("drive 0 100 70");
		Assert.True (popup.enabled);
		Assert.False (Bus ().isKinematic);

		// Driving through the stand at speed carries the bus past z 113 without a stop, and time
		// scale stays at 1.
		Host.Do ("drive 0 75");
		Host.Do ("tap HUD onPressAccelerateForward true");
		Host.Do ("wait 7");
		Assert.True (BusConductor.instance.transform.position.z > 113);
		Assert.False (Bus ().isKinematic);
		Assert.Equal (1f, Time.timeScale);
		Host.Do ("tap HUD onReleaseAccelerateForward");
		Host.Do ("drive 0 100 40");
		Assert.True (Bus ().isKinematic);
	}

	[Fact]
	public void OnlyRidersGetOffAndEveryRiderGetsOffAtTheEnd ()
	{
		Play (9);
		Host.Do ("wait 0.5");
		// Level 9 has stands at z 100, 200, 300 and 400, and StopAt visits each of them in turn.
		for (int z = 100; z <= 400; z += 100) {
			StopAt (z);
		}
		Host.Do ("wait 5");
		Assert.Equal (120, Constants.Totalfarevalue);
		Assert.StartsWith ("state LEVELCOMPLETE", Host.Do ("show"));
		// Nobody is left aboard; those who never boarded still wait at their stands.
		PersonController[] persons = BusConductor.instance.allPersons.ToArray ();
		Assert.All (persons, p => Assert.True (p.gameObject.activeSelf));
		// Where keeps allPersons order, so the expected z values must match the order of the
		// waiting persons in that list.
		Assert.Equal (new[] { 199f, 299f, 397f }, persons.Where (p => p.passengerStatus == PassengerStatus.WaitingForBus).Select (p => p.transform.position.z));
	}

	[Fact]
	public void PassengersGettingOffAtASkewedStopWalkTheFlippedPathToTheirSeats ()
	{
		Play (1);
		Host.Do ("wait 0.5");
		StopAt (100);
		// Parks on stand 1 skewed by -55 degrees. The ground point at index 2 is read before
		// anyone steps off, because the expected path starts from it.
		Host.Do ("drive -3 200 -55");
		Vector3 rear = BusConductor.instance.busController.busOuterRaycastedGroundPositions [2];
		PersonController first = BusConductor.instance.allPersons [0];
		Host.Do ("wait 3");
		// The rider's path has exactly two points, from that ground point straight to the rider's
		// own seat.
		Assert.Equal (new[] { rear, first.busStandSeat.transform.position }, first.pathToBus);
		Host.Do ("wait 10");
		Assert.Equal (PassengerStatus.RandomWalk, first.passengerStatus);
		Assert.True ((first.transform.position - first.busStandSeat.transform.position).sqrMagnitude < 0.1f);
	}
}
