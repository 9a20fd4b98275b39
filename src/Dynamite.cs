using Common;
using UnityEngine;

/// <summary>
/// A stick of dynamite to pick up: a player stepping onto it takes it, to lay it later with the
/// dynamite button.
/// </summary>
public class Dynamite : ElementInterface {
    protected virtual string spritePath => "Sprites/Elements/Dynamite/dynamite";
    protected virtual bool big => false;

    public override void inicialize() {
        group = EElementGroup.destructible;
        spriteRenderer.sprite = Resources.Load<Sprite>(spritePath);
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (!Util.isGroup(elementInterface.group, EElementGroup.player)) {
            return false;
        }
        if (elementInterface is PastPlayer) {
            ((PastPlayer)elementInterface).catchDynamite(big);
        } else if (big) {
            GameButtonsController.instance.takeDynamiteBig();
        } else {
            GameButtonsController.instance.takeDynamite();
        }
        Sounds.playSound(Sounds.ESound.takeDynamite);
        playerCatchIt((PlayerBase)elementInterface);
        tile.element = null;
        DestroyImmediate(gameObject);
        return true;
    }
}
