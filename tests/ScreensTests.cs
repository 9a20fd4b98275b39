/*
 * Drives the built game through HostRunner with scripts of commands (click, key, wait, show and
 * others) and checks the text each run prints. Runs given the same directory from NewPrefsDir
 * carry settings such as zoom and key bindings from one run to the next. Runs given the data
 * directory can open the extra maps built by NewDataDir. The static constructor writes stored
 * solutions into that directory before any test starts. The helpers last and cameraX read values
 * from the output by matching the line formats the host prints.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The start and the screens and controls around play, tried through the host as a person would.
/// </summary>
public class ScreensTests
{
    // map4: a time machine between the player and the door; map5: an enemy beside the player;
    // map6: dynamite beside the player and a rock beyond it; map7: a long corridor; map8: two time
    // machines, the second past the door.
    static readonly string data = HostRunner.NewDataDir("07015000T06", "020157", "0901005940000", "5001" + "5" + new string('0', 48) + "6", "08015000T06T");

    /// <summary>
    /// Runs once, before the first test of the class, so the replay tests find both solution files
    /// already written into the shared data directory.
    /// </summary>
    static ScreensTests()
    {
        // Stored solutions: map7's ends with a wait; map8's takes the first machine on its fourth move.
        File.WriteAllText(Path.Combine(data, "Resources", "Solutions", "map7.txt"), "0R100");
        File.WriteAllText(Path.Combine(data, "Resources", "Solutions", "map8.txt"), "0R260R260R260R260R260R");
    }

    /// <summary>
    /// Takes the last two-space-indented "label: value" line, so a label printed by several show
    /// commands gives its latest state; if the label never appears, Last throws because there is no
    /// match.
    /// </summary>
    static string last(string output, string label) =>
        Regex.Matches(output, "  " + Regex.Escape(label) + ": (.*)").Last().Groups[1].Value;

    /// <summary>
    /// nth counts camera lines from zero in output order; the invariant culture makes a "." decimal
    /// parse on any locale, so "camera: size 6.91 at (12.5," gives 12.5.
    /// </summary>
    static float cameraX(string output, int nth) =>
        float.Parse(Regex.Matches(output, @"camera: size [\d.]+ at \((-?[\d.]+),")[nth].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void StartShowsTheFirstWorldsPage()
    {
        // One show with nothing before it prints the menu exactly as it first opens.
        string output = HostRunner.Run("show\n");

        Assert.Contains("scene: menu", output);
        Assert.Contains("tile1/level: 1", output);
        Assert.Contains("tile18/level: 18", output);
        Assert.Contains("tile18/gems: 0", output);
        Assert.Contains("worldGems: 0 x", output);
        // A regular expression that can match anywhere in the output, so it only shows that
        // nextArrow is listed directly before tile1.
        Assert.Matches("buttons: nextArrow tile1 ", output);
    }

    [Fact]
    public void SettingsSetTheDeviceVolumeFollowItAndOpenKeysAndPrivacy()
    {
        // A settings menu opened anew reads the device's volume, so its first 0.60 is the slider's.
        string output = HostRunner.Run("click settingsButton\nslider volumeSlider 0.6\nclick closeButton\n" +
            "click settingsButton\nwait 2\nshow\nvolume 3\nwait 70\nshow\nclick privacyButton\nclick keyboardButton\nshow\n");

        // The second and third readings come after the device volume is changed with the menu
        // still open, the third after 70 more frames, so the slider follows the device value and
        // then holds it.
        Assert.Equal(new[] { "0.60", "0.20", "0.20" }, Regex.Matches(output, "volumeSlider: (.*)").Select(m => m.Groups[1].Value));
        Assert.Contains("OpenURL: https://gamestudio.example/privacy-policies/", output);
        Assert.Equal("LeftArrow", last(output, "keyButton0Text"));
    }

    [Fact]
    public void InGameSettingsZoomIsKeptControlTypeSwitchesAndPauseStays()
    {
        // Both runs share this prefs directory, so the second run's camera shows whether the zoom
        // chosen in the first run was saved.
        string prefs = HostRunner.NewPrefsDir();
        string output = HostRunner.Run("click tile1\nclick pauseButton\nclick settingsButton\nslider zoomSlider 1\nwait 2\n" +
            "click controlTypeButton\nclick closeButton\nwait 2\nshow\n", prefs);
        // The final show comes 200 frames after the keys are released, about 3.3 s at 60 frames a
        // second, just past the three seconds.
        string again = HostRunner.Run("click tile1\nwait 2\nshow\nkey RightArrow 20\nwait 200\nshow\n", prefs);

        Assert.Contains("camera: size 4.11", output);
        Assert.Contains("camera: size 4.11", again);
        Assert.Contains("leftPadSeparated_right", output);
        Assert.DoesNotContain("leftPadTogether_right", output);
        // Only the last show is checked, so pause is still on after settings closes.
        Assert.Contains("pauseButtonBigText: PAUSE", output.Substring(output.LastIndexOf("> show")));
        // Keys hide the pads, and three seconds later they are back.
        Assert.Contains("leftPadSeparated_right", again.Substring(again.LastIndexOf("> show")));
    }

    [Fact]
    public void KeyBindingsBindClearCancelResetAndMoveThePlayer()
    {
        string output = HostRunner.Run("click settingsButton\nclick keyboardButton\n" +
            "click keyButton0\nkey UpArrow\nclick keyButton1\naxis Axis3 -1\nclick keyButton6\nkey Mouse0\nshow\n" +
            "click resetKeysButton\nshow\nclick keyButton3\nkey D\nclick keysBackButton\nclick closeButton\n" +
            "click tile1\nkey D 20\nshow\n");

        // Output before the reset, so the last key labels in it are the bindings as set; an axis
        // held at -1 shows as "-Axis3", and Mouse0 leaves keyButton6 at None.
        string bound = output.Substring(0, output.IndexOf("> click resetKeysButton"));
        Assert.Equal("UpArrow", last(bound, "keyButton0Text"));
        Assert.Equal("-Axis3", last(bound, "keyButton1Text"));
        Assert.Equal("None", last(bound, "keyButton6Text"));
        // Output up to keyButton3's click contains the reset, which restores the first binding to
        // LeftArrow.
        Assert.Equal("LeftArrow", last(output.Substring(0, output.IndexOf("> click keyButton3")), "keyButton0Text"));
        Assert.Contains("100533061", output.Substring(output.LastIndexOf("> show")));
    }

    [Fact]
    public void DynamiteButtonLaysItPauseBackAndRestartAfterADeath()
    {
        string output = HostRunner.Run("click tile6\nkey RightArrow 10\nwait 10\nclick dynamiteButton\nkey LeftArrow 40\nwait 300\nshow\n" +
            "click backButton\nwait 2\nshow\nclick tile5\nkey RightArrow 1\nwait 60\nshow\nclick restartButton\nwait 5\nshow\n", null, data);

        Assert.Matches(@"  1[05]{9}1\n", output.Substring(0, output.IndexOf("> click backButton")));
        Assert.Contains("scene: menu", output);
        Assert.Contains("restartButtonText: Restart", output);
        Assert.Contains("1571", output.Substring(output.LastIndexOf("> show")));
    }

    [Fact]
    public void GemsTheDoorAPushAndADeathPlayTheirSounds()
    {
        string output = HostRunner.Run(HostRunner.FINISH_LEVEL_1 +
            "click tile6\nkey RightArrow 20\nwait 30\nclick backButton\nwait 2\nclick tile5\nkey RightArrow 1\nwait 60\n", null, data);
        // The pieces follow the script's level clicks in order: index 1 is level 1, index 2 is
        // map6 with its push, and index 3 is map5 with the death.
        string[] levels = output.Split("> click tile");

        Assert.Equal(4, Regex.Matches(levels[1], "Sound played: diamond 1\n").Count);
        Assert.Contains("Sound played: door 1\n", levels[1]);
        Assert.Contains("Sound played: drag 1\n", levels[2]);
        Assert.Contains("Sound played: playerDead 1\n", levels[3]);
    }

    [Fact]
    public void ExitMenuCancelsAndExits()
    {
        string output = HostRunner.Run("key Escape\nwait 1\nshow\nclick cancelButton\nwait 1\nshow\nkey Escape\nwait 1\nclick exitButton\nshow\n");

        Assert.Contains("exitQuestion: Exit?", output);
        Assert.DoesNotContain("exitQuestion", output.Substring(output.IndexOf("> click cancelButton")));
        // Nothing is printed after the quit, so the show that follows the exit button prints
        // nothing.
        Assert.EndsWith("Application.Quit\n", output);
    }

    [Fact]
    public void CameraFollowsPansAndPinchZoomIsKept()
    {
        string prefs = HostRunner.NewPrefsDir();
        // Indexes 0, 1 and 2 of cameraX are the three shows before the pinch: at the start, after
        // 400 frames of RightArrow, and after the swipe.
        string output = HostRunner.Run("click tile7\nwait 30\nshow\nkey RightArrow 400\nwait 120\nshow\nswipe 300\nshow\npinch 2\nwait 2\nshow\n", prefs, data);
        string again = HostRunner.Run("click tile7\nwait 2\nshow\n", prefs, data);

        Assert.True(cameraX(output, 1) > cameraX(output, 0) + 5);
        Assert.True(cameraX(output, 2) < cameraX(output, 1) - 1);
        // The size comes from the last show, after the pinch; it must differ from the starting
        // 6.91 and reappear when the second run opens the same level.
        string zoomed = Regex.Match(output.Substring(output.LastIndexOf("> show")), @"camera: size ([\d.]+)").Groups[1].Value;
        Assert.NotEqual("6.91", zoomed);
        Assert.Contains("camera: size " + zoomed, again);
    }

    [Fact]
    public void TimeMachineSendsThePastSelfAndFailsWhenItIsBlocked()
    {
        string output = HostRunner.Run("click tile4\nkey RightArrow 50\nwait 30\nshow\nkey RightArrow 40\nwait 400\nshow\n", null, data);
        // Turning back with LeftArrow after entering the time machine is the blocked case, checked
        // below by the restart button.
        string blocked = HostRunner.Run("click tile4\nkey RightArrow 50\nwait 30\nkey LeftArrow 10\nwait 900\nshow\n", null, data);
        // The third run starts map8's stored replay the same way ReplayKeysAndSlowModeSteps does
        // and waits 900 frames for it to finish.
        string replayed = HostRunner.Run("type UNLOCK\nkey Return\nclick tile8\nclick hackKeyboardButton\ntype T\nwait 900\nshow\n", null, data);

        Assert.Contains("10P005061", output);
        Assert.Contains("scene: menu", output.Substring(output.LastIndexOf("> show")));
        Assert.Contains("restartButtonText: Restart", blocked);
        // A jump in a replay goes on with the rest of the replay, though a second machine woke after.
        Assert.Contains("Playing: 260R260R\n", replayed);
        Assert.Contains("scene: menu", replayed.Substring(replayed.LastIndexOf("> show")));
    }

    [Fact]
    public void ReplayKeysAndSlowModeSteps()
    {
        string output = HostRunner.Run("type UNLOCK\nkey Return\nclick tile1\nclick hackKeyboardButton\ntype T\nwait 20\n" +
            "key KeypadPlus\nwait 25\nshow\nkey F3\nwait 260\nkey P\nwait 30\nshow\nkey RightArrow 3\nwait 30\nshow\n");

        Assert.Equal(2, Regex.Matches(output, "Playing: 0R260R260R260R260R260R").Count);
        // At double speed the replay is past the four gems; at normal speed it would be on the third.
        Assert.Contains("  100000561\n", output.Substring(0, output.IndexOf("> key F3")));
        // Takes the player's column from each printed row between solid edges; the second and
        // third such rows are the shows after P and after three frames of RightArrow, which must
        // differ by exactly one column.
        int[] player = Regex.Matches(output, @"  1[0-9]*5[0-9]*1\n").Select(m => m.Value.IndexOf('5')).ToArray();
        Assert.Equal(player[1] + 1, player[2]);

        // map7's stored solution ends with a wait, so the replay must end on that wait without
        // throwing.
        string endsWaiting = HostRunner.Run("type UNLOCK\nkey Return\nclick tile7\nclick hackKeyboardButton\ntype T\nwait 30\n", null, data);
        Assert.Contains("Playing: 0R100", endsWaiting);
        Assert.DoesNotContain("Exception", endsWaiting);
    }
}
