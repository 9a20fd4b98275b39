/*
 * Grass lets only players through, clearing itself as they pass. When a player moves in, the
 * player gets a short invulnerability to enemies and the border animates from the side the player
 * enters. A sound plays, and the object is destroyed one player step later through the event
 * queue. Any non-player mover is refused.
 */
using Common;
using UnityEngine;

public class Grass : ElementInterface {
    public static Sprite spriteGrass;
    public TileBorder tileBorder;

    public override void inicialize() {
        group = EElementGroup.nothing;

        // Loaded once and shared by every Grass through the static field.
        if (spriteGrass == null) {
            spriteGrass = Resources.Load<Sprite>("Sprites/World/grass");
        }
        spriteRenderer.sprite = spriteGrass;
        this.spriteRenderer.sharedMaterial = GameData.instance.borderMaterial;
        tileBorder = gameObject.AddComponent<TileBorder>();
    }
    private void Start() {
        // Relies on inicialize having already added the TileBorder.
        tileBorder.updateBorders();
    }
    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (Util.isGroup(elementInterface.group, EElementGroup.player)) {
            startMove(direction, (PlayerBase)elementInterface);
            return true;
        }
        return false;
    }
    private void startMove(EDirection direction, PlayerBase player) {
        player.set20msInvulnerableToEnemiesBeforeMove();
        tileBorder.animateBorder(Data.oppositeDirecction[direction]);
        // Destruction waits one player step in the event queue so the border animation can play
        // first.
        EventManager.instance.addEvent(Util.PLAYER_SPEED, grassDestroy);
        Sounds.playSound(Sounds.ESound.grass, 0.3f);
    }
    public void grassDestroy() {
        DestroyImmediate(gameObject);
    }
}
