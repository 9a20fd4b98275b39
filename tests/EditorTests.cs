/*
 * Runs the editor through the host program and parses its output: shows keeps each screen up to
 * the next echoed command, and rows takes the trimmed, non-empty lines after a heading, so the map
 * must be the last thing a screen prints. Rows read top first while cell_x_y counts y up from the
 * bottom, so cell_0_0 starts the last row.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The map editor through the host: painting the grid, and playing the painted map.
/// </summary>
public class EditorTests
{
    /// <summary>
    /// One blank grid row of 16 columns.
    /// </summary>
    const string Empty = "0000000000000000";

    // The screens that `show` printed, in order.
    static string[] shows(string output) =>
        output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();

    // The map rows printed after the line that starts with `after`, top row first.
    static string[] rows(string screen, string after) =>
        screen.Split('\n').SkipWhile(l => !l.StartsWith("  " + after)).Skip(1)
            .Select(l => l.Trim()).Where(l => l != "").ToArray();

    [Fact]
    public void PaintingCellsDraggingSwitchesAndTeleports()
    {
        string output = HostRunner.Run(string.Join("\n",
            "click editorButton", "show",
            "click palette_A", "click cell_0_0",
            "click palette_3", "click cell_1_0", "click cell_2_0", "click cell_3_0",
            "click palette_A", "click cell_3_0",
            // From the screen's centre, cell (10, 5), to the grid's right edge.
            "swipe 300",
            "click palette_5", "click cell_0_1", "click cell_4_1",
            "click palette_T", "click cell_0_2", "click cell_4_2",
            // Tapped 1, 2, 3 and 4 times; the last one tapped, then held for several frames.
            "click palette_I", "click cell_7_7",
            "click cell_8_7", "click cell_8_7",
            "click cell_9_7", "click cell_9_7", "click cell_9_7",
            "click cell_10_7", "click cell_10_7", "click cell_10_7", "click cell_10_7",
            "click cell_11_7", "press cell_11_7", "wait 5", "release cell_11_7",
            "click palette_a", "click cell_2_9", "click palette_n", "click cell_4_9",
            "click paint", "click cell_2_9", "click cell_2_9", "click cell_4_9",
            "wait 1", "show", "quit"));
        string[] screens = shows(output);

        Assert.Contains("scene: editor", screens[0]);
        Assert.Contains("gems: 0", screens[0]);
        Assert.All(rows(screens[0], "gems:"), r => Assert.Equal(Empty, r));

        // Two gems remain, the 3 cells at (1,0) and (2,0), since (3,0) was painted over with A.
        Assert.Contains("gems: 2", screens[1]);
        // Each paint tap raises a teleport's number and its letter together: a tapped twice shows
        // 2 and c, n tapped once shows 1 and o.
        Assert.Contains("cell_2_9/TeleportNum(Clone): 2", screens[1]);
        Assert.Contains("cell_4_9/TeleportNum(Clone): 1", screens[1]);
        Assert.Equal(new[]
        {
            Empty,
            "00c0o00000000000",
            Empty,
            "0000000IJKIJ0000",
            Empty,
            "0000000000AAAAAA",
            Empty, Empty,
            "0000T00000000000",
            "0000500000000000",
            "A33A000000000000",
        }, rows(screens[1], "gems:"));
    }

    [Fact]
    public void PlayOpensThatMapAndBackOrFinishingReturnsToIt()
    {
        // A prefs folder of the test's own, so its files can be read after the run.
        string prefs = HostRunner.NewPrefsDir();
        string output = HostRunner.Run(string.Join("\n",
            "click editorButton",
            "click palette_5", "click cell_0_0", "click palette_3", "click cell_1_0",
            "click palette_6", "click cell_2_0",
            "click palette_a", "click cell_5_5", "click palette_n", "click cell_7_5",
            "click paint", "click cell_7_5", "show",
            "click play", "wait 2", "show",
            "click backButton", "wait 2", "show",
            // Through the gem to the door, which opens at once in a map without a key.
            "click play", "wait 2", "key RightArrow 60", "wait 300", "show",
            "click back", "wait 2", "show", "quit"), prefs);
        string[] screens = shows(output);
        string[] painted = rows(screens[0], "gems:");
        Assert.Equal("5360000000000000", painted.Last());

        Assert.Contains("scene: game", screens[1]);
        string[] game = rows(screens[1], "camera:");
        // The game map is the painted grid with a 1 on each side and a top row of 1s, 16 + 2 = 18
        // wide.
        Assert.Equal(painted.Select(r => "1" + r + "1"), game.Skip(1).Take(painted.Length));
        Assert.Equal(new string('1', 18), game[0]);

        // Leaving by the back button and finishing the level both return to the same grid, gem
        // count and teleport number.
        foreach (string screen in new[] { screens[2], screens[3] })
        {
            Assert.Contains("scene: editor", screen);
            Assert.Contains("gems: 1", screen);
            Assert.Contains("cell_7_5/TeleportNum(Clone): 1", screen);
            Assert.Equal(painted, rows(screen, "gems:"));
        }
        Assert.Contains("scene: menu", screens[4]);
        Assert.DoesNotContain("DIAMONDS_MAP_-1", string.Concat(Directory.GetFiles(prefs).Select(File.ReadAllText)));
    }
}
