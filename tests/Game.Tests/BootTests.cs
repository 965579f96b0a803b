/*
 * Boots the host with its default scene, runs 300 frames and takes one shot, then checks the
 * printed log for the logo and main menu scenes.
 */
namespace Game.Tests;

public class BootTests {
	[Fact]
	public void BootRunsThroughLogoIntoMainMenu() {
		string output = HostRun.Run("frames 300\nshot");
		Assert.Contains("== scene 1-NorvovikLogo ==", output);
		Assert.Contains("== scene 3-MainMenu ==", output);
		foreach(string button in new[] { "Button-Play", "Button-TopScores", "Button-Options", "Button-Help", "Button-Credits" })
			Assert.Contains("[" + button + "]", output);
		Assert.DoesNotContain("Exception", output);
	}
}
