/*
 * Keeps progress and settings in static fields mirrored to PlayerPrefs. Save and Load both run
 * Sync, which walks one fixed list of keys; the saving flag makes each Int or Bool call either
 * write the field or read it back, so a key added to Sync is both saved and loaded. Bool stores 1
 * or 0 through Int. Fields left out of Sync, such as hits or levelEpisode, are neither saved nor
 * loaded.
 */
using UnityEngine;

/// <summary>
/// Progress and settings. Levels and episodes count from 1; 16 levels an episode, 3 episodes.
/// Saved through PlayerPrefs and loaded again the first time the game touches UserPrefs.
/// </summary>
public static class UserPrefs
{
	public static int totalCoins, currentLevel, currentEpisode, currentEnv, currentFontEpisode, currentVehicle;
	public static int accelerometerFactor, resolution, qualityLevel, adCounter, unlockedEpisodeNumber, hits, mistakes;
	public static bool isSound, isTutorialShown, isAllUnlocked, isIgnoreAds, RateUsNeverClicked, qualitySet;
	public static bool isMusic, isAudioDisabled, isloading, isOutOfFuel, isNewEpisodeUnlocked, canShowTutorialLogs, isAmazonBuild;
	public static int[] unlockLevelsArrays = new int[3];
	public static bool[] episodeUnlockArray = new bool[3];
	public static int[] starsAgainstLevel = new int[16];
	public static int[] levelEpisode = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	public static bool[] modesUnlockArray = new bool[4];
	public static Vector3 respawnPosition;
	public static Quaternion respawnRotation = Quaternion.identity;
	/// <summary>
	/// Direction of the current Sync pass; Sync sets it before any Int call reads it.
	/// </summary>
	static bool saving;

	/// <summary>
	/// Static field initializers run before this body, so the arrays already exist when Load fills
	/// them.
	/// </summary>
	static UserPrefs ()
	{
		Load ();
	}

	public static void Save ()
	{
		Sync (true);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Reads every saved field back; a key never saved gives the new player's value.
	/// </summary>
	public static void Load ()
	{
		Sync (false);
	}

	static void Sync (bool save)
	{
		saving = save;
		Int ("totalCoins", ref totalCoins, 0);
		Int ("currentLevel", ref currentLevel, 1);
		Int ("currentEpisode", ref currentEpisode, 1);
		Int ("currentEnv", ref currentEnv, 1);
		Int ("currentVehicle", ref currentVehicle, 0);
		Int ("accelerometerFactor", ref accelerometerFactor, 2);
		Int ("resolution", ref resolution, 0);
		Int ("qualityLevel", ref qualityLevel, 0);
		Int ("adCounter", ref adCounter, 0);
		Bool ("isSound", ref isSound, true);
		Bool ("isTutorialShown", ref isTutorialShown, false);
		Bool ("isAllUnlocked", ref isAllUnlocked, false);
		Bool ("isIgnoreAds", ref isIgnoreAds, false);
		Bool ("RateUsNeverClicked", ref RateUsNeverClicked, false);
		Bool ("qualitySet", ref qualitySet, false);
		// One loop serves both per-episode arrays, so they must be the same length; keys count
		// from 0, e.g. unlockLevels2 is episode 3.
		for (int i = 0; i < unlockLevelsArrays.Length; i++) {
			Int ("unlockLevels" + i, ref unlockLevelsArrays [i], 1);
			// Only episode 1 (i == 0) starts unlocked for a new player.
			Bool ("episodeUnlock" + i, ref episodeUnlockArray [i], i == 0);
		}
		for (int i = 0; i < starsAgainstLevel.Length; i++) {
			Int ("stars" + i, ref starsAgainstLevel [i], 0);
		}
		for (int i = 0; i < modesUnlockArray.Length; i++) {
			// Likewise only the first mode starts unlocked.
			Bool ("modeUnlock" + i, ref modesUnlockArray [i], i == 0);
		}
	}

	static void Int (string key, ref int value, int newPlayerValue)
	{
		if (saving) {
			PlayerPrefs.SetInt (key, value);
		} else {
			// GetInt returns newPlayerValue when the key was never saved.
			value = PlayerPrefs.GetInt (key, newPlayerValue);
		}
	}

	static void Bool (string key, ref bool value, bool newPlayerValue)
	{
		// On save stored carries the field out; on load Int overwrites it, and the field becomes
		// true only for a stored 1.
		int stored = value ? 1 : 0;
		Int (key, ref stored, newPlayerValue ? 1 : 0);
		value = stored == 1;
	}
}
