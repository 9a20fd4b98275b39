using Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A rock that goes off: when it lands after a fall, when a piece falls onto it, and when an
/// explosion reaches it.
/// </summary>
public class Bomb : Rock {
    /// <summary>
    /// What an explosion removes: players and enemies die, and breakable pieces (bombs among them)
    /// go; walls and grass stay.
    /// </summary>
    const EElementGroup EXPLODES = EElementGroup.destructible | EElementGroup.player | EElementGroup.enemy;
    const float EXPLOSION_SECONDS = 0.5f;

    protected virtual string spritePath => "Sprites/Elements/Bombs/bomb";
    protected virtual bool big => false;

    public override void inicialize() {
        group = EElementGroup.bomb | EElementGroup.destructible | EElementGroup.enemyIgnore;
        spriteRenderer.sprite = Resources.Load<Sprite>(spritePath);
        EventManager.instance.addEvent(0, checkDrop);
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (direction == EDirection.down && Util.isGroup(elementInterface.group, EElementGroup.crush) && (arg & Data.FLAG_DROPING) > 0) {
            // Goes off once the falling piece has landed on it.
            EventManager.instance.addEvent(0, goOff);
            return false;
        }
        return base.tryMove(elementInterface, direction, arg);
    }

    protected override void finishMoveCallback() {
        moving = false;
        checkDrop(true);
        if (!moving) {
            goOff();
        }
    }

    public override void explode() {
        goOff();
    }

    protected void goOff() {
        tile.element = null;
        DestroyImmediate(gameObject);
        explosion(tile, big);
    }

    /// <summary>
    /// Explodes center and the eight tiles around it, or the 5x5 square around it when big.
    /// </summary>
    public static void explosion(Tile center, bool big) {
        Sounds.playSound(Sounds.ESound.explosion);
        List<Tile> tiles = new List<Tile>(big ? center.getNearTilesX2() : center.getNearTiles());
        tiles.Add(center);
        foreach (Tile t in tiles) {
            // Tiles behind a solid one are null in the big reach.
            if (t == null || t.type == EMapTile.solid) {
                continue;
            }
            GameObject fire = Instantiate(GameData.instance.explosion);
            fire.transform.position = t.transform.position;
            fire.AddComponent<DestroyAfterTime>().init(EXPLOSION_SECONDS);
            if (t.element && Util.isGroup(t.element.group, EXPLODES)) {
                t.explode();
            }
        }
    }
}
