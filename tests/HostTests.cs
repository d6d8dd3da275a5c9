/*
 * Walks the Host from the main menu into level 1 and checks the "show" text. The first line of
 * each snapshot is a header with the state, coins, level and scene, and each later line starts
 * with an object name, followed by a [sprite] or a "label text" where it has one.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void PlayThenLevelOneStartsTheHud()
	{
		Host.Start(Directory.CreateTempSubdirectory().FullName);
		string menu = Host.Do("show");
		Assert.StartsWith("state MAINMENU coins 0 level 1 scene MenusScene", menu);
		Assert.Contains("\nMainMenu\n", menu);
		Assert.Contains("\ncoinsLabel \"0\"", menu);
		// A successful command returns an empty string.
		Assert.Equal("", Host.Do("tap MainMenu Play"));
		Assert.Contains("\n1 [level-btn]", Host.Do("show"));
		Assert.Equal("", Host.Do("tap 1 OnClick"));
		// Ten seconds cover loading and the countdown, so the HUD is up and the loading screen has
		// gone.
		Assert.Equal("", Host.Do("wait 10"));
		string hud = Host.Do("show");
		Assert.StartsWith("state GAMEPLAY coins 0 level 1 scene " + GameplayScene.Name, hud);
		Assert.Contains("\nHUD\n", hud);
		Assert.Contains("\nstop2Label \"Central\"", hud);
		Assert.DoesNotContain("Loading", hud);
		Assert.DoesNotContain("MainMenu", hud);
		Assert.Contains("\nspeedLabel \"0\"", hud);
	}
}
