/*
 * A teleporter entrance that moves a player-group element to its linked exit through timed events.
 * tryMove accepts the element only when the exit is empty and not blocked, and then blocks the
 * exit. One player step later the entrance animation starts. TELEPORT_TIME later the element is
 * moved under the exit tile, and a further TELEPORT_TIME later it can move again and the exit is
 * unblocked. The teleportingPlayer field holds the traveller for the whole sequence.
 */
using Common;
using UnityEngine;

public class TeleportEntrance : Tile {
    /// <summary>
    /// Milliseconds spent in each phase, entering and then leaving, on top of the one-step delay
    /// (Util.PLAYER_SPEED) before entering.
    /// </summary>
    const int TELEPORT_TIME = 750;
    static Sprite teleportSprite;
    static Material teleportMaterial;

    public TeleportExit teleportExit;
    public int connection { get; set; }
    PlayerBase teleportingPlayer;

    void Awake() {
        base.Awake();

        if (teleportSprite == null) {
            teleportSprite = Resources.Load<Sprite>("Sprites/Elements/Teleports/teleport");
            teleportMaterial = Resources.Load<Material>("ShadersMaterials/Teleport/teleport");
        }

        spriteRenderer.sprite = teleportSprite;
        spriteRenderer.sharedMaterial = teleportMaterial;

        enemyCanMove = false;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        // The exit's element and blocked flag are read here, so an exit must be linked before a
        // player-group element reaches this tile.
        if ((Util.isGroup(elementInterface.group, EElementGroup.player)) && (teleportExit.element == null) && (!teleportExit.blocked)) {
            teleportingPlayer = (PlayerBase)elementInterface;
            takeTeleport();
            // While blocked, this exit and every entrance leading to it refuse moves until
            // endTeleport clears the flag.
            teleportExit.blocked = true;

            return true;
        }

        return false;
    }

    void takeTeleport() {
        if (teleportExit == null) {
            return;
        }

        // The one-step delay lets the step onto the entrance play out first.
        EventManager.instance.addEvent(Util.PLAYER_SPEED, enterTeleport);
    }

    void enterTeleport() {
        // Only a Player has a playerControl whose movement can be locked.
        if (teleportingPlayer.type == EElement.player) {
            ((Player)teleportingPlayer).playerControl.blockMovement = true;
        }

        teleportingPlayer.animator.SetTrigger("teleport");

        Sounds.playSound(Sounds.ESound.teleportEnter);

        EventManager.instance.addEvent(TELEPORT_TIME, exitTeleport);
    }

    void exitTeleport() {
        // Hands the element over: the entrance is emptied and the traveller is linked to the exit
        // and placed under it.
        element = null;
        teleportingPlayer.tile = teleportExit;
        teleportExit.element = teleportingPlayer;
        teleportingPlayer.transform.parent = teleportExit.transform;
        teleportingPlayer.transform.localPosition = new Vector3(0, 0, -1);

        Sounds.playSound(Sounds.ESound.teleportExit);

        teleportingPlayer.animator.SetTrigger("teleportExit");

        // With TELEPORT_TIME at 750, the traveller reappears 750 ms after entering and can move
        // again 1500 ms after entering.
        EventManager.instance.addEvent(TELEPORT_TIME, endTeleport);
    }

    void endTeleport() {
        // Each kind is unlocked where needed and then asked to move again through its own tryMove.
        if (teleportingPlayer.type == EElement.player) {
            ((Player)teleportingPlayer).playerControl.blockMovement = false;
            ((Player)teleportingPlayer).playerControl.tryMove();
        } else if (teleportingPlayer.type == EElement.pastPlayer) {
            ((PastPlayer)teleportingPlayer).tryMove();
        }

        teleportExit.blocked = false;
    }
}
