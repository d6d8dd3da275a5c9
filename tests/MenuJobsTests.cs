/*
 * Covers the menu flows: main menu buttons, mode unlocks, settings, level selection, quality
 * choice, the store and billing, the out-of-time and buy-coins dialogs, and the loading screen.
 * Start writes the prefs a test needs to a fresh folder before the host boots, and Restart quits
 * and boots again on that same folder. The logs list and Billing.testPays are static and shared,
 * so Start clears the log and the tests that turn on payments turn them off in a finally block.
 * Assertions read game state, "show" text, logged lines and opened URLs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using StoreBilling;
using UnityEngine;
using Xunit;
using GS = GameManager.GameState;

public class MenuJobsTests
{
	/// <summary>
	/// Filled through EngineHost.Log and cleared in each Start.
	/// </summary>
	static List<string> logs = new List<string> ();
	static string dir;

	// Starts on a fresh data folder with the prefs that setup gives.
	static void Start (Action setup = null)
	{
		dir = Directory.CreateTempSubdirectory ().FullName;
		EngineHost.Reset ();
		EngineHost.DataFolder = dir;
		// Defaults are loaded and then changed by setup and saved before Host.Start, so the
		// booting game reads them from disk.
		UserPrefs.Load ();
		setup?.Invoke ();
		UserPrefs.Save ();
		Host.Start (dir);
		logs.Clear ();
		// The log hook is attached after the boot, so startup messages are not collected.
		EngineHost.Log = logs.Add;
	}

	// The player quits and starts the game again on the same data.
	static void Restart ()
	{
		Host.Do ("quit");
		Host.Start (dir);
	}

	static void Tap (string line)
	{
		Assert.Equal ("", Host.Do ("tap " + line));
	}

	static void Is (GS state)
	{
		Assert.Equal (state, SingeltonBase<GameManager>.Instance.GetCurrentGameState ());
	}

	static void Wait (string t)
	{
		// Unlike Tap, this does not check the reply.
		Host.Do ("wait " + t);
	}

	static string Show => Host.Do ("show");
	static bool Muted => SingeltonBase<SoundManager>.Instance.GetComponent<AudioSource> ().mute;

	[Fact]
	public void MainMenuButtonsReachTheirScreens ()
	{
		Start (() => { UserPrefs.totalCoins = 250; UserPrefs.episodeUnlockArray [1] = true; });
		Assert.Contains ("\ncoinsLabel \"250\"", Show);
		// With episode slot 1 set, Episode2 shows unlocked and Episode3 keeps its lock.
		Assert.Contains ("\nEpisode2 [episode2]\nEpisode3 [episode3]\nEpisode3Lock [lock]", Show);
		Assert.DoesNotContain ("Episode1Lock", Show);
		// A coin change made in memory shows on the label after one short wait.
		UserPrefs.totalCoins = 300;
		Wait ("0.02");
		Assert.Contains ("\ncoinsLabel \"300\"", Show);
		Tap ("MainMenu Play");
		Is (GS.LEVELSELECTIONMENU);
		Tap ("LevelSelection Back");
		Tap ("MainMenu NormalModeClicked");
		Is (GS.LEVELSELECTIONMENU);
		Assert.Equal (Constants.GAME_MODE.JUST_DRIVING, Constants.GameMode);
		Tap ("LevelSelection Back");
		Tap ("MainMenu ShowSharePanel");
		Assert.Contains ("\nTweetText \"Driving my bus through the city!\"\nCharactersLeft \"108\"\nSocialBtn [share-p]", Show);
		Tap ("MainMenu ShowSharePanel");
		Assert.DoesNotContain ("\nTweetText", Show);
		Assert.Contains ("\nSocialBtn [share-up]", Show);
		Tap ("MainMenu ShowSettings");
		Assert.Contains ("\nSettingsMenu", Show);
		Tap ("SettingsMenu HideMenu");
		Tap ("MainMenu ShowShopMenu");
		Is (GS.STORE);
		Tap ("StoreMenu BackBtn");
		Tap ("MainMenu MoreGames");
		Tap ("MainMenu Fb");
		Tap ("MainMenu Tweet");
		// Each of the three buttons opened one URL, in tap order.
		Assert.Collection (EngineHost.OpenedUrls, u => Assert.StartsWith ("market://search", u), u => Assert.StartsWith ("https://www.facebook.com/", u), u => Assert.StartsWith ("https://twitter.com/", u));
		Tap ("MainMenu onClickRestore");
		Assert.Contains ("Billing: nothing to restore", logs);
		Assert.Contains ("\nmsg \"Nothing to restore.\"", Show);
		Assert.False (UserPrefs.isAllUnlocked);
		Tap ("MainMenu onClickUnlockAll");
		Is (GS.MAINMENU);
		// The purchase fails because Billing.testPays is off, and the state stays on the main
		// menu.
		Assert.Single (logs, l => l.EndsWith ("purchase unlockAll not paid"));
		Assert.Contains ("\nmsg \"Purchase failed.\"", Show);
		Assert.False (UserPrefs.isAllUnlocked);
	}

	/// <summary>
	/// Pairs each main menu button prefix with the mode it selects, in slot order 0..3.
	/// </summary>
	static (string, Constants.GAME_MODE)[] modes = new[] { ("Fun", Constants.GAME_MODE.MEM_MODE), ("Free", Constants.GAME_MODE.DESTRUCTION_MODE), ("Kids", Constants.GAME_MODE.ENDLESS_MODE), ("Invincible", Constants.GAME_MODE.UNLIMITED_TYRE) };

	[Fact]
	public void ModesNeedTheirSlotAndSlotOneOpensOncePastFiveLevels ()
	{
		Start ();
		Is (GS.MAINMENU);
		foreach (var m in modes) {
			Tap ("MainMenu " + m.Item1 + "ModeClicked");
			Is (GS.UNLOCKMODES);
			Assert.Equal (m.Item2, UnlockModesEventListner.mode);
			// A locked mode opens the unlock screen titled with the mode's name.
			Assert.Contains ("\nUnlockModesMenu\nTitle \"Mode Locked\"\nmsgLabel \"" + m.Item2 + " locked\"", Show);
			Tap ("UnlockModesMenu NoBtnOnBuyCoin");
			Is (GS.MAINMENU);
			Assert.DoesNotContain ("UnlockModesMenu", Show);
		}
		// With the unlock at 6 and slots 2 and 3 preset, the game boots straight into
		// MODEUNLOCKED, and slot 1 opens as well.
		Start (() => { UserPrefs.unlockLevelsArrays [0] = 6; UserPrefs.modesUnlockArray [2] = UserPrefs.modesUnlockArray [3] = true; });
		Is (GS.MODEUNLOCKED);
		Assert.Contains ("\nModeUnlockText", Show);
		Restart ();
		Is (GS.MAINMENU);
		Assert.DoesNotContain ("ModeUnlockText", Show);
		// The opened slot was saved, so it is still set after the restart.
		Assert.True (UserPrefs.modesUnlockArray [1]);
		Assert.Contains ("\nFreeMode [free]", Show);
		Assert.DoesNotContain ("\nFreeLock", Show);
		foreach (var m in modes) {
			Tap ("MainMenu " + m.Item1 + "ModeClicked");
			Is (GS.LEVELSELECTIONMENU);
			Assert.Equal (m.Item2, Constants.GameMode);
			Tap ("LevelSelection Back");
		}
		// Reloading the menu scene from level selection lands on the main menu, because Back was
		// the last tap.
		Application.LoadLevel ("MenusScene");
		Wait ("0.04");
		Is (GS.MAINMENU);
		// At an unlock of 5, slot 1 stays closed, so the threshold is past five levels.
		Start (() => UserPrefs.unlockLevelsArrays [0] = 5);
		Is (GS.MAINMENU);
		Assert.False (UserPrefs.modesUnlockArray [1]);
	}

	[Fact]
	public void AllUnlockedHidesAndIgnoresRestoreAndUnlockAll ()
	{
		Start (() => UserPrefs.isAllUnlocked = true);
		Assert.DoesNotContain ("\nRestoreBtn", Show);
		Assert.DoesNotContain ("\nUnlockAllBtn", Show);
		Tap ("MainMenu onClickRestore");
		Tap ("MainMenu onClickUnlockAll");
		Is (GS.MAINMENU);
		// Neither button did anything: no billing log line and no result popup.
		Assert.Empty (logs);
		Assert.DoesNotContain ("IAPResultPopup", Show);
	}

	[Fact]
	public void SettingsScreenSetsSoundControlsAndGraphics ()
	{
		Start ();
		Tap ("MainMenu ShowSettings");
		string s = Show;
		Assert.Contains ("\nsoundBtn [on]", s);
		Assert.Contains ("\ntouchControl [touch-p]", s);
		Assert.Contains ("\nhigh [hign-on]", s);
		Tap ("SettingsMenu ToggleSound");
		Assert.True (Muted);
		// ToggleSound is saved as it happens: reloading the prefs brings back the muted setting
		// over the in-memory true.
		Assert.Contains ("\nsoundBtn [of]", Show);
		UserPrefs.isSound = true;
		UserPrefs.Load ();
		Assert.False (UserPrefs.isSound);
		Tap ("SettingsMenu ToggleSound");
		Assert.False (Muted);
		Assert.True (UserPrefs.isSound);
		Assert.Contains ("\nsoundBtn [on]", Show);
		foreach (var c in new[] { ("Steer", 0, "steerControl [steering-p]"), ("Tilt", 1, "tiltControl [tilt-p]"), ("Touch", 2, "touchControl [touch-p]") }) {
			Tap ("SettingsMenu ChangeControlTo" + c.Item1);
			Assert.Equal (c.Item2, UserPrefs.accelerometerFactor);
			Assert.Contains ("\n" + c.Item3, Show);
			// Splitting on "-p]" gives 2 parts only when exactly one control button shows as
			// pressed.
			Assert.Equal (2, Show.Split ("-p]").Length);
		}
		foreach (var g in new[] { ("Low", 2, "low [low-on]"), ("Med", 1, "med [medium-on]"), ("High", 0, "high [hign-on]") }) {
			Tap ("SettingsMenu ChangeResto" + g.Item1);
			Assert.Equal (g.Item2, UserPrefs.resolution);
			Assert.Contains ("\n" + g.Item3, Show);
			// In the same way, exactly one graphics button shows "-on]".
			Assert.Equal (2, Show.Split ("-on]").Length);
		}
		Tap ("SettingsMenu showPrivacyPolicy");
		Assert.EndsWith ("/privacy", EngineHost.OpenedUrls [0]);
		Tap ("SettingsMenu ShowShopMenu");
		Is (GS.STORE);
		Tap ("StoreMenu BackBtn");
		// Back from the store returns to the settings screen, not the main menu.
		Is (GS.LEVELSETTINGS);
		Tap ("SettingsMenu HideMenu");
		Is (GS.MAINMENU);
		Assert.DoesNotContain ("SettingsMenu", Show);
		Tap ("MainMenu ShowSettings");
		Tap ("SettingsMenu ChangeControlToTilt");
		Tap ("SettingsMenu ChangeRestoLow");
		// The tilt control and the low graphics setting survive a quit and reboot.
		Restart ();
		Tap ("MainMenu ShowSettings");
		Assert.Contains ("\ntiltControl [tilt-p]", Show);
		Assert.Contains ("\nlow [low-on]", Show);
	}

	[Fact]
	public void LevelSelectionLoadsUnlockedLevelsAndRoutesLockedOnes ()
	{
		Start (() => { UserPrefs.unlockLevelsArrays [0] = 3; UserPrefs.currentLevel = 2; });
		Tap ("MainMenu Play");
		string s = Show;
		// With levels up to 3 unlocked, level 4 shows a lock; the selected marker follows level 2,
		// the current level.
		Assert.Contains ("\n2 [level-btn]\nSelected [selected]\n3 [level-btn]\n4 [level-btn]\nLocked [lock]", s);
		Assert.Contains ("\n1 [level-btn]\n2 [level-btn]", s);
		Tap ("4 OnClick");
		// The first locked level offers coins for it, while level 5 further on only shows a
		// notice.
		Is (GS.LOCKEDLEVELUNLOCK);
		Assert.Contains ("\nBuyCoinsDialog", Show);
		Tap ("BuyCoinsDialog NoBtnOnBuyCoin");
		Is (GS.LEVELSELECTIONMENU);
		Assert.DoesNotContain ("BuyCoinsDialog", Show);
		Tap ("5 OnClick");
		Is (GS.LEVELNOTUNLOCKED);
		Assert.Contains ("\nLevelLockedNotice\nTitle \"Level Locked\"\nmsgLabel \"This level is locked", Show);
		Tap ("LevelLockedNotice NoBtnOnBuyCoin");
		Is (GS.LEVELSELECTIONMENU);
		Assert.DoesNotContain ("LevelLockedNotice", Show);
		Tap ("LevelSelection Shop");
		Is (GS.STORE);
		Tap ("StoreMenu BackBtn");
		Tap ("LevelSelection UnlockAllLevels");
		Is (GS.LEVELSELECTIONMENU);
		Assert.Single (logs, l => l.EndsWith ("purchase unlockAllLevels not paid"));
		Assert.Contains ("\nmsg \"Purchase failed.\"", Show);
		Assert.Equal (3, UserPrefs.unlockLevelsArrays [0]);
		Billing.testPays = true;
		// Payment is switched off in finally so a failed tap cannot leave it on for later tests.
		try {
			Tap ("LevelSelection UnlockAllLevels");
		} finally {
			Billing.testPays = false;
		}
		// Unlocking all levels fills every episode's count but does not set isAllUnlocked or open
		// a mode.
		Assert.Equal (new[] { 16, 16, 16 }, UserPrefs.unlockLevelsArrays);
		Assert.False (UserPrefs.isAllUnlocked);
		Assert.False (UserPrefs.modesUnlockArray [2]);
		Tap ("LevelSelection RightPanel");
		Assert.Contains ("\n9 [level-btn]", Show);
		// The right panel shows the page with level 9, and a second tap wraps back to level 1.
		Assert.DoesNotContain ("\n1 [level-btn]", Show);
		Tap ("LevelSelection RightPanel");
		Assert.Contains ("\n1 [level-btn]", Show);
		Tap ("LevelSelection LeftPanel");
		Assert.Contains ("\n9 [level-btn]", Show);
		Tap ("LevelSelection LeftPanel");
		UserPrefs.currentEnv = 0;
		Tap ("3 OnClick");
		Assert.Equal (3, UserPrefs.currentLevel);
		// Choosing level 3 also changes currentEnv from 0 to 1.
		Assert.Equal (1, UserPrefs.currentEnv);
		Assert.Contains ("GA design LevelSelectionMenu:Level3:Selected", logs);
		Wait ("4");
		Assert.StartsWith ("state GAMEPLAY coins 0 level 3 scene " + GameplayScene.Name, Show);
		Start ();
		Tap ("MainMenu Play");
		Tap ("LevelSelection Back");
		Is (GS.MAINMENU);
		Assert.DoesNotContain ("\nLevelSelection", Show);
	}

	[Fact]
	public void QualityIsPickedFromMemoryUntilSet ()
	{
		// Each tuple holds a memory size, the quality pref expected, the engine quality level
		// expected, and whether quality then counts as set.
		foreach (var q in new[] { (1000, 2, 0), (1999, 3, 5), (2000, 4, 5) }) {
			Start ();
			EngineHost.SystemMemorySize = q.Item1;
			Tap ("MainMenu Play");
			Assert.Equal (q.Item2, UserPrefs.qualityLevel);
			Assert.Equal (q.Item3, QualitySettings.GetQualityLevel ());
			Assert.Equal (q.Item3 == 5, UserPrefs.qualitySet);
		}
		EngineHost.SystemMemorySize = 300;
		Application.LoadLevel ("MenusScene");
		Wait ("0.04");
		Is (GS.LEVELSELECTIONMENU);
		// Quality is already set from the last round, so 300 of memory no longer changes it.
		Assert.Equal (5, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void StoreSellsPacksThroughBillingAndGoesBack ()
	{
		Start ();
		Tap ("MainMenu ShowShopMenu");
		string s = Show;
		foreach (string l in new[] { "5,000\"\nPrice \"$0.99", "20,000\"\nPrice \"$1.99", "50,000\"\nPrice \"$4.99", "125,000\"\nPrice \"$9.99", "300,000\"\nPrice \"$19.99" }) {
			Assert.Contains ("\nCoins \"" + l + "\"", s);
		}
		Tap ("StoreMenu coinsPackage3Pressed");
		Assert.Contains (logs, l => l.EndsWith ("Coin15 not paid"));
		Assert.Contains ("\nmsg \"Purchase failed.\"", Show);
		Assert.Equal (0, UserPrefs.totalCoins);
		Billing.testPays = true;
		try {
			int total = 0;
			foreach (var p in new[] { ("coinsPackage1Pressed", 5000), ("coinsPackage2Pressed", 20000), ("coinsPackage3Pressed", 50000), ("bcoinsPackage4Pressed", 125000), ("coinsPackage5Pressed", 300000) }) {
				Tap ("StoreMenu " + p.Item1);
				// Each paid pack adds its coins; the five packs total 5000 + 20000 + 50000 +
				// 125000 + 300000 = 500000.
				Assert.Equal (total += p.Item2, UserPrefs.totalCoins);
			}
			Tap ("MainMenu onClickUnlockAll");
		} finally {
			Billing.testPays = false;
		}
		Assert.Contains ("\ncoinslbl \"500000\"", Show);
		Assert.True (UserPrefs.isAllUnlocked);
		// The unlock-all purchase opens all four modes and every episode's levels.
		Assert.Equal (new[] { true, true, true, true }, UserPrefs.modesUnlockArray);
		Assert.Equal (new[] { 16, 16, 16 }, UserPrefs.unlockLevelsArrays);
		Tap ("StoreMenu BackBtn");
		Is (GS.MAINMENU);
		Assert.DoesNotContain ("StoreMenu", Show);
	}

	// A level running whose time is over, with too few coins to buy more.
	static void TimeOver ()
	{
		// The prefs are fresh, so there are 0 coins and no fuel purchase can be paid for.
		Start ();
		Tap ("MainMenu Play");
		Tap ("1 OnClick");
		Wait ("4");
		Tap ("CityBusLevelManager OutofTime");
		Assert.Contains ("\nOutOfTimeMenu", Show);
	}

	[Fact]
	public void OutOfCoinsDialogRoutesToStoreBackAndHome ()
	{
		TimeOver ();
		Tap ("OutOfTimeMenu btnFuel25Clicked");
		// With no coins, the 25 fuel button leads to the out-of-coins dialog.
		Is (GS.OUTOFCOINS);
		Assert.Contains ("\nOutOfCoinsMenu", Show);
		Tap ("OutOfCoinsMenu StoreButton");
		Is (GS.STORE);
		Tap ("StoreMenu BackBtn");
		// Back from the store returns to the out-of-time menu, and the out-of-coins dialog is
		// gone.
		Assert.Contains ("\nOutOfTimeMenu", Show);
		Assert.DoesNotContain ("OutOfCoinsMenu", Show);
		Tap ("OutOfTimeMenu btnFuel50Clicked");
		Tap ("OutOfCoinsMenu No");
		Assert.Contains ("\nOutOfTimeMenu", Show);
		Assert.DoesNotContain ("OutOfCoinsMenu", Show);
		Tap ("OutOfTimeMenu btnFuel75Clicked");
		Tap ("OutOfCoinsMenu HomeButton");
		Wait ("0.04");
		Assert.StartsWith ("state MAINMENU coins 0 level 1 scene MenusScene", Show);
	}

	[Fact]
	public void BuyCoinsDialogRoutesByThePreviousState ()
	{
		TimeOver ();
		// The state is forced, so the dialog's previous state is TIMEOVER.
		SingeltonBase<GameManager>.Instance.ChangeState (GS.LOCKEDLEVELUNLOCK);
		Tap ("BuyCoinsDialog NoBtnOnBuyCoin");
		// No returns to the previous state, here TIMEOVER.
		Is (GS.TIMEOVER);
		Assert.Contains ("\nOutOfTimeMenu", Show);
		SingeltonBase<GameManager>.Instance.ChangeState (GS.LOCKEDLEVELUNLOCK);
		Tap ("BuyCoinsDialog YesBtnOnBuyCoinClicked");
		Is (GS.STORE);
		Tap ("StoreMenu BackBtn");
		Is (GS.TIMEOVER);
		Assert.Contains ("\nOutOfTimeMenu", Show);
		Start ();
		Tap ("MainMenu Play");
		// Fresh prefs leave level 2 locked, so this opens the buy-coins dialog from level
		// selection.
		Tap ("2 OnClick");
		Tap ("BuyCoinsDialog YesBtnOnBuyCoinClicked");
		Is (GS.STORE);
		Assert.DoesNotContain ("BuyCoinsDialog", Show);
		Tap ("StoreMenu BackBtn");
		// This time the store's Back goes to level selection, the state the dialog was opened
		// from.
		Is (GS.LEVELSELECTIONMENU);
		Assert.DoesNotContain ("StoreMenu", Show);
	}

	[Fact]
	public void LoadingMutesCountsDownAndGoes ()
	{
		Start ();
		Tap ("MainMenu Play");
		Tap ("1 OnClick");
		// Sound is muted while the loading screen shows and back on by the first frame of
		// gameplay.
		Assert.True (Muted);
		Assert.Contains ("\nloadinglbl \"Loading...\"", Show);
		Wait ("0.02");
		Assert.False (Muted);
		Is (GS.GAMEPLAY);
		Assert.Equal (GameplayScene.Name, Application.loadedLevelName);
		foreach (string n in new[] { "3", "2", "1" }) {
			Assert.Contains ("\nlbl" + n + " \"" + n + "\"", Show);
			// The ad waits for the end of the 3-2-1 countdown, with 0.7 s per number.
			Assert.DoesNotContain ("Ad: interstitial shown", logs);
			Wait ("0.7");
		}
		Assert.Contains ("Ad: interstitial shown", logs);
		// isloading is still true after the ad and clears by about 1.5 s later, when the loading
		// screen has gone.
		Assert.True (UserPrefs.isloading);
		Wait ("1.5");
		Assert.DoesNotContain ("\nLoading", Show);
		Assert.False (UserPrefs.isloading);
	}

	[Fact]
	public void LoadingKeepsSoundOffAndShowsNoAdWhileAdsAreOff ()
	{
		Start (() => { UserPrefs.isSound = false; UserPrefs.isIgnoreAds = true; });
		Tap ("MainMenu Play");
		Tap ("1 OnClick");
		Assert.DoesNotContain ("addMessage", Show);
		Wait ("4");
		// With sound off, loading does not unmute, and with ads off, no interstitial is shown.
		Assert.True (Muted);
		Is (GS.GAMEPLAY);
		Assert.DoesNotContain ("Ad: interstitial shown", logs);
	}
}
