/*
 * Rock that only a player can push, and only left or right into a tile that accepts it. Both
 * movement callbacks clear moving and rerun checkDrop, so a pushed rock can then fall.
 */
using Common;
using UnityEngine;

public class Rock : CanMoveElement {
    public static Sprite spriteRock;

    public override void inicialize() {
        group = EElementGroup.rock | EElementGroup.destructible | EElementGroup.enemyIgnore;
        if (spriteRock == null) {
            spriteRock = Resources.Load<Sprite>("Sprites/Elements/Rocks/rock1");
        }
        spriteRenderer.sprite = spriteRock;
        EventManager.instance.addEvent(0, checkDrop);
    }
    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (moving) {
            return false;
        }
        if (Util.isGroup(elementInterface.group, EElementGroup.player)) {
            if (moving) {
                return false;
            }
            if (direction == EDirection.left || direction == EDirection.right) {
                // The next tile's own tryMove decides whether the push succeeds.
                if (tile.getNextTile(direction).tryMove(this, direction)) {
                    moving = true;
                    movable.move(direction, Data.DRAG_MOVEMENT_TIME, finishMoveCallbackPush);
                    Sounds.playSound(Sounds.ESound.drag);
                    return true;
                }
            }
        }
        return false;
    }
    protected virtual void finishMoveCallbackPush() {
        moving = false;
        checkDrop(true);
    }
    protected override void finishMoveCallback() {
        moving = false;
        checkDrop(true);
        // checkDrop may start a further fall; the landing sound plays only once the rock stays
        // put.
        if (!moving) {
            Sounds.playSound(Sounds.ESound.rock);
        }
    }
}
