// The scene "MenusScene": the managers, the main menu, level selection, the episode carousel and the vehicle stand.
using UnityEngine;
using static Host;

public static class MenusScene
{
	/// <summary>
	/// Runs on every load of MenusScene, including the first one at Start. The manager blocks below
	/// are guarded by name, so a reload adds only the objects outside those guards.
	/// </summary>
	public static void Build()
	{
		// The managers are kept across scene loads (DontDestroyOnLoad): coming back to this scene finds them alive.
		if (GameObject.Find("GameManager") == null)
		{
			GameObject gm = Go("GameManager");
			gm.Add<GameManager>();
			gm.Add<ScreenShot>();
		}
		if (GameObject.Find("SoundManager") == null)
		{
			GameObject sound = Go("SoundManager");
			sound.Add<AudioSource>();
			sound.Add<SoundManager>();
		}
		if (GameObject.Find("SubMenusManager") == null)
		{
			GameObject screens = Go("SubMenusManager");
			// The background is made only together with its manager, as its child, and starts
			// hidden.
			screens.Add<SubMenusManager>().background = Sprite("Background", screens, "backdrop", false).gameObject;
		}
		if (GameObject.Find("AdsManager") == null)
		{
			Go("AdsManager").Add<AdsManager>();
		}
		if (GameObject.Find("GAManager") == null)
		{
			Go("GAManager").Add<GAManager>();
		}
		// Placed 2 up and 8 back from the car stand at the origin, pitched 5 degrees down toward
		// it.
		GameObject cam = Go("MainCamera", null, true, "MainCamera").At(0, 2, -8, 0, 5);
		cam.Add<Camera>();
		// Unlike the managers, the camera, SocialManager and everything after this line are built
		// anew on every load.
		Go("SocialManager").Add<Prime31.SocialManager>();
		GameObject ui = Go("UIRoot");
		ui.Add<ScreenResolutionHandler>();

		GameObject main = Go("MainMenu", ui);
		main.Add<UIPanel>();
		MainMenuEventListner mm = main.Add<MainMenuEventListner>();
		main.Add<PDController>();
		mm.coinsLabel = Label("coinsLabel", main, "0");
		// The shadow's own UILabel starts empty, and ChildLabel ties it to coinsLabel.
		Go("coinsShadow", main).Add<UILabel>().gameObject.Add<ChildLabel>().parent = mm.coinsLabel;
		mm.socialPanel = Go("SocialPanel", main, false);
		UILabel tweet = Label("TweetText", mm.socialPanel, "Driving my bus through the city!");
		// The counter's label is a separate UILabel; labelToCount points it at the tweet text.
		Go("CharactersLeft", mm.socialPanel).Add<UILabel>().gameObject.Add<CharacterCounter>().labelToCount = tweet;
		mm.SocialBtn = Button("SocialBtn", main, "share-up");
		mm.modeunlockPopup = Go("ModeUnlockPopup", main);
		Label("ModeUnlockText", mm.modeunlockPopup, "Free and Kids modes unlocked!");
		mm.unlockAllBtn = Button("UnlockAllBtn", main, "unlock-all");
		mm.restoreBtn = Button("RestoreBtn", main, "restore");
		// All four lock sprites start shown, while the FreeMode sprite starts hidden.
		mm.FunlockSprite = Sprite("FunLock", main, "lock").gameObject;
		mm.KidslockSprite = Sprite("KidsLock", main, "lock").gameObject;
		mm.InvinciblelockSprite = Sprite("InvincibleLock", main, "lock").gameObject;
		mm.FreelockSprite = Sprite("FreeLock", main, "lock").gameObject;
		mm.FreeSprite = Sprite("FreeMode", main, "free", false).gameObject;
		main.Add<RemoveBanner>().addMessage = Label("AdNotice", main, "Ads keep this game free").gameObject;

		// Level selection: two panels of eight level buttons named by their level numbers.
		GameObject select = Go("LevelSelection", ui, false);
		select.Add<UIPanel>();
		LevelSelectionMenuManager lsm = select.Add<LevelSelectionMenuManager>();
		lsm.dragPanel = Go("LevelStrip", select).Add<UIScrollView>();
		lsm.panels = new GameObject[2];
		for (int p = 0; p < 2; p++)
		{
			lsm.panels[p] = Go("Panel" + (p + 1), lsm.dragPanel.gameObject);
			for (int i = 1; i <= 8; i++)
			{
				// Button names are level numbers: panel 1 holds "1" to "8" and panel 2 holds "9"
				// to "16", matching GameplayScene's 16 levels. Each is tagged btnLevel.
				GameObject b = Button((p * 8 + i).ToString(), lsm.panels[p], "level-btn");
				b.tag = "btnLevel";
				LevelSelectionMenuListnerNew l = b.Add<LevelSelectionMenuListnerNew>();
				l.lockedSprite = Sprite("Locked", b, "lock").gameObject;
				l.SelectedSprite = Sprite("Selected", b, "selected").gameObject;
			}
		}
		// The level selection starts inactive, so the main menu is the one showing at start.
		Go("MenuManager").Add<MenuManager>().menus = new[] { main, select };

		GameObject carousel = Go("EpisodeCarousel", ui, true, "CarouselMenu");
		UI.CarouselEventListenerNew episodes = carousel.Add<UI.CarouselEventListenerNew>();
		episodes.episodeLocks = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// For i = 0 this makes button Episode1 with sprite "episode1" and stores its child
			// lock sprite Episode1Lock. All three locks start shown.
			episodes.episodeLocks[i] = Sprite("Episode" + (i + 1) + "Lock", Button("Episode" + (i + 1), carousel, "episode" + (i + 1)), "lock").gameObject;
		}

		// The vehicle on its turning stand; a drag in the middle of the screen turns it and tilts the camera.
		GameObject stand = Go("CarStand").At(0, 0, 0);
		stand.Add<RotateCarStand>();
		GameObject vehicle = Go("Vehicle", stand);
		VehicleStats stats = vehicle.Add<VehicleStats>();
		stats.name = "City Bus";
		stats.topspeed = 60;
		stats.accel = 3;
		stats.control = 0.7f;
		VehicleColorManager colors = vehicle.Add<VehicleColorManager>();
		colors.bodyPart = Go("Body", vehicle).Add<MeshRenderer>();
		// The body has one material named "paint". The four entries below are separate materials
		// named paint0 to paint3, numbered by vehicleNo 0 to 3.
		colors.bodyPart.materials = new[] { new Material(Shader.Find("Standard")) { name = "paint" } };
		colors.textures = new VehicleMaterial[4];
		for (int i = 0; i < 4; i++)
		{
			colors.textures[i] = new VehicleMaterial { vehicleNo = i, texture = new Material(Shader.Find("Standard")) { name = "paint" + i } };
		}
		VehicleSwipeController swipe = Go("VehicleSwipe").Add<VehicleSwipeController>();
		// The swipe moves the vehicle and the menu camera made above.
		swipe.ObjectToMove = vehicle.transform;
		swipe.maincamera = cam.transform;
	}
}
