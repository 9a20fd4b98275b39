/*
 * Builds the play scene from code. Creation order matters because each component's Awake runs as
 * it is added and can only find objects built before it. The camera and its scripts, the event
 * manager and GameData with its named materials, animator controllers and prefabs come first. Next
 * come a canvas with four hidden pads, the gem counter and the game buttons, and last the map
 * loader and the mode manager with its three modes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The play scene: camera, clock, shared data, pads, counter, buttons, the level loader and the
    /// play modes, in an order that lets each Awake find what it reads.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Pad button order; index i also chooses the offset in pad.
        /// </summary>
        static readonly string[] directions = {"left", "up", "right", "down"};

        public static void Build()
        {
            GameObject cameraObj = Ui.obj("Main Camera", null, 0, 0);
            cameraObj.AddComponent<Camera>();
            cameraObj.AddComponent<RotationControls>();
            cameraObj.AddComponent<GameCameraScale>();

            Ui.add<Common.EventManager>("EventManager");

            GameData data = Ui.add<GameData>("GameData");
            data.borderMaterial = material("border");
            data.spritesDefault = material("spritesDefault");
            data.enemy2FollowMaterial = material("enemy2Follow");
            data.pastPlayerMaterial = material("pastPlayer");
            data.playerAnimator = new RuntimeAnimatorController { name = "player" };
            data.enemy1Animator = new RuntimeAnimatorController { name = "enemy1" };
            data.enemy2Animator = new RuntimeAnimatorController { name = "enemy2" };
            data.explosion = Engine.CreatePrefab("explosion", go => go.AddComponent<SpriteRenderer>());
            data.dynamiteBlack = Engine.CreatePrefab("dynamiteBlack", go => go.AddComponent<SpriteRenderer>());
            data.dynamiteParticles = Engine.CreatePrefab("dynamiteParticles", go => go.AddComponent<SpriteRenderer>());

            GameObject canvas = Ui.canvas(null);

            Controls controls = Ui.add<Controls>("Controls");
            // Two layouts, each with a left and a right pad, the "Together" pair 130 pixels up and
            // the "Separated" pair 300.
            controls.leftPadTogether = pad("leftPadTogether", canvas.transform, 130, 130);
            controls.rightPadTogether = pad("rightPadTogether", canvas.transform, 1150, 130);
            controls.leftPadSeparated = pad("leftPadSeparated", canvas.transform, 130, 300);
            controls.rightPadSeparated = pad("rightPadSeparated", canvas.transform, 1150, 300);
            Ui.add<Common.Buttons.MultiTouchButtonController>("MultiTouchButtonController");

            // Counter near the top centre of the canvas, with the gem icon 60 pixels right of its
            // text.
            Counter counter = Ui.panel("Counter", canvas.transform, 640, 690).AddComponent<Counter>();
            counter.counterText = Ui.text("gemCounter", counter.transform);
            counter.counterImage = Ui.panel("gemIcon", counter.transform, 60, 0).AddComponent<Image>();

            GameButtonsController buttons = Ui.add<GameButtonsController>("GameButtons");
            buttons.dynamiteButton = Ui.button("dynamiteButton", canvas.transform, () => buttons.dynamiteButtonClick(), null, 1180, 560);
            buttons.dynamiteButtonText = Ui.text("dynamiteCount", buttons.dynamiteButton.transform);
            buttons.dynamiteBigButton = Ui.button("dynamiteBigButton", canvas.transform, () => buttons.dynamiteBigButtonClick(), null, 1060, 560);
            buttons.dynamiteBigButtonText = Ui.text("dynamiteBigCount", buttons.dynamiteBigButton.transform);
            // Both pause buttons call the same handler; only the big one is kept, in
            // buttons.pauseButtonBig, and it starts hidden.
            Ui.button("pauseButton", canvas.transform, buttons.pauseButton, null, 1180, 680, 60);
            buttons.pauseButtonBig = Ui.button("pauseButtonBig", canvas.transform, buttons.pauseButton, "PAUSE", 640, 360, 300).gameObject;
            buttons.pauseButtonBig.SetActive(false);
            Ui.button("settingsButton", canvas.transform, buttons.settingsButton, null, 1100, 680, 60);
            // The back button calls Controls, not GameButtonsController.
            Ui.button("backButton", canvas.transform, controls.backButton, null, 60, 680, 60);

            // The loader wakes before the mode manager, so a test run's replay finds the player.
            Ui.add<MapLoader>("MapLoader");

            GameObject modes = Ui.obj("ModeManager");
            ModeManager modeManager = modes.AddComponent<ModeManager>();
            modeManager.replayMode = modes.AddComponent<ReplayMode>();
            // Replay mode starts disabled, while slow mode and the replay saver stay enabled.
            modeManager.replayMode.enabled = false;
            modeManager.slowMode = modes.AddComponent<SlowMode>();
            modeManager.saveReplay = modes.AddComponent<SaveReplay>();
        }

        /// <summary>
        /// These materials carry only a name.
        /// </summary>
        static Material material(string name) => new Material { name = name };

        /// <summary>
        /// An on-screen pad, hidden until Controls shows the pair of the chosen layout; its buttons
        /// are in direction order (left, up, right, down) around its centre.
        /// </summary>
        static Pad pad(string name, Transform parent, float x, float y)
        {
            GameObject go = Ui.panel(name, parent, x, y, 180, 180);
            Pad pad = go.AddComponent<Pad>();
            pad.buttons = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                // Offsets from the pad centre: i=0 gives (-60,0) left, 1 gives (0,60) up, 2 gives
                // (60,0) right and 3 gives (0,-60) down.
                float dx = i == 0 ? -60 : i == 2 ? 60 : 0, dy = i == 1 ? 60 : i == 3 ? -60 : 0;
                // Buttons get no click listener, and names like "leftPadTogether_up" let commands
                // address each one.
                pad.buttons[i] = Ui.button(name + "_" + directions[i], go.transform, null, null, dx, dy, 60);
            }
            // The pad is deactivated only after its four buttons exist, so they start inactive
            // with it.
            go.SetActive(false);
            return pad;
        }
    }
}
