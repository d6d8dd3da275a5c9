/*
 * Xunit tests of the menus and popups around a level: pause, level complete, crash, out-of-time,
 * out-of-coins, new episode and rating. Do sends one or more Host commands and joins their
 * non-empty replies, so a trailing "show" yields the screen text. That text begins with "state …
 * coins … level …" and lists visible elements line by line. Start creates a fresh save directory
 * and sets the coin balance. StartLevel goes on into level 1, and RunOutOfFuel forces a crash
 * within one wait. Tests check the GameManager state, the UserPrefs values and that screen text.
 */
using System.IO;
using System.Linq;
using CityBus;
using UnityEngine;
using Xunit;

public class ScreenJobsTests
{
	static string Do(params string[] lines)
	{
		// Commands run in order because string.Join enumerates the lazy Select one item at a time;
		// empty replies are dropped so they add no blank lines.
		return string.Join("\n", lines.Select(Host.Do).Where(s => s != ""));
	}

	/// <summary>
	/// Kept so a test can call Host.Start again on the same directory and check which prefs were
	/// saved.
	/// </summary>
	static string dir;

	static void Start(int coins = 0)
	{
		Host.Start(dir = Directory.CreateTempSubdirectory().FullName);
		// The balance is set after the host starts, so the fresh save begins with exactly this
		// many coins.
		UserPrefs.totalCoins = coins;
	}

	// From the main menu through level selection into level 1, as a player does.
	static void StartLevel(int coins = 0)
	{
		Start(coins);
		Do("tap MainMenu Play", "tap 1 OnClick", "wait 10");
	}

	static GameManager.GameState State()
	{
		return SingeltonBase<GameManager>.Instance.GetCurrentGameState();
	}

	// The fuel runs out within a second.
	static string RunOutOfFuel()
	{
		// Puts elapsed time 0.5 short of the level's allowed time, so the following wait of 1
		// always crosses it, whatever the level's length.
		BusConductor.instance.hud.fuelTime.timePassed = CityBusLevelManager.instance.currentLevel.totalTimeAllowed - 0.5f;
		return Do("wait 1", "show");
	}

	[Fact]
	public void PauseStopsTimeThenResumesRestartsAndExits()
	{
		StartLevel();
		// Pausing sets time scale to 0 and hides the HUD. Switching to tilt sets
		// accelerometerFactor to 1, and the first sound toggle turns sound off.
		string paused = Do("tap HUD onClickPauseButton", "tap PauseMenu ChangeControlToTilt", "tap PauseMenu ToggleSound", "show");
		Assert.Equal(GameManager.GameState.PAUSED, State());
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("\nHUD\n", paused);
		Assert.Contains("\ntiltControl [tilt-p]\ntouchControl [touch]", paused);
		Assert.Contains("\nsoundBtn [of]", paused);
		Assert.Equal(1, UserPrefs.accelerometerFactor);
		Assert.False(UserPrefs.isSound);
		string resumed = Do("tap PauseMenu ToggleSound", "tap PauseMenu onClickResume", "show");
		Assert.True(UserPrefs.isSound);
		Assert.Equal(GameManager.GameState.GAMEPLAY, State());
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("\nHUD\n", resumed);
		Assert.DoesNotContain("PauseMenu", resumed);
		Do("wait 5", "tap HUD onClickPauseButton", "tap PauseMenu onClickRestart");
		// Restart goes through LOADING before returning to GAMEPLAY.
		Assert.Equal(GameManager.GameState.LOADING, State());
		Assert.Contains("\ntimerLabel \"141\"", Do("wait 10", "show"));
		Assert.Equal(GameManager.GameState.GAMEPLAY, State());
		Assert.StartsWith("state MAINMENU coins 0 level 1 scene MenusScene", Do("tap HUD onClickPauseButton", "tap PauseMenu onClickExit", "wait 1", "show"));
	}

	[Fact]
	public void LevelCompleteShowsCashPaysOnceAndRoutes()
	{
		StartLevel();
		// Both stops of level 1 completed by driving: 500 for the level plus a 40 time bonus, with
		// no penalties, gives 540, and three stars are shown.
		string done = Do("drive 0 100", "wait 30", "drive 0 200", "wait 20", "show");
		Assert.StartsWith("state LEVELCOMPLETE coins 540", done);
		Assert.Contains("\nlevelCompleteCash \"500\"\ntimeBonusCash \"40\"\npenalties \"0\"\ntotalCash \"540\"\nnextBtn\nhomeBtn1\nrestartbtn1\nStar1Filled [star]\nStar2Filled [star]\nStar3Filled [star]", done);
		Assert.DoesNotContain("\nHUD\n", done);
		// The tweet dialog and the retry after it leave coins at 540, so a level pays once per
		// completion.
		Do("wait 3", "tap LevelCompleteMenu bttnTweetPressed");
		Assert.Equal(GameManager.GameState.TWEETDAILOG, State());
		Assert.Equal(540, UserPrefs.totalCoins);
		Assert.StartsWith("state GAMEPLAY coins 540 level 1", Do("tap LevelCompleteMenu bttnRetry", "wait 10", "show"));
		// A forced LevelComplete adds 500 on level 1 (540 to 1040) and 600 on level 2 (1040 to
		// 1640).
		Assert.StartsWith("state GAMEPLAY coins 1040 level 2", Do("tap CityBusLevelManager LevelComplete", "wait 1.2", "tap LevelCompleteMenu bttnContinueClicked", "wait 10", "show"));
		Assert.StartsWith("state MAINMENU coins 1640 level 3 scene MenusScene", Do("tap CityBusLevelManager LevelComplete", "wait 1.2", "tap LevelCompleteMenu bttnHomeClicked", "wait 1", "show"));
	}

	[Fact]
	public void LevelCompleteShowsTheKeptStarsAndNoTotalBelowZero()
	{
		// Values are set directly before opening the menu, so the screen shows the kept single
		// star and these fare and penalty numbers.
		StartLevel(1000);
		UserPrefs.starsAgainstLevel[0] = 1;
		Constants.Totalfarevalue = 100;
		Constants.Totaldeductionvalue = 700;
		string done = Do("open MenusNew/LEVELCOMPLETE", "show");
		// A negative sum is shown as 0 and adds nothing to the 1000 coins.
		Assert.Contains("\ntimeBonusCash \"100\"\npenalties \"700\"\ntotalCash \"0\"", done);
		Assert.Equal(1000, UserPrefs.totalCoins);
		Assert.Contains("\nStar1Filled [star]", done);
		Assert.DoesNotContain("Star2Filled", done);
	}

	[Fact]
	public void NextAfterLevel16GoesToEpisode2Level1()
	{
		Start();
		UserPrefs.currentLevel = UserPrefs.unlockLevelsArrays[0] = 16;
		Do("open MenusNew/Loading", "wait 10", "tap CityBusLevelManager LevelComplete", "wait 1.2");
		string done = Do("show");
		// The newest level of the episode done, the next episode opens.
		Assert.True(UserPrefs.episodeUnlockArray[1] && UserPrefs.isNewEpisodeUnlocked);
		Assert.Contains("\nlevelCompleteCash \"2000\"", done);
		// With a 2000 payout for level 16, the menu swaps to its second button set and drops the
		// next button.
		Assert.Contains("\nhomebtn2\nrestartbtn2\n", done);
		Assert.DoesNotContain("nextBtn", done);
		Assert.StartsWith("state GAMEPLAY coins 2000 level 1", Do("tap LevelCompleteMenu bttnContinueClicked", "wait 10", "show"));
		Assert.Equal(2, UserPrefs.currentEpisode);
	}

	[Fact]
	public void CrashOutOfFuelRevivesRetriesAndLeaves()
	{
		StartLevel(1000);
		string crash = RunOutOfFuel();
		Assert.Equal(GameManager.GameState.CRASHED, State());
		Assert.Contains("\noutOfFuelText \"Out of fuel!\"", crash);
		Assert.False(UserPrefs.isOutOfFuel);
		Assert.DoesNotContain("\nHUD\n", crash);
		// The first revive restores a full 150 timer and turns the bus's physics back on.
		string revived = Do("tap CrashMenu btnRevive", "show");
		Assert.Equal(GameManager.GameState.GAMEPLAY, State());
		Assert.Contains("\nHUD\n", revived);
		Assert.Contains("\ntimerLabel \"150\"", revived);
		Assert.False(BusConductor.instance.hud.target.GetComponent<Rigidbody>().isKinematic);
		RunOutOfFuel();
		Assert.Contains("\ntimerLabel \"74\"", Do("tap CrashMenu btnReviveHalfFuel", "wait 1", "show"));
		// Starting from 1000, the revive and the half-fuel revive together cost 200 coins, and the
		// full-fuel revive costs another 400.
		Assert.Equal(800, UserPrefs.totalCoins);
		RunOutOfFuel();
		Assert.Contains("\ntimerLabel \"150\"", Do("tap CrashMenu btnReviveFullFuel", "wait 0.1", "show"));
		Assert.Equal(400, UserPrefs.totalCoins);
		RunOutOfFuel();
		Assert.StartsWith("state GAMEPLAY coins 400 level 1", Do("tap CrashMenu bttnRetry", "wait 10", "show"));
		RunOutOfFuel();
		// Continue after a crash opens level selection instead of the next level; the level is
		// then entered again from there.
		Assert.StartsWith("state LEVELSELECTIONMENU coins 400 level 1 scene MenusScene", Do("tap CrashMenu bttnContinue", "wait 1", "show"));
		Do("tap 1 OnClick", "wait 10");
		RunOutOfFuel();
		Assert.StartsWith("state MAINMENU coins 400 level 1 scene MenusScene", Do("tap CrashMenu bttnHome", "wait 1", "show"));
	}

	[Fact]
	public void TimeOverBuysFuelSkipsRestartsAndGoesHome()
	{
		StartLevel(1000);
		// Time over mutes sound; buying 50 fuel costs 300 (1000 to 700), resumes play with 50 on
		// the timer and turns sound back on.
		Assert.Contains("\nOutOfTimeMenu\n", Do("tap CityBusLevelManager OutofTime", "show"));
		Assert.Equal(GameManager.GameState.TIMEOVER, State());
		Assert.False(UserPrefs.isSound);
		string bought = Do("tap OutOfTimeMenu btnFuel50Clicked", "show");
		Assert.StartsWith("state GAMEPLAY coins 700", bought);
		Assert.Contains("\nHUD\n", bought);
		Assert.Contains("\ntimerLabel \"50\"", bought);
		Assert.True(UserPrefs.isSound);
		Assert.Contains("\ntimerLabel \"140\"", Do("tap CityBusLevelManager OutofTime", "tap OutOfTimeMenu btnRestartClicked", "wait 10", "show"));
		Assert.True(UserPrefs.isSound);
		// Skip passes the level without pay: the next one opens, is kept, and loads.
		Assert.StartsWith("state GAMEPLAY coins 700 level 2", Do("tap CityBusLevelManager OutofTime", "tap OutOfTimeMenu btnSkipClicked", "wait 10", "show"));
		Assert.True(UserPrefs.isSound);
		Assert.StartsWith("state MAINMENU coins 700 level 2 scene MenusScene", Do("tap CityBusLevelManager OutofTime", "tap OutOfTimeMenu btnHomeClicked", "wait 1", "show"));
		// Restarts on the same save directory, showing that the unlocked level 2 and the sound
		// setting were saved.
		Host.Start(dir);
		Assert.Equal(2, UserPrefs.unlockLevelsArrays[0]);
		Assert.True(UserPrefs.isSound);
	}

	[Fact]
	public void BuyingTimeNeedsMoreCoinsThanThePriceAndKeepsTheSound()
	{
		StartLevel(150);
		// With 150 coins the 25-fuel option opens the out-of-coins screen and takes nothing.
		Do("tap CityBusLevelManager OutofTime", "tap OutOfTimeMenu btnFuel25Clicked");
		Assert.Equal(GameManager.GameState.OUTOFCOINS, State());
		Assert.Equal(150, UserPrefs.totalCoins);
		Assert.True(UserPrefs.isSound);
		// A balance of 501 buys the 75-fuel option and leaves 1, and 151 buys the 25-fuel option
		// and leaves 1, so those options cost 500 and 150. Each purchase needs at least one coin
		// more than its price.
		UserPrefs.totalCoins = 501;
		Assert.Contains("\ntimerLabel \"90\"", Do("tap OutOfCoinsMenu No", "tap OutOfTimeMenu btnFuel75Clicked", "show"));
		Assert.Equal(1, UserPrefs.totalCoins);
		UserPrefs.totalCoins = 151;
		// Sound is muted before time runs out here; after buying, it stays off.
		UserPrefs.isSound = false;
		Assert.Contains("\ntimerLabel \"20\"", Do("tap CityBusLevelManager OutofTime", "tap OutOfTimeMenu btnFuel25Clicked", "show"));
		Assert.Equal(1, UserPrefs.totalCoins);
		Assert.False(UserPrefs.isSound);
	}

	[Fact]
	public void MenuPopupsUnlockTheEpisodeAndClose()
	{
		Start();
		// The carousel's front episode, which the OK reads.
		UserPrefs.currentFontEpisode = 2;
		string ok = Do("open MenusNew/NewEpisodeUnlocked", "tap NewEpisodePopup LevelUnlockedOk", "show");
		// Put back to 0 after the tap so later code does not read episode 2 as the front.
		UserPrefs.currentFontEpisode = 0;
		Assert.True(UserPrefs.episodeUnlockArray[1]);
		Assert.DoesNotContain("Episode2Lock", ok);
		Assert.Contains("\nEpisode3Lock [lock]", ok);
		GameManager.GameState before = SingeltonBase<GameManager>.Instance.GetPreviousGameState();
		// Closing the vehicle popup returns the game to the state it had before the popup opened.
		Assert.DoesNotContain("NewVehiclePopup", Do("open MenusNew/NewVehicleUnlocked", "tap NewVehiclePopup OnClickCross", "show"));
		Assert.Equal(before, State());
		// Words after the method name are passed as the text argument, and the popup shows them as
		// its message.
		string result = Do("open MenusNew/IAPResult", "tap IAPResultPopup SetText Coins added", "show");
		Assert.Contains("\nmsg \"Coins added\"", result);
		Assert.DoesNotContain("IAPResultPopup", Do("tap IAPResultPopup OnClickCross", "show"));
	}

	[Fact]
	public void RatePromptHidesTheHudAndAnswers()
	{
		StartLevel();
		Assert.DoesNotContain("\nHUD\n", Do("open MenusNew/LevelEnjoy", "show"));
		GameManager.GameState before = SingeltonBase<GameManager>.Instance.GetPreviousGameState();
		// Answering no records RateUsNeverClicked and returns to the earlier state; answering yes
		// switches to RATEUS.
		Do("tap RatePopup onClickNo");
		Assert.True(UserPrefs.RateUsNeverClicked);
		Assert.Equal(before, State());
		Do("tap RatePopup onClickYes");
		Assert.Equal(GameManager.GameState.RATEUS, State());
	}
}
