// The gameplay HUD: HUDMenuEventListner with its panel, fuel timer, passenger count, fines, stop indicator,
// speedometer, buttons and labels. Taps reach its handlers on the object "HUD".
using CityBus;
using UnityEngine;
using static Host;

public static class Hud
{
	/// <summary>
	/// Called at the end of GameplayScene.Build, so every object made here goes into that scene's
	/// built list. Host's Fill runs only after the whole scene build, so any HUDMenuEventListner
	/// field still unset here gets a blank child named after the field.
	/// </summary>
	public static void Build(RCC_CarControllerV3 car, RCC_Camera rcc, EVP.VehicleManager vm, Camera mapCamera, GameObject traffic)
	{
		GameObject go = Go("HUD");
		go.Add<UIPanel>();
		HUDMenuEventListner hud = go.Add<HUDMenuEventListner>();
		// car is the RCC_CarControllerV3 on the bus root, so GetComponent finds the BusConductor
		// that GameplayScene added beside it.
		car.GetComponent<BusConductor>().hud = hud;
		hud.target = car;
		hud.rccCamera = rcc;
		hud.vm = vm;
		hud.cameraController = vm.cameraController;
		hud.mapCamera = mapCamera;
		hud.trafficSpawner = traffic;
		// Setting the field here keeps Fill from adding a blank fuelTime child, because Fill skips
		// any field that is already non-null.
		hud.fuelTime = go.Add<Fuel_Time>();
		go.Add<PassengerCount>().passengersLabel = Label("passengersLabel", go, "0");
		go.Add<CoinsHandler>();

		// Labels and bars always on screen.
		hud.timerLabel = Label("timerLabel", go, "");
		hud.fuelBar = Sprite("fuelBar", go, "fuel-bar");
		hud.brakesBar = Sprite("brakesBar", go, "brake-bar");
		hud.countDown = Label("countDown", go, "");
		// Added disabled so the scale tween does not run on its own from the first frame.
		hud.countDown.gameObject.Add<TweenScale>().enabled = false;
		hud.msgPanel = Go("msgPanel", go).Add<UIWidget>();
		hud.PlusXPLbl = Label("PlusXPLbl", hud.msgPanel.gameObject, "");
		hud.MinusXPLbl = Label("MinusXPLbl", hud.msgPanel.gameObject, "");
		hud.parkStraightPopUp = Label("parkStraightPopUp", go, "Park the bus straight!");
		// The object stays active but the label is disabled, and Show lists label text only from
		// enabled labels, so the popup stays off the screen dump until it is enabled.
		hud.parkStraightPopUp.enabled = false;
		// The belt sprites start in the belt-off state (beltOff shown, beltOn hidden), matching
		// btnseatBeltOff active and btnseatBeltOn inactive below.
		hud.sadFace = Sprite("sadFace", go, "sad-face", false).gameObject;
		hud.beltOn = Sprite("beltOn", go, "belt-on", false).gameObject;
		hud.beltOff = Sprite("beltOff", go, "belt-off").gameObject;
		foreach (string n in new[] { "gearLabel", "rpmLabel", "h", "d", "r" })
		{
			// Each name must be a public field of HUDMenuEventListner spelled exactly; otherwise
			// GetField returns null and the SetValue call throws.
			hud.GetType().GetField(n).SetValue(hud, Label(n, go, ""));
		}
		hud.rpmSprite = Sprite("rpmSprite", go, "rpm");
		GameObject meter = hud.speedometer = Go("speedometer", go);
		hud.speed = meter.Add<Speedometer>();
		hud.speed.meterSprite = Sprite("meterSprite", meter, "meter");
		// One label serves as both the HUD's speedLabel and the speedometer's meterLabel, so
		// writes from either land on the same text.
		hud.speedLabel = hud.speed.meterLabel = Label("speedLabel", meter, "0");
		GameObject messages = Go("Messages", go);
		// The field name stays as it is, but the object is named TrafficSignalMessage; a tap must
		// use the object name. It starts hidden.
		messages.Add<Messages>().TaficSignalMessage = Label("TrafficSignalMessage", messages, "Traffic Signal ahead!", false).gameObject;

		BusStopIndicatorHandler stops = Go("BusStopIndicator", go).Add<BusStopIndicatorHandler>();
		stops.busStop1 = Sprite("busStop1", stops.gameObject, "stop");
		stops.busStop2 = Sprite("busStop2", stops.gameObject, "stop");
		stops.busStopDots = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			stops.busStopDots[i] = Sprite("dot" + (i + 1), stops.gameObject, "dot");
		}
		stops.stop1Label = Label("stop1Label", stops.gameObject, "");
		stops.stop2Label = Label("stop2Label", stops.gameObject, "");
		// Colors are plain values that Fill never supplies (it handles only GameObject, AudioClip
		// and component types), so all four must be set here.
		stops.normalColor = Color.white;
		stops.indicationColor = Color.yellow;
		stops.redColor = Color.red;
		stops.greenColor = Color.green;

		// The tutorial: labels shown one by one with next and skip, then close.
		hud.TutorialContainer = Go("TutorialContainer", go, false).Add<UIWidget>();
		GameObject tutorial = hud.TutorialContainer.gameObject;
		string[] tips = { "Welcome! Carry the passengers from stand to stand.", "Fasten your seat belt before you drive.",
			"Use the indicators before you turn.", "Stop straight at the glowing stand to open the doors.", "Reach the last stand before the fuel runs out." };
		hud.TutorialLabels = new UILabel[tips.Length];
		for (int i = 0; i < tips.Length; i++)
		{
			// Only the first tip starts active (i == 0); the others start hidden.
			hud.TutorialLabels[i] = Label("Tutorial" + (i + 1), tutorial, tips[i], i == 0);
		}
		hud.ShowTutorialButtons = Go("TutorialButtons", tutorial);
		// These buttons are kept in no field, so only their names reach them.
		Button("NextBtn", hud.ShowTutorialButtons);
		Button("Skipbtn", hud.ShowTutorialButtons);
		hud.CloseTutorialButton = Button("Closebtn", tutorial, null, false);
		hud.startTutorial = Go("startTutorial", go, false);
		Label("StartTutorialText", hud.startTutorial, "Drive to the first stand and stop beside it.");

		// The controls come after the countdown (and the tutorial).
		GameObject controls = Go("Controls", go, false);
		// Controls starts inactive, so nothing under it, the steering and gear buttons included,
		// is active until Controls is activated.
		hud._controls = controls.Add<Canvas>();
		hud.mapGO = Go("Map", go, false);
		hud.mapGO.Add<UIWidget>();
		hud.touchControls = Go("touchControls", controls);
		hud.titlControls = Go("titlControls", controls, false);
		Buttons(hud, hud.touchControls, true, "leftSteerBtn rightSteerBtn");
		// Both layouts hold buttons with the same names, and Find picks the newest active one.
		// With titlControls hidden, AccelerateBtn means the touch one; with both active, it means
		// the tilt one, which is made later.
		foreach (GameObject layout in new[] { hud.touchControls, hud.titlControls })
		{
			Button("AccelerateBtn", layout);
			Button("BrakeBtn", layout);
		}
		// The buttons come in pairs across these two lists, one state shown and its opposite
		// hidden; for example btnseatBeltOff starts active and btnseatBeltOn inactive.
		Buttons(hud, controls, true, "btnFwdDrive btnleftIndiOff btnrightIndiOff btnHazardOFF btnFwdDriveON btnRwdDriveOFF btnseatBeltOff"
			+ " sportsModeOffBtn btnengineOn horn btnwiperOff btnDoorOff respawnBtn");
		Buttons(hud, controls, false, "btnRwdDrive btnleftIndiOn btnrightIndiOn btnHazardON btnFwdDriveOFF btnRwdDriveON btnseatBeltOn"
			+ " sportsModeOnBtn btnengineOff btnwiperOn btnDoorOn");
		// One hazard button: its lamp and its switch are the same objects.
		hud.btnhazardOn = hud.btnHazardON;
		hud.btnhazardOff = hud.btnHazardOFF;
		foreach (GameObject b in new[] { hud.btnseatBeltOff, hud.btnleftIndiOff, hud.btnrightIndiOff, hud.btnengineOff, hud.respawnBtn })
		{
			// The highlight pulses until the button is tapped.
			TweenScale pulse = b.Add<TweenScale>();
			// PingPong runs back and forth repeatedly toward 1.2 on x and y, leaving z at 1.
			pulse.style = UITweener.Style.PingPong;
			pulse.to = new Vector3(1.2f, 1.2f, 1f);
			pulse.enabled = false;
		}
		hud.forwardButton = Button("forwardButton", go, null, false);
		hud.tutorialObjects = new[] { Button("PauseBtn", go), Button("CameraBtn", go) };
		hud.lights = new[] { Button("LightsOff", controls, "lights-off"), Button("LightsLow", controls, "lights-low"), Button("LightsHigh", controls, "lights-high") };
		// GearD is a plain button object with no sprite of its own; the DBtn sprite is its child.
		// D starts lit ("d-on") and R unlit ("r-off").
		hud.DBtn = Sprite("DBtn", Button("GearD", controls), "d-on");
		hud.RBtn = Sprite("RBtn", Button("GearR", controls), "r-off");
		hud.D_On = Sprite("D_On", controls, "d-on", false);
		hud.D_Of = Sprite("D_Of", controls, "d-off", false);
		hud.R_On = Sprite("R_On", controls, "r-on", false);
		hud.R_Of = Sprite("R_Of", controls, "r-off", false);
		hud.steeringWheel = Go("SteeringWheelUI", controls).Add<RCC_UISteeringWheelController>();
		DebugInfo debug = Go("DebugInfo", controls).Add<DebugInfo>();
		// The SteeringWheel sits on the same object as the RCC steering controller, and DebugInfo
		// reads it from there.
		debug.steeringWheelController = hud.steeringWheel.gameObject.Add<SteeringWheel>();
		debug.debugLabel = Label("debugLabel", debug.gameObject, "");
	}
}
