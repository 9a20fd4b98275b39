/*
 * A wall tile that loads its shared sprite once, shows it, keeps enemies out and refuses every
 * move onto it.
 */
using UnityEngine;
using Common;

public class Solid : Tile {
    static Sprite sprite;

    void Awake() {
        base.Awake();

        if (sprite == null) {
            sprite = Resources.Load<Sprite>("Sprites/World/solid");
        }

        spriteRenderer.sprite = sprite;

        enemyCanMove = false;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        return false;
    }
}
