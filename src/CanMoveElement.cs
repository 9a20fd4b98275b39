using Common;
using UnityEngine;

/// <summary>
/// A piece that falls: one tile per Data.DROP_MOVEMENT_TIME into a free tile below, and off the
/// side of another falling-kind piece it rests on when that side and the tile under it are free.
/// </summary>
public abstract class CanMoveElement : ElementInterface {
    public Movable movable;

    protected void Awake() {
        movable = gameObject.AddComponent<Movable>();
    }

    public void checkDrop() {
        checkDrop(false);
    }

    /// <summary>
    /// falling: the piece has just moved, so it comes down on what is below with its weight
    /// (Data.FLAG_DROPING), crushing a player or an enemy there; a resting piece does not.
    /// </summary>
    public void checkDrop(bool falling) {
        if (moving) {
            return;
        }
        Tile below = tile.getNextTile(EDirection.down);
        if (below.tryMove(this, EDirection.down, falling ? Data.FLAG_DROPING : 0)) {
            moving = true;
            movable.move(EDirection.down, Data.DROP_MOVEMENT_TIME, finishMoveCallback);
        } else if (below.element is CanMoveElement && !below.element.moving && (canRollTo(EDirection.left) || canRollTo(EDirection.right))) {
            // Held as moving during the delay, so it is neither pushed nor scheduled twice.
            moving = true;
            EventManager.instance.addEvent(Data.DROP_SIDES_DELAY, roll);
        }
    }

    /// <summary>
    /// The side and the tile under it must be empty floor; tiles that an enemy may enter are the
    /// ones a piece may pass too.
    /// </summary>
    bool canRollTo(EDirection direction) {
        Tile side = tile.getNextTile(direction);
        Tile sideBelow = side.getNextTile(EDirection.down);
        return side.element == null && side.enemyCanMove && sideBelow.element == null && sideBelow.enemyCanMove;
    }

    void roll() {
        moving = false;
        if (tile.getNextTile(EDirection.down).element is CanMoveElement) {
            foreach (EDirection direction in new[] { EDirection.left, EDirection.right }) {
                if (canRollTo(direction) && tile.getNextTile(direction).tryMove(this, direction)) {
                    moving = true;
                    movable.move(direction, Data.DROP_MOVEMENT_TIME, finishMoveCallback);
                    return;
                }
            }
        }
        // What was below changed during the delay.
        checkDrop(false);
    }

    protected override void finishMoveCallback() {
        moving = false;
        checkDrop(true);
    }

    public override void somethingChange() {
        checkDrop(false);
    }
}
