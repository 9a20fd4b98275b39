using Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks one tile per Data.ENEMY_MOVEMENT_TIME over tiles with enemyCanMove: straight on while it
/// can, else it turns left, right, or goes back. Walking into a player kills it (Player.tryMove),
/// and so does a player walking into it.
/// </summary>
public class Enemy : ElementInterface {
    /// <summary>
    /// Turns relative to the current direction, added to it modulo 4: up keeps straight on, left
    /// and right turn, down goes back.
    /// </summary>
    public static Dictionary<EDirection, int> dicDirRelative = new Dictionary<EDirection, int> {
        {EDirection.up, 0}, {EDirection.left, 3}, {EDirection.right, 1}, {EDirection.down, 2}
    };
    static readonly EDirection[] turnOrder = { EDirection.up, EDirection.left, EDirection.right, EDirection.down };

    /// <summary>
    /// The direction of the last step: where it is heading.
    /// </summary>
    public EDirection _lastDirection;
    Movable movable;

    protected virtual string spritePath => "Sprites/Elements/Enemies/enemy1";
    protected virtual RuntimeAnimatorController animatorController => GameData.instance.enemy1Animator;

    public override void inicialize() {
        group = EElementGroup.enemy;
        spriteRenderer.sprite = Resources.Load<Sprite>(spritePath);
        gameObject.AddComponent<Animator>().runtimeAnimatorController = animatorController;
        movable = gameObject.AddComponent<Movable>();
        EventManager.instance.addEvent(0, step);
    }

    protected virtual void step() {
        foreach (EDirection turn in turnOrder) {
            if (tryStep((EDirection)(((int)_lastDirection + dicDirRelative[turn]) % 4))) {
                return;
            }
        }
        // Shut in: it waits a step's time and looks again.
        EventManager.instance.addEvent(Data.ENEMY_MOVEMENT_TIME, step);
    }

    protected bool tryStep(EDirection direction) {
        Tile next = tile.getNextTile(direction);
        if (!next.enemyCanMove || !next.tryMove(this, direction)) {
            return false;
        }
        _lastDirection = direction;
        moving = true;
        movable.move(direction, Data.ENEMY_MOVEMENT_TIME, finishMoveCallback);
        return true;
    }

    protected override void finishMoveCallback() {
        moving = false;
        step();
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (Util.isGroup(elementInterface.group, EElementGroup.player)) {
            ((PlayerBase)elementInterface).normalDead();
            return false;
        }
        if (direction == EDirection.down && Util.isGroup(elementInterface.group, EElementGroup.crush) && (arg & Data.FLAG_DROPING) > 0) {
            // Squashed: the falling piece takes its tile.
            Sounds.playSound(Sounds.ESound.spiderSquash);
            tile.element = null;
            DestroyImmediate(gameObject);
            return true;
        }
        return false;
    }
}
