// The gameplay scene: a straight road along +z with the bus stands, the bus, its camera rig, the HUD and the level data.
using CityBus;
using UnityEngine;
using static Host;

public static class GameplayScene
{
	// The scene that LoadingMenuEventListner loads.
	public const string Name = "Bus Hill Driving_05";
	// Stand i stands beside the road at z = 100 * (i + 1); the bus stops on the road (x = 0) beside it, facing +z.
	public static readonly string[] StandNames = { "Central", "Market", "Park", "Museum", "Harbor", "Station" };

	public static void Build()
	{
		Go("Ground").At(0, -0.5f, 300).Box(0, 200, 1, 1000);
		GameObject spawn = Go("BusSpawn").At(0, 0, 0);

		// Each level's direction holds its road workers; the level manager drops the other levels' ones.
		GameObject directions = Go("Directions");
		GameObject[] direction = new GameObject[16];
		for (int k = 0; k < 16; k++)
		{
			direction[k] = Go("Direction" + (k + 1), directions, false);
			GameObject worker = Go("Worker", direction[k]).At(-5, 0, 70 + 10 * (k % 4));
			worker.Add<Animator>();
			worker.Box(0.9f, 0.6f, 1.8f, 0.6f);
			worker.Add<workersController>();
		}

		// Levels: level L stops at stands 0 .. n-1, n = 2 + (L-1)/4; the first stand's passengers all board,
		// middle stands swap one passenger, and at the last one everybody gets off.
		CityBusLevelManager levels = Go("CityBusLevelManager").Add<CityBusLevelManager>();
		levels.cityBusLevels = new CityBusLevel[16];
		for (int L = 1; L <= 16; L++)
		{
			int n = 2 + (L - 1) / 4;
			int riders = 0;
			CBLevelStandHappening[] stops = new CBLevelStandHappening[n];
			for (int j = 0; j < n; j++)
			{
				CBLevelStandHappening s = new CBLevelStandHappening { stand = j, standName = StandNames[j] };
				if (j == n - 1)
				{
					s.noToArrive = riders;
					s.noAlreadyStanding = 1;
				}
				else if (j == 0)
				{
					s.noAlreadyStanding = s.noToDepart = riders = 2 + (L - 1) % 3;
				}
				else
				{
					s.noToArrive = s.noToDepart = 1;
					s.noAlreadyStanding = 2;
				}
				stops[j] = s;
			}
			levels.cityBusLevels[L - 1] = new CityBusLevel
			{
				totalTimeAllowed = 90 + 30 * n, levelCompleteBonus = 400 + 100 * L,
				busSpawningTransform = spawn.transform, directions = new[] { direction[L - 1] }, activeStands = stops
			};
		}

		// The stands: trigger box over the road where the bus stops, seats beside the road facing it, the shelter.
		CityBusStandsManager standsManager = Go("CityBusStandsManager").Add<CityBusStandsManager>();
		standsManager.personPrefab = (GameObject)Resources.Load("Person");
		standsManager.crashSparkPrefab = (GameObject)Resources.Load("CrashSpark");
		for (int i = 0; i < StandNames.Length; i++)
		{
			float z = 100 * (i + 1);
			// Turned so that the stand's -right is +z, the way the bus must face to stop straight.
			GameObject standGo = Go("BusStand" + (i + 1)).At(0, 0, z, 90);
			standGo.Box(2, 14, 2, 14, true);
			CityBusStand stand = standGo.Add<CityBusStand>();
			stand.id = i;
			Go("Shelter", standGo).At(7, 0, z).Add<MeshRenderer>();
			stand.passengerWaitingTransforms = new CityBusStandSeat[8];
			for (int j = 0; j < 8; j++)
			{
				stand.passengerWaitingTransforms[j] = Go("StandSeat" + (j + 1), standGo).At(5 + j / 4, 0, z - 3 + 2 * (j % 4), -90).Add<CityBusStandSeat>();
			}
			stand.cameraPosTransform = Go("CameraSpot", standGo).transform;
			stand.cameraPosTransform.position = new Vector3(12, 6, z - 14);
			stand.cameraPosTransform.LookAt(new Vector3(2, 0, z));
			stand.standIndication = Go("Indication", standGo).At(3, 0, z);
			stand.standIndication.Add<Animator>();
			stand.standIndication.Add<StartTween>();
			stand.arrow = Go("StandArrow", standGo).At(3, 4, z);
		}

		// The bus: root tagged Player2 (its own sensor box for triggers that look for Player2), body box tagged CityBus.
		GameObject bus = Go("CityBus", null, true, "Player2").At(0, 0, 0);
		Rigidbody rb = bus.Add<Rigidbody>();
		rb.drag = 0.1f;
		bus.Box(1, 2.4f, 1, 1, true);
		GameObject body = Go("Body", bus, true, "CityBus");
		body.Box(1.6f, 2.6f, 3, 12);
		BusController controller = bus.Add<BusController>();
		// Five outer points facing out: front, left-front, rear, left-rear, and the door (front right), where walks end.
		controller.busOuterTransforms = new[]
		{
			Go("OuterFront", bus).At(0, 0.5f, 6.8f, 0).transform,
			Go("OuterLeftFront", bus).At(-1.9f, 0.5f, 3, -90).transform,
			Go("OuterRear", bus).At(0, 0.5f, -6.8f, 180).transform,
			Go("OuterLeftRear", bus).At(-1.9f, 0.5f, -3, -90).transform,
			Go("OuterDoor", bus).At(1.9f, 0.5f, 4.5f, 90).transform
		};
		RCC_CarControllerV3 car = bus.Add<RCC_CarControllerV3>();
		BusConductor conductor = bus.Add<BusConductor>();
		bus.Add<WheelControllerGenericNew>();
		bus.Add<CheckCollision>();
		bus.Add<VehicleSound>();
		bus.Add<EVP.VehicleAudio>();
		Go("EngineSound", bus).Add<AudioSource>();
		conductor.arrow = Go("BusArrow", bus).At(0, 4, 2);
		conductor.arrow.Add<LookAtTarget>().target = spawn.transform;
		conductor.doorHandler = Go("Door", bus).At(1.4f, 0, 4.5f).Add<DoorHandler>();
		conductor.BusStructure = Go("BusStructure", bus).Add<TweenPosition>();
		conductor.BusStructure.to = new Vector3(0, -0.15f, 0);
		conductor.BusStructure.duration = 0.5f;
		conductor.BusStructure.enabled = false;
		conductor.PassengerPosition = Go("PassengerPosition", bus).At(2.3f, 0, 4.5f, 90);
		conductor.doorToAislePositions = new[]
		{
			Go("DoorStep", bus).At(1.5f, 0.5f, 4.5f).transform,
			Go("DoorInside", bus).At(0.8f, 0.5f, 4.5f).transform,
			Go("Aisle", bus).At(0, 0.5f, 4).transform
		};
		// Seats: handler (aisle front) > rows > right and left seat.
		conductor.seatsHandler = Go("Seats", bus).At(0, 0.5f, 3).Add<CityBusSeatsHandler>();
		conductor.seatsHandler.allRows = new CityBusSeatsRow[5];
		for (int r = 0; r < 5; r++)
		{
			GameObject row = Go("Row" + (r + 1), conductor.seatsHandler.gameObject).At(0, 0.5f, 2 - 1.5f * r);
			CityBusSeatsRow seatsRow = conductor.seatsHandler.allRows[r] = row.Add<CityBusSeatsRow>();
			seatsRow.seatsInRow = new[] { Go("SeatRight", row).At(0.9f, 0.5f, 2 - 1.5f * r).Add<CityBusSeat>(), Go("SeatLeft", row).At(-0.9f, 0.5f, 2 - 1.5f * r).Add<CityBusSeat>() };
		}

		// Camera.main under a rig that follows the bus (RCC_Camera two levels up, as BusConductor expects).
		GameObject rig = Go("CameraRig");
		RCC_Camera rcc = rig.Add<RCC_Camera>();
		rcc.playerCar = bus.transform;
		GameObject cam = Go("MainCamera", Go("CameraPivot", rig), true, "MainCamera");
		cam.Add<Camera>();
		cam.Add<ShakeCamera>();
		Go("Rain", cam, false);
		EVP.VehicleManager vm = Go("VehicleManager").Add<EVP.VehicleManager>();
		vm.vehicles = new[] { rb };
		vm.cameraController = Go("VehicleCamera").Add<EVP.VehicleCameraController>();
		vm.cameraController.target = bus.transform;

		// The map: a top-down camera and the player's marker follow the bus, a fixed marker blinks and stays in view.
		GameObject mapCam = Go("MapCamera", null, true, "MapCamera").At(0, 100, 0, 0, 90);
		Camera mapCamera = mapCam.Add<Camera>();
		mapCamera.orthographicSize = 100;
		GameObject playerMarker = Go("PlayerMarker").At(0, 90, 0);
		GameObject signalMarker = Go("SignalMarker").At(0, 90, 150);
		foreach (GameObject g in new[] { mapCam, playerMarker, signalMarker })
		{
			if (g != mapCam)
			{
				g.Add<MeshRenderer>();
			}
			MapHandler map = g.Add<MapHandler>();
			map.isCamera = g == mapCam;
			map.isPlayer = g == playerMarker;
			map.mapCamera = mapCamera;
			map.target = body.transform;
		}
		GameObject standMarker = Go("StandMarker").At(0, 90, 100);
		standMarker.Add<MeshRenderer>();
		Go("MapSignalManager").Add<MapSignalManager>().busStandMarker = standMarker.transform;

		// Things beside and on the road.
		GameObject signal = Go("Signal").At(0, 1.5f, 150, 0, 90);
		signal.Box(0, 14, 4, 4, true);
		signal.Add<SignalBreak>();
		Go("Hurdle", null, true, "BusHurdle").At(-5, 0, 50).Box(0.75f, 2, 1.5f, 1);
		GameObject mud = Go("MudPatch").At(-10, 0, 30);
		mud.Box(1, 6, 2, 10, true);
		mud.Add<SurfaceManager>().surfaceType = 2;
		GameObject traffic = Go("TrafficSpawner", null, false);
		Go("TrafficCar", traffic, true, "TrafficCar").At(-5, 0, 250).Box(1, 2, 2, 4);
		GameObject parked = Go("ParkedCars", null, false);
		Go("ParkedCar", parked).At(9, 0, 455).Box(1, 2, 2, 4);
		GameObject toggle = Go("ParkingEntry").At(0, 0, 450);
		toggle.Box(1, 14, 2, 4, true);
		toggle.Add<ToggleGO>().objects = new[] { parked };
		Go("PositionIndicator").Add<PositionController>();
		Go("StandNameTag").At(3, 5, 100).Add<UIToWorldSpace>().target = bus.transform;
		MobileSelection quality = Go("MobileSelection").Add<MobileSelection>();
		quality.camera = cam.GetComponent<Camera>();
		quality.Rbodies = new[] { rb };
		quality.MCC = cam.Add<ManualCameraClipping>();

		Hud.Build(car, rcc, vm, mapCamera, traffic);
	}
}
