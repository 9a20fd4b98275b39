/*
 * Checks, on an EventManager built on a freshly reset engine, how queued callbacks are ordered and
 * how the millisecond clock follows frames, time scale and start time; then how gem counts survive
 * Data's save string, and, through the host process, what F12 writes. One engine frame is 1/60 s,
 * read by the clock as 17 ms.
 */
using System.Collections.Generic;
using System.IO;
using Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: the event queue's order, its clock, and the cloud save string.
/// </summary>
public class CoreTests
{
    /// <summary>
    /// A component whose method is queued, so destroying its GameObject shows whether the pending
    /// event still runs.
    /// </summary>
    class Owner : MonoBehaviour
    {
        public List<string> log;
        public void run() { log.Add("destroyed"); }
    }

    static EventManager newClock()
    {
        Engine.Reset();
        return new GameObject("events").AddComponent<EventManager>();
    }

    [Fact]
    public void EventsRunByTimeThenInsertionAndDelayZeroRunsInTheSameFrame()
    {
        var em = newClock();
        var log = new List<string>();
        var owner = new GameObject("owner").AddComponent<Owner>();
        owner.log = log;
        em.addEvent(10, () => log.Add("a"));
        em.addEvent(10, owner.run);
        em.addEvent(10, () => log.Add("b"));
        em.addEvent(5, () => { log.Add("c" + em.gameTime); em.addEvent(0, () => log.Add("d" + em.gameTime)); });
        Object.DestroyImmediate(owner.gameObject);

        // c at 5 runs first; d, queued inside c with delay 0, is due at 5 and runs in the same
        // frame before a and b at 10, which keep insertion order.
        Engine.Frame();

        // The destroyed owner's event is skipped.
        Assert.Equal(new[] { "c5", "d5", "a", "b" }, log);
        Assert.Equal(17, em.gameTime);
    }

    [Fact]
    public void ChainedDelaysLandOnExactTimesAtTimeScale100()
    {
        var em = newClock();
        var times = new List<int>();
        System.Action step = null;
        // The step re-queues itself from its own callback; exact multiples of 260 show each delay
        // counts from when the step was due, not from the frame it ran in.
        step = () => { times.Add(em.gameTime); em.addEvent(Util.PLAYER_SPEED, step); };
        em.addEvent(Util.PLAYER_SPEED, step);
        Time.timeScale = 100;

        for (int i = 0; i < 10; i++)
            Engine.Frame();

        // 10 frames of 1/60 s at 100x are 16667 ms: steps at 260, 520, ..., 16640.
        Assert.Equal(64, times.Count);
        for (int i = 0; i < times.Count; i++)
            Assert.Equal(260 * (i + 1), times[i]);
    }

    [Fact]
    public void MovingStartTimeRebasesTheClock()
    {
        var em = newClock();
        var ran = new List<int>();
        em.addEvent(1517, () => ran.Add(em.gameTime));
        em.addEvent(1518, () => ran.Add(em.gameTime));
        Engine.Frame();
        Assert.Equal(17, em.gameTime);

        // Paused and re-based as PlayerControl.slowModePause does: the clock holds.
        Time.timeScale = 0;
        em._startTime = Time.time - em.gameTime / 1000f;
        Engine.Frame();
        Assert.Equal(17, em.gameTime);

        // Shifted back 1.5 s: the clock jumps forward and what fell due runs.
        em._startTime -= 1.5f;
        // timeScale is still 0, so Time.time holds and the clock reads 17 + 1500 = 1517: the 1517
        // event runs, the 1518 one stays queued.
        Engine.Frame();
        Assert.Equal(1517, em.gameTime);
        Assert.Equal(new[] { 1517 }, ran);
    }

    [Fact]
    public void SaveStringRoundTripOnlyRaisesCounts()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("DIAMONDS_MAP_1", 5);
        PlayerPrefs.SetInt("DIAMONDS_MAP_2", 30);
        PlayerPrefs.SetInt("DIAMONDS_MAP_126", 12);
        string s = Data.getSaveData();
        Assert.Equal(126, s.Length);
        Assert.All(s, c => Assert.InRange(c, '!', '~'));

        Engine.Reset();
        PlayerPrefs.SetInt("DIAMONDS_MAP_1", 7);
        // Map 1 holds 7 locally against 5 in the string and keeps 7; maps 2 and 126 take 30 and
        // 12, so world 0 totals 7 + 30 = 37.
        Data.loadSaveData(s);

        Assert.Equal(7, Data.getMapDiamonds(1));
        Assert.Equal(30, Data.getMapDiamonds(2));
        Assert.Equal(12, Data.getMapDiamonds(126));
        Assert.Equal(37, Data.getWorldDiamonds(0));
    }

    [Fact]
    public void F12WritesTheRunAsTheMapSolution()
    {
        // The host reads and writes a copy of Resources (GAME_DATA_DIR), so src/ stays clean.
        string data = HostRunner.NewDataDir();
        string solution = Path.Combine(data, "Resources", "Solutions", "map1.txt");
        // Deleting first means the read below sees only this run's file; File.Delete on a missing
        // file does nothing.
        File.Delete(solution);
        string output = HostRunner.Run("click tile1\nkey RightArrow 100\nkey F12\n", null, data);

        Assert.Contains("Replay saved in " + solution, output);
        Assert.Equal("0R260R260R260R260R260R", File.ReadAllText(solution));
    }
}
