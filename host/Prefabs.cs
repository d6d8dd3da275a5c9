// The prefabs under Resources: the loading screen, a screen per game state that has one, the popups, the person and effects.
using System;
using CityBus;
using UnityEngine;
using static Host;

public static class Prefabs
{
	/// <summary>
	/// Host.Prefab wraps build. Each load builds fresh objects into their own list, fills blanks
	/// only for those objects, then restores the outer list, so a prefab loaded in the middle of a
	/// scene build does not mix with the scene's objects.
	/// </summary>
	static void Reg(string path, Func<GameObject> build)
	{
		EngineHost.RegisterPrefab(path, Prefab(build));
	}

	// A screen: a root with its panel, a title and the script.
	static GameObject Panel<T>(string name, string title, out T script) where T : Component
	{
		GameObject g = Go(name);
		g.Add<UIPanel>();
		Label("Title", g, title);
		script = g.Add<T>();
		return g;
	}

	public static void Register()
	{
		// The path is the key for Resources.Load, which the open command also uses, so "open
		// MenusNew/Loading" builds this screen.
		Reg("MenusNew/Loading", () =>
		{
			LoadingMenuEventListner l;
			GameObject g = Panel("Loading", "Bus Driver", out l);
			l.levelText = Label("levelText", g, "Get ready");
			l.loadinglbl = Label("loadinglbl", g, "Loading...").gameObject;
			l.addMessage = Label("addMessage", g, "Ads keep this game free").gameObject;
			l.tapToStart = Label("tapToStart", g, "Tap to start", false).gameObject;
			// The countdown digits are hidden twice: lblParent and each digit start inactive, so a
			// digit shows only when both are activated.
			l.lblParent = Go("lblParent", g, false);
			l.lbl3 = Label("lbl3", l.lblParent, "3", false).gameObject;
			l.lbl2 = Label("lbl2", l.lblParent, "2", false).gameObject;
			l.lbl1 = Label("lbl1", l.lblParent, "1", false).gameObject;
			return g;
		});
		Reg("MenusNew/LEVELSETTINGS", () =>
		{
			LevelSettingsMenuEventListner s;
			GameObject g = Panel("SettingsMenu", "Settings", out s);
			s.coinsLabel = Label("coinsLabel", g, "");
			s.soundBtn = Button("soundBtn", g, "on");
			// Added disabled, so the sound button plays nothing on its own.
			s.soundBtn.Add<UIPlaySound>().enabled = false;
			s.steerControl = Button("steerControl", g, "steering");
			s.tiltControl = Button("tiltControl", g, "tilt");
			s.touchControl = Button("touchControl", g, "touch");
			// All three quality buttons start on their "-off" sprites.
			s.high = Button("high", g, "high-off");
			s.med = Button("med", g, "medium-off");
			s.low = Button("low", g, "low-off");
			return g;
		});
		Reg("MenusNew/STORE", () =>
		{
			StoreMenuEventListner s;
			GameObject g = Panel("StoreMenu", "Store", out s);
			s.coinslbl = Label("coinslbl", g, "");
			s.arrayOfCoins = new CoinsDetail[5];
			for (int i = 0; i < 5; i++)
			{
				GameObject pack = Button("Pack" + (i + 1), g, "coins-pack");
				// Each pack is a tappable button, but CoinsDetail keeps only its two labels, both
				// empty at first.
				s.arrayOfCoins[i] = new CoinsDetail { PackageCoinslbl = Label("Coins", pack, ""), packageAmountlbl = Label("Price", pack, "") };
			}
			return g;
		});
		Reg("MenusNew/PAUSED", () =>
		{
			PauseMenuEventListner p;
			GameObject g = Panel("PauseMenu", "Paused", out p);
			p.totalCash = Label("totalCash", g, "");
			p.soundBtn = Button("soundBtn", g, "on");
			p.soundBtn.Add<UIPlaySound>().enabled = false;
			p.steerControl = Button("steerControl", g, "steering");
			p.tiltControl = Button("tiltControl", g, "tilt");
			p.touchControl = Button("touchControl", g, "touch");
			return g;
		});
		Reg("MenusNew/LEVELCOMPLETE", () =>
		{
			LevelCompleteMenuLocalize c;
			GameObject g = Panel("LevelCompleteMenu", "Level Complete", out c);
			c.levelCompleteCash = Label("levelCompleteCash", g, "");
			c.timeBonusCash = Label("timeBonusCash", g, "");
			c.penalties = Label("penalties", g, "");
			c.totalCash = Label("totalCash", g, "");
			// Names must match the script's public fields exactly, case included (homebtn2,
			// restartbtn1).
			Buttons(c, g, true, "nextBtn homeBtn1 homebtn2 restartbtn1 restartbtn2");
			c.Star1Filled = Sprite("Star1Filled", g, "star", false).gameObject;
			c.Star2Filled = Sprite("Star2Filled", g, "star", false).gameObject;
			c.Star3Filled = Sprite("Star3Filled", g, "star", false).gameObject;
			return g;
		});
		Reg("MenusNew/CRASHED", () =>
		{
			LevelCrashMenuLocalize c;
			GameObject g = Panel("CrashMenu", "Level Failed", out c);
			c.outOfFuelText = Label("outOfFuelText", g, "Out of fuel!", false).gameObject;
			c.penalties = Label("penalties", g, "");
			// Both fuel buttons are plain objects with a UIButton and no sprite of their own. The
			// sprite is a child, stored in its own field.
			c.halfFuelBtn = Button("halfFuelBtn", g);
			c.halfFuelBtnSp = Sprite("halfFuelSprite", c.halfFuelBtn, "half-fuel");
			c.fullFuelBtn = Button("fullFuelBtn", g);
			c.fullFuelBtnSp = Sprite("fullFuelSprite", c.fullFuelBtn, "full-fuel");
			c.reviveBtn = Button("reviveBtn", g, "revive-video");
			return g;
		});
		// Both states load the same builder, so each path gives an identical OutOfTimeMenu. The
		// price offer is only label text.
		foreach (string state in new[] { "LEVELOUTOFTIME", "TIMEOVER" })
		{
			Reg("MenusNew/" + state, () =>
			{
				OutOfTimeEventListner o;
				GameObject g = Panel("OutOfTimeMenu", "Time Over", out o);
				Label("Offer", g, "20 fuel: 150 coins, 50 fuel: 300 coins, 90 fuel: 500 coins");
				return g;
			});
		}
		Reg("MenusNew/OUTOFCOINS", () =>
		{
			LevelOutOfCoins o;
			return Panel("OutOfCoinsMenu", "Not enough coins", out o);
		});
		Reg("MenusNew/LOCKEDLEVELUNLOCK", () =>
		{
			LevelBuyCoinListener b;
			GameObject g = Panel("BuyCoinsDialog", "Level Locked", out b);
			// Only this dialog gets the LevelBuyCoin tag, although LEVELNOTUNLOCKED uses the same
			// script.
			g.tag = "LevelBuyCoin";
			b.msgLabel = Label("msgLabel", g, "Get coins in the store to unlock this level?");
			return g;
		});

		Reg("MenusNew/LEVELNOTUNLOCKED", () =>
		{
			LevelBuyCoinListener b;
			GameObject g = Panel("LevelLockedNotice", "Level Locked", out b);
			b.msgLabel = Label("msgLabel", g, "This level is locked: finish the levels before it first.");
			Button("BackBtn", g, "back");
			return g;
		});
		Reg("MenusNew/UNLOCKMODES", () =>
		{
			UnlockModesEventListner u;
			GameObject g = Panel("UnlockModesMenu", "Mode Locked", out u);
			u.msgLabel = Label("msgLabel", g, "");
			// The second script's own fields stay unset here and are left to Fill, like any unset
			// reference.
			g.Add<LevelBuyCoinListener>();
			Button("BackBtn", g, "back");
			return g;
		});

		// Popups that nothing in the game opens (run them with `open`), and the purchase result.
		Reg("MenusNew/NewEpisodeUnlocked", () =>
		{
			NewEpisodeUnlocked n;
			GameObject g = Panel("NewEpisodePopup", "New Episode Unlocked", out n);
			n.lblEpisodeName = Label("lblEpisodeName", g, "A new episode");
			return g;
		});
		Reg("MenusNew/NewVehicleUnlocked", () =>
		{
			NewVehicleUnlockedListner n;
			return Panel("NewVehiclePopup", "New Vehicle Unlocked", out n);
		});
		Reg("MenusNew/LevelEnjoy", () =>
		{
			LevelEnjoyMenuEventListner n;
			return Panel("RatePopup", "Enjoying the ride? Rate us!", out n);
		});
		Reg("MenusNew/IAPResult", () =>
		{
			IAPResultHandler r;
			GameObject g = Panel("IAPResultPopup", "Store", out r);
			r.msg = Label("msg", g, "");
			return g;
		});

		// The person waiting at stands and riding the bus, with a bag of three, and the effects.
		Reg("Person", () =>
		{
			// GameplayScene's stands manager loads this prefab by the path Person.
			GameObject g = Go("Person");
			g.Add<Animator>();
			PersonController p = g.Add<PersonController>();
			p.DisappearingEffect = Go("DisappearingEffect", g);
			p.EnteringBusEffect = Go("EnteringBusEffect", g);
			// The three bags are child objects, and all of them start active.
			g.Add<ChooseBag>().allBags = new[] { Go("Bag1", g), Go("Bag2", g), Go("Bag3", g) };
			return g;
		});
		// Both effects are empty objects. CrashSpark is the one the stands manager loads.
		Reg("DisapearingEffect", () => Go("DisapearingEffect"));
		Reg("CrashSpark", () => Go("CrashSpark"));
	}
}
