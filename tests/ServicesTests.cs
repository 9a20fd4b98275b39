using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Interstitial ads and the cloud save of gems, through the host.
/// </summary>
public class ServicesTests
{
	const string AD = "showed an interstitial ad";
	const string TURN_GOOGLE_PLAY = "click settingsButton\nclick googlePlayButton\nwait 30\nshow\nclick closeButton\n";

	static int count(string output, string text) => Regex.Matches(output, text).Count;

	[Fact]
	public void MenuShowsAnAdAfterALevelButNotFirstNorTwiceIn12Seconds()
	{
		// 30 s first, so the ad has loaded again by the second finish and only the 12 s rule holds it back.
		string output = HostRunner.Run("wait 1800\n" + HostRunner.FINISH_LEVEL_1 + HostRunner.FINISH_LEVEL_1 + "wait 720\n" + HostRunner.FINISH_LEVEL_1);
		// Split at each level's start: the first menu load, then the menu after each finish.
		Assert.Equal(new[] { 0, 1, 0, 1 }, output.Split("> click tile1").Select(p => count(p, AD)));
	}

	[Fact]
	public void GooglePlaySavesGemsAndBringsThemBackOnANewRunThenSignsOut()
	{
		string prefs = HostRunner.NewPrefsDir();
		string output = HostRunner.Run("wait 60\n" + TURN_GOOGLE_PLAY + HostRunner.FINISH_LEVEL_1 + "show\n", prefs);
		Assert.Contains("googlePlayButtonText: CONNECTED", output);
		Assert.Contains("worldGems: 4 x", output);

		// Turned on in an earlier run, it connects at start.
		output = HostRunner.Run("wait 60\nclick settingsButton\nshow\n", prefs);
		Assert.Contains("googlePlayButtonText: CONNECTED", output);

		// PlayerPrefs cleared, the saved game kept.
		foreach (string file in Directory.GetFiles(prefs).Where(f => !Path.GetFileName(f).StartsWith("savedgame")))
			File.Delete(file);
		output = HostRunner.Run("wait 60\nshow\n" + TURN_GOOGLE_PLAY + "show\nclick settingsButton\nclick googlePlayButton\nshow\n", prefs);
		string[] parts = output.Split("> click settingsButton");
		Assert.Contains("worldGems: 0 x", parts[0]);
		Assert.Contains("googlePlayButtonText: CONNECTED", parts[1]);
		Assert.Contains("tile1/gems: 4", parts[1]);
		Assert.Contains("worldGems: 4 x", parts[1]);
		Assert.Contains("googlePlayButtonText: DISCONNECTED", parts[2]);
	}
}
