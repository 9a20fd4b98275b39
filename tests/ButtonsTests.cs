/*
 * Runs the host program, or in one test the host's code in this process, and checks the text that
 * each `show` prints. Commands are echoed with a "> " prefix, so splitting on "> show" puts the
 * n-th screen at the start of part n and everything before the first show in part 0. Worlds hold
 * 18 levels each, so the first tile of world w is level 18 × (w − 1) + 1.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Touch buttons (menu tiles and arrows, the game's pads) and the hack codes, through the host.
/// </summary>
public class ButtonsTests
{
    /// <summary>
    /// A pause after each arrow tap or swipe so the page has come to rest before the next command.
    /// </summary>
    const string SETTLE = "wait 40\n";

    static string repeat(string s, int n) => string.Concat(Enumerable.Repeat(s, n));

    /// <summary>
    /// The map rows of the last `show` in the output.
    /// </summary>
    static string lastMap(string output) =>
        string.Join("\n", output.Substring(output.LastIndexOf("scene:")).Split('\n').Where(l => Regex.IsMatch(l, @"^  [0-9A-Za-z]+$")));

    [Fact]
    public void TilesOpenUnlockedLevelsOnlyAndArrowsPageThroughWorldsToTheEnds()
    {
        string output = HostRunner.Run(
            // World 2 is locked on a fresh install: its tile 19 takes no tap.
            "click nextArrow\n" + SETTLE + "click tile1\nwait 2\nshow\n" +
            repeat("click nextArrow\n" + SETTLE, 5) + "show\n" +
            repeat("click backArrow\n" + SETTLE, 6) + "show\n" +
            "click tile1\nwait 2\nshow\n");
        // shows[1] follows the tap on world 2's locked tile, shows[2] is world 7 after five more
        // arrows, shows[3] is world 1 after six back, and shows[4] follows the tap on its tile 1.
        string[] shows = output.Split("> show");

        Assert.Contains("scene: menu", shows[1]);
        Assert.Contains("buttons: nextArrow backArrow editorButton", shows[1]);
        Assert.DoesNotContain("LoadingMap", shows[0]);
        // World 7's first tile is 6 × 18 + 1 = 109, and the last world offers no next arrow.
        Assert.Contains("tile1/level: 109", shows[2]);
        Assert.DoesNotContain("nextArrow", shows[2]);
        // The newline keeps level 1 from matching 10 to 18; world 1's button list has no
        // backArrow.
        Assert.Contains("tile1/level: 1\n", shows[3]);
        Assert.Contains("buttons: nextArrow tile1 ", shows[3]);
        Assert.Contains("scene: game", shows[4]);
    }

    [Fact]
    public void PadButtonMovesThePlayerUntilReleasedAndDoesNothingUnderSettings()
    {
        const string START = "click tile1\nwait 30\n";
        const string PRESS = "press rightPadTogether_right\nwait 10\nshow\nrelease rightPadTogether_right\n";
        string output = HostRunner.Run(START + "show\n" + PRESS + "wait 60\nshow\nwait 60\nshow\n");
        string[] shows = output.Split("> show");
        // In the together layout a press on the right pad hides the left one.
        Assert.DoesNotContain("leftPadTogether_right", shows[2]);
        // The map changes across the hold and then stays the same between the last two shows, so
        // movement stops with the release.
        Assert.NotEqual(lastMap(shows[1]), lastMap(shows[3]));
        Assert.Equal(lastMap(shows[3]), lastMap(shows[4]));
        Assert.Contains("scene: game", shows[4]);

        // Here the pad is pressed while the settings panel is open, so the left pad stays shown
        // and the map does not change.
        output = HostRunner.Run(START + "show\nclick settingsButton\n" + PRESS + "click closeButton\nwait 60\nshow\n");
        shows = output.Split("> show");
        Assert.Contains("leftPadTogether_right", shows[2]);
        Assert.Equal(lastMap(shows[1]), lastMap(shows[3]));
    }

    [Fact]
    public void PageDotFollowsArrowsSwipesAndTapsAndATapScrollsToItsWorld()
    {
        // A swipe of −700 moves one page forward like the next arrow; dot6 goes to world 6, whose
        // tile 1 is 5 × 18 + 1 = 91.
        string output = HostRunner.Run("show\nclick nextArrow\n" + SETTLE + "show\nswipe -700\n" + SETTLE + "show\n" +
            "click dot6\nwait 100\nshow\nclick backArrow\n" + SETTLE + "show\n");
        string[] shows = output.Split("> show");

        Assert.Contains("pageDots: dot1 highlighted", shows[1]);
        Assert.Contains("pageDots: dot2 highlighted", shows[2]);
        Assert.Contains("pageDots: dot3 highlighted", shows[3]);
        Assert.Contains("pageDots: dot6 highlighted", shows[4]);
        Assert.Contains("tile1/level: 91\n", shows[4]);
        Assert.Contains("pageDots: dot5 highlighted", shows[5]);
    }

    [Fact]
    public void AfterAResizeTheMenuStillShowsItsWorld()
    {
        // In-process rather than through HostRunner, so Screen.width can change between frames.
        Engine.Reset();
        Host.GameHost.Setup();
        Engine.LoadScene("menu");
        foreach (string line in ("click nextArrow\n" + SETTLE + "click nextArrow\n" + SETTLE).Split('\n'))
            Host.GameHost.Execute(line);
        Screen.width = 1000;
        Host.GameHost.frames(40);
        string shown = Host.GameHost.Show();
        // Screen is static state in this process, so the width goes back once the screen text is
        // captured; world 3's first tile is 2 × 18 + 1 = 37.
        Screen.width = 1280;

        Assert.Contains("tile1/level: 37\n", shown);
    }

    [Theory]
    [InlineData("type unlock\nkey Return\n")]
    // The arrows report pages 1 0 1 0 1 0, whose last five are the menu's sequence 0 1 0 1 0.
    [InlineData("click nextArrow\nwait 40\nclick backArrow\nwait 40\n" +
        "click nextArrow\nwait 40\nclick backArrow\nwait 40\nclick nextArrow\nwait 40\nclick backArrow\nwait 40\n")]
    public void UnlockWordOrPageSequenceUnlocksEveryWorld(string hack)
    {
        // Both hacks leave the menu on world 1, the page sequence ending with a back arrow, so one
        // next arrow reaches world 2.
        string output = HostRunner.Run(hack + "click nextArrow\n" + SETTLE + "show\n");
        // World 2's tiles take taps.
        Assert.Contains("buttons: nextArrow backArrow tile1 ", output);
    }

    [Fact]
    public void TestPlaysTheLevelsThenResetdataClearsOneMapOrAll()
    {
        string output = HostRunner.Run("type TEST\nkey Return\nwait 900\nshow\n" +
            "type RESETDATA109\nkey Return\nwait 3\nshow\ntype RESETDATA\nkey Return\nwait 3\nshow\n");
        string[] shows = output.Split("> show");

        Assert.Contains("TEST - lvl 1 COMPLETED 4", shows[0]);
        Assert.Contains("TEST - lvl 126 COMPLETED 20", shows[0]);
        Assert.DoesNotContain("Exception", shows[0]);
        Assert.Contains("RunTime", shows[0]);
        // The menu ends on world 7, whose tiles world 6's gems opened.
        Assert.Contains("worldGems: 360 ", shows[1]);
        Assert.Contains("buttons: backArrow tile1 ", shows[1]);
        Assert.Contains("tile1/gems: 0", shows[2]);
        // Clearing map 109, world 7's tile 1, takes its 20 gems off the world total: 360 − 20 =
        // 340.
        Assert.Contains("worldGems: 340 ", shows[2]);
        Assert.Contains("tile2/gems: 20", shows[2]);
        Assert.Contains("worldGems: 0 ", shows[3]);
        Assert.Contains("tile2/gems: 0", shows[3]);
    }

    [Fact]
    public void NoadsStopsAdsYesadsBringsThemBackAndCbTurnsToTheOtherNetwork()
    {
        // FINISH_LEVEL_1 starts with click tile1, so splitting on that gives one part per level
        // played, with the ad lines that follow it.
        string output = HostRunner.Run("wait 1800\ntype NOADS\nkey Return\n" + HostRunner.FINISH_LEVEL_1 +
            "type YESADS\nkey Return\ntype CB\nkey Return\nwait 720\n" + HostRunner.FINISH_LEVEL_1 + "wait 1200\n" + HostRunner.FINISH_LEVEL_1);
        string[] runs = output.Split("> click tile1");

        Assert.DoesNotContain("showed an interstitial", runs[1]);
        Assert.Contains("AdMob showed an interstitial", runs[2]);
        // The ad already loaded shows first; the next one comes from the other network.
        Assert.Contains("Chartboost showed an interstitial", runs[3]);
    }
}
