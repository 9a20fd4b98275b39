/*
 * A teleporter exit that only player-group elements may enter, and only while it is empty and not
 * blocked. TeleportEntrance sets blocked for the length of a teleport, so nothing else takes the
 * tile meanwhile. Enemies are kept out as well.
 */
using Common;
using UnityEngine;

public class TeleportExit : Tile {
    public int connection { get; set; }

    static Sprite teleportSprite;
    static Material teleportMaterial;
    public bool blocked;

    void Awake() {
        base.Awake();

        if (teleportSprite == null) {
            teleportSprite = Resources.Load<Sprite>("Sprites/Elements/Teleports/teleportExit");
            teleportMaterial = Resources.Load<Material>("ShadersMaterials/Teleport/teleportExit");
        }

        spriteRenderer.sprite = teleportSprite;
        spriteRenderer.sharedMaterial = teleportMaterial;

        enemyCanMove = false;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg= 0) {
        if (Util.isGroup(elementInterface.group, EElementGroup.player) && (!blocked) && (element == null)) {
            return true;
        }

        return false;
    }
}
