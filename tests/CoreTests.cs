/*
 * Tests two core behaviours on a fresh temporary data folder each time: a state change creates and
 * removes its screen, and saved preferences survive a host reset. NewDataFolder must run first in
 * each test, because the host reset clears the data folder that UserPrefs reads and writes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CoreTests
{
	static string NewDataFolder ()
	{
		EngineHost.Reset ();
		// Returns the folder so a test can point a later reset back at the same saved data.
		return EngineHost.DataFolder = Directory.CreateTempSubdirectory ().FullName;
	}

	[Fact]
	public void StateScreenOpensAndGameplayClosesIt ()
	{
		NewDataFolder ();
		// The PAUSED state's screen comes from this registered factory, so the test can find it by
		// the name "PauseScreen".
		EngineHost.RegisterPrefab ("MenusNew/PAUSED", () => new GameObject ("PauseScreen"));
		GameManager game = SingeltonBase<GameManager>.Instance;
		game.ChangeState (GameManager.GameState.GAMEPLAY);
		game.ChangeState (GameManager.GameState.PAUSED);
		// The screen only appears after a host step, not inside ChangeState itself.
		EngineHost.Step ();
		GameObject screen = EngineHost.Objects.Single (o => o.name.StartsWith ("PauseScreen"));
		Assert.Equal (GameManager.GameState.GAMEPLAY, game.GetPreviousGameState ());
		Assert.Equal (GameManager.GameState.PAUSED, game.GetCurrentGameState ());
		game.ChangeState (GameManager.GameState.GAMEPLAY);
		EngineHost.Step ();
		// The test uses == rather than Assert.Null, so a destroyed UnityEngine object counts as
		// null here.
		Assert.True (screen == null);
	}

	[Fact]
	public void SavedCoinsAndUnlocksLoadAgain ()
	{
		string folder = NewDataFolder ();
		UserPrefs.Load ();
		// A folder with no saved data loads level 1 with sound on.
		Assert.Equal (1, UserPrefs.currentLevel);
		Assert.True (UserPrefs.isSound);
		UserPrefs.totalCoins = 4321;
		UserPrefs.unlockLevelsArrays [0] = 7;
		UserPrefs.modesUnlockArray [2] = true;
		UserPrefs.Save ();
		// These in-memory values are set back by hand, so the checks below can only pass if Load
		// reads the saved file again.
		UserPrefs.totalCoins = 0;
		UserPrefs.unlockLevelsArrays [0] = 1;
		UserPrefs.modesUnlockArray [2] = false;
		EngineHost.Reset ();
		EngineHost.DataFolder = folder;
		UserPrefs.Load ();
		Assert.Equal (4321, UserPrefs.totalCoins);
		Assert.Equal (7, UserPrefs.unlockLevelsArrays [0]);
		Assert.True (UserPrefs.modesUnlockArray [2]);
	}
}
