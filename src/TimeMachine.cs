/*
 * A time-machine tile that sends the player back to the level start alongside a copy of the
 * earlier run. When the live player enters an unused machine, input is locked. One step later the
 * recorded replay is saved to a static field and the map restarts with returningInTime set. On the
 * reloaded map, the first machine to wake sees that flag and switches off. On a queued event it
 * then moves the player onto itself and spawns a PastPlayer, given the saved replay, at the
 * player's start tile. A past player that reaches a machine is removed one step later.
 */
using Common;
using System;
using UnityEngine;
using Random = System.Random;

public class TimeMachine : Tile {
    public static bool returningInTime;

    static string replay;
    static string replayLeftInReplayMode;

    bool isUsed;
    string replayLeft;
    GameObject pastPlayer;

    void Awake() {
        base.Awake();

        // Only the first machine to wake after a restart takes this branch, since it clears the
        // flag; any others stay on.
        if (returningInTime) {
            isUsed = true;

            spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/World/TimeMachine/timeMachineOff");
            spriteRenderer.material = Resources.Load<Material>("ShadersMaterials/TimeMachine/TimeMachineOff");

            returningInTime = false;
            // Kept here, since a machine woken later drops the static one.
            replayLeft = replayLeftInReplayMode;
            EventManager.instance.addEvent(0, initWithBackFuture);
        } else {
            spriteRenderer.sprite = Resources.Load<Sprite>("Sprites/World/TimeMachine/timeMachineOn");
            spriteRenderer.material = Resources.Load<Material>("ShadersMaterials/TimeMachine/TimeMachineOn");

            replayLeftInReplayMode = null;
        }

        enemyCanMove = false;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if (!Util.isGroup(elementInterface.group, EElementGroup.player)) {
            return false;
        }

        bool result = base.tryMove(elementInterface, direction, arg);

        if (result) {
            enterMachine((PlayerBase)elementInterface);
        }

        return result;
    }

    void destroyPastPlayer() {
        DestroyImmediate(pastPlayer);
    }

    void enterMachine(PlayerBase player) {
        // When the past self reaches the machine it leaves the map after one step, and it never
        // triggers another jump.
        if (player is PastPlayer) {
            pastPlayer = player.gameObject;
            EventManager.instance.addEvent(Util.PLAYER_SPEED, destroyPastPlayer);

            return;
        }

        // The machine the player arrived in is used and does nothing for the live player.
        if (isUsed) {
            return;
        }

        // In replay mode, the unplayed rest of the replay is kept across the restart and handed to
        // enableReplayMode in initWithBackFuture.
        if (ModeManager.instance.mode == ModeManager.EMode.replay) {
            replayLeftInReplayMode = ModeManager.instance.replayMode.getReplayLeft();
        }

        Player.instance.playerControl.blockMovement = true;

        Sounds.playSound(Sounds.ESound.timeBack);

        // Waiting one player step lets the step into the machine finish before the map restarts.
        EventManager.instance.addEvent(Util.PLAYER_SPEED, backInTime2);
    }

    void backInTime2() {
        returningInTime = true;
        // Stored in a static field so it lives through MapLoader.restart; initWithBackFuture and
        // createPastPlayer read it on the new map.
        replay = ModeManager.instance.saveReplay.getReplayString();

        MapLoader.instance.restart();
    }

    void initWithBackFuture() {
        ElementInterface player = Player.instance;
        // The player's current tile is emptied and remembered, because the past player appears
        // there.
        player.tile.element = null;
        Tile playerStartTile = player.tile;

        player.tile = this;
        player.transform.parent = transform;
        player.transform.localPosition = new Vector3(0, 0, -1);

        player.GetComponent<PlayerCamera>().setCameraToPlayer();

        element = player;

        createPastPlayer(playerStartTile);

        // The new recording starts with the earlier run's events.
        ModeManager.instance.saveReplay.addEvents(replay);

        // Replay mode resumes only when a remainder was saved; a null or empty remainder leaves
        // normal play.
        if (!String.IsNullOrEmpty(replayLeft)) {
            ModeManager.instance.enableReplayMode(replayLeft);
        }
    }

    private void createPastPlayer(Tile playerStartTile) {
        PastPlayer pastPlayer = (PastPlayer)ElementInterface.createElement(playerStartTile, EElement.pastPlayer);
        pastPlayer.init(replay);
    }
}
