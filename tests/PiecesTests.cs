using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The board's pieces, each on a small map of its own played in-process. Map letters as MapLoader
/// reads them: 0 empty, 1 solid, 3 gem, 4 rock, 5 player, 6 door, 7 enemy, 8 bomb, 9 dynamite,
/// D egg, E egg gem, F enemy2, G key, H proximity bomb. A frame is 1/60 s.
/// </summary>
public class PiecesTests
{
    /// <summary>
    /// Loads the rows (top row first) as the level being played, with the clock running at once
    /// rather than from the player's first move. Tile (x, y) counts from 1 at the bottom left.
    /// </summary>
    static void play(params string[] rowsTopFirst)
    {
        Engine.Reset();
        Host.GameHost.Setup();
        Util.CURRENT_MAP = -1;
        Util.EDITOR_MAP = rowsTopFirst[0].Length.ToString("00") + rowsTopFirst.Length.ToString("00") + string.Concat(rowsTopFirst.Reverse());
        Data.init();
        Engine.LoadScene("game");
        Time.timeScale = 1;
    }

    static void frames(int n, KeyCode key = KeyCode.None)
    {
        Input.SetKey(key, true);
        Host.GameHost.frames(n);
        Input.SetKey(key, false);
    }

    static ElementInterface at(int x, int y) => Map.map[x, y].element ? Map.map[x, y].element : null;

    [Fact]
    public void RockIsPushedSidewaysThenFallsAndRestsOnAPlayerButCrushesItFalling()
    {
        play("000",
             "540",
             "110");
        frames(40, KeyCode.RightArrow);
        Assert.IsType<Rock>(at(3, 1));
        Assert.IsType<Player>(at(3, 2));

        // A rock resting on the player stays; one that falls onto it crushes it.
        play("4",
             "5");
        frames(30);
        Assert.True(Player.instance);
        play("4",
             "0",
             "5");
        frames(60);
        Assert.False(Player.instance);
        Assert.IsType<Rock>(at(1, 1));
    }

    [Fact]
    public void RockFallingOnAnEnemySquashesIt()
    {
        // The enemy climbs under the rock, which rests on it; when it goes back down the rock falls
        // onto it.
        play("4150",
             "0100",
             "7100");
        frames(70);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Enemy>());
        Assert.IsType<Rock>(at(1, 1));
    }

    [Fact]
    public void GemsCaughtByWalkingAndByFallingCount()
    {
        play("113",
             "110",
             "110",
             "530");
        frames(60, KeyCode.RightArrow);
        Assert.Equal(2, Counter.getNumDiamonds());
        Assert.Null(UnityEngine.Object.FindObjectOfType<Diamond>());
        Assert.IsType<Player>(at(3, 1));
    }

    [Fact]
    public void KeyOpensTheDoor()
    {
        play("5G6");
        frames(2);
        Assert.False(Door.instance.isOpen);
        frames(40, KeyCode.RightArrow);
        Assert.True(Door.instance.isOpen);
        Assert.IsType<Player>(at(3, 1));
    }

    [Fact]
    public void DynamiteIsPickedUpLaidWithItsButtonAndClearsItsReach()
    {
        play("0400",
             "5900");
        frames(1, KeyCode.RightArrow);
        frames(20);
        frames(1, KeyCode.A);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<DynamiteActive>());
        frames(40, KeyCode.RightArrow);
        // The rock fell onto the lit dynamite's tile once the player left it.
        Assert.IsType<Rock>(at(2, 1));
        frames(100);
        Assert.Null(UnityEngine.Object.FindObjectOfType<DynamiteActive>());
        Assert.Null(at(2, 1));
        Assert.IsType<Player>(at(4, 1));
    }

    [Fact]
    public void BombGoesOffOnLandingAndProximityBombWhenThePlayerComesNextToIt()
    {
        play("81000",
             "01000",
             "41500");
        frames(30);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Bomb>());
        Assert.Null(at(1, 1));
        Assert.True(Player.instance);

        play("50H");
        frames(30, KeyCode.RightArrow);
        Assert.Null(at(3, 1));
        Assert.False(Player.instance);
    }

    [Fact]
    public void EggsBreakOnLandingIntoAnEnemyOrAGem()
    {
        play("D1E10",
             "01010",
             "01015");
        frames(60);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Egg>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Enemy>());
        Assert.IsType<Diamond>(at(3, 1));
    }

    [Fact]
    public void EnemyKillsThePlayerOnContact()
    {
        play("5007");
        frames(30);
        Assert.True(Player.instance);
        frames(25);
        Assert.False(Player.instance);
        Assert.IsType<Enemy>(at(1, 1));
    }

    [Fact]
    public void Enemy2ComesAfterThePlayer()
    {
        // Heading left along the corridor, a plain enemy would go straight on past the branch; the
        // enemy2, once the player's search finds it, turns up the branch.
        play("1151111",
             "1101111",
             "000000F");
        // The first search already finds it, before its first step.
        frames(5);
        Assert.True(Assert.IsType<Enemy2>(at(6, 1)).following);
        frames(85);
        Enemy2 enemy = Assert.IsType<Enemy2>(at(3, 2));
        Assert.True(enemy.following);
        Assert.Same(enemy, Player.instance.enemyIA.enemyFollowingPlayer);
        frames(30);
        Assert.False(Player.instance);
        Assert.Same(enemy, at(3, 3));
    }
}
