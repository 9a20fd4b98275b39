/*
 * A coloured barrier tile linked to switch buttons of the same colour through static per-colour
 * lists. Each block adds itself to blocks[connection] when initialised, and while enabled it
 * refuses every move. disableAll hides and opens every block of a colour, and activeAll closes
 * them again. A block with an element on it stays open until a queued somethingChange finds the
 * tile empty while the colour is still active.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

//bloco de um botão
public class SwitchBlock : Tile {
    /// <summary>
    /// Indexed by colour, from 0 to 2, counted from switchBoxRed; more than three colours would
    /// overflow these arrays.
    /// </summary>
    public static List<SwitchBlock>[] blocks = new List<SwitchBlock>[3];
    public static bool[] blocksActive = new bool[3];

    static Sprite[] switchBlocksSprites;

    public int connection;
    bool isEnable;

    void Awake() {
        base.Awake();

        enabled = false;
        enemyCanMove = false;
    }

    public override void inicialize(Point pos, EMapTile type) {
        base.inicialize(pos, type);

        // The colour index is the tile type's offset from switchBoxRed, so switchBoxRed gives 0.
        // The same index picks the sprite.
        connection = (int) type - ((int) EMapTile.switchBoxRed);

        if (switchBlocksSprites == null) {
            switchBlocksSprites = Resources.LoadAll<Sprite>("Sprites/Elements/Switch/switchBlocks");
        }

        spriteRenderer.sprite = switchBlocksSprites[connection];

        // Created lazily; SwitchButton does the same, so either kind of tile may be initialised
        // first.
        if (blocks[connection] == null) {
            blocks[connection] = new List<SwitchBlock>();
        }

        blocks[connection].Add(this);

        isEnable = true;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (isEnable) {
            return false;
        }

        return base.tryMove(elementInterface, direction, arg);
    }

    void activate() {
        // A block with something standing on it stays open; somethingChange retries once the tile
        // is empty.
        if (!element) {
            isEnable = true;
            spriteRenderer.enabled = true;
            enemyCanMove = false;
            notifyOtherSomethingChange();
        }
    }

    void disable() {
        isEnable = false;
        spriteRenderer.enabled = false;
        enemyCanMove = true;
        notifyOtherSomethingChange();
    }

    public static void activeAll(int connection) {
        blocksActive[connection] = true;

        foreach (SwitchBlock block in blocks[connection]) {
            block.activate();
        }
    }

    public static void disableAll(int connection) {
        blocksActive[connection] = false;

        foreach (SwitchBlock block in blocks[connection]) {
            block.disable();
        }
    }

    public override void somethingChange() {
        base.somethingChange();

        // Closes again only if its colour is still active, it is currently open and nothing stands
        // on it.
        if ((blocksActive[connection]) && (!isEnable) && (element == null)) {
            activate();
        }
    }

    public override void notifyOtherSomethingChange() {
        base.notifyOtherSomethingChange();

        // Queues its own re-check through the event manager with zero delay instead of calling it
        // directly.
        EventManager.instance.addEvent(0, somethingChange);
    }
}
