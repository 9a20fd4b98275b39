using Common;
using UnityEngine;

/// <summary>
/// A rock that breaks when it lands after a fall, leaving what it holds on its tile: an enemy.
/// </summary>
public class Egg : Rock {
    protected virtual string spritePath => "Sprites/Elements/Eggs/egg";
    protected virtual EElement content => EElement.enemy1;
    protected virtual Sounds.ESound breakSound => Sounds.ESound.egg;

    public override void inicialize() {
        group = EElementGroup.egg | EElementGroup.destructible | EElementGroup.enemyIgnore;
        spriteRenderer.sprite = Resources.Load<Sprite>(spritePath);
        EventManager.instance.addEvent(0, checkDrop);
    }

    protected override void finishMoveCallback() {
        moving = false;
        checkDrop(true);
        if (!moving) {
            Sounds.playSound(breakSound);
            tile.element = null;
            DestroyImmediate(gameObject);
            ElementInterface.createElement(tile, content);
        }
    }
}
