/*
 * Diamond variant that, when caught, clears its tile, opens the level's Door if one exists, plays
 * the key sound and destroys itself.
 */
using Common;
using UnityEngine;

public class Key : Diamond {
    private static Sprite spriteKey;

    public override void inicialize() {
        group = EElementGroup.diamond | EElementGroup.destructible;
        if (spriteKey == null) {
            spriteKey = Resources.Load<Sprite>("Sprites/Elements/Key/key");
        }
        spriteRenderer.sprite = spriteKey;
        EventManager.instance.addEvent(0, checkDrop);
    }
    protected override void catchElement() {
        tile.element = null;
        if (Door.instance) {
            Door.instance.open();
        }
        Sounds.playSound(Sounds.ESound.key);
        DestroyImmediate(gameObject);
    }
}
