using Common;
using UnityEngine;

/// <summary>
/// A gem of the current world. It falls like a rock; a player stepping onto it, or a gem falling
/// onto a player, catches it.
/// </summary>
public class Diamond : CanMoveElement {
    public override void inicialize() {
        group = EElementGroup.diamond | EElementGroup.destructible;
        spriteRenderer.sprite = Data.getGemSprite(Util.CURRENT_WORLD);
        EventManager.instance.addEvent(0, checkDrop);
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (Util.isGroup(elementInterface.group, EElementGroup.player)) {
            playerCatchIt((PlayerBase)elementInterface);
            return true;
        }
        return false;
    }

    public override void playerCatchIt(PlayerBase player) {
        base.playerCatchIt(player);
        catchElement();
    }

    protected virtual void catchElement() {
        tile.element = null;
        Counter.catchDiamond();
        Sounds.playSound(Sounds.ESound.diamond);
        DestroyImmediate(gameObject);
    }

    protected override void finishMoveCallback() {
        base.finishMoveCallback();
        // A gem that fell onto a player was caught during the check and is gone.
        if (this && !moving) {
            Sounds.playSound(Sounds.ESound.diamondDrop);
        }
    }
}
