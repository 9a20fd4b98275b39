/*
 * Registers five prefab builders under the resource paths the scripts load. Each builder adds its
 * menu component first, then builds its controls under a fresh canvas at pixel positions. The
 * controls are wired to that component's methods, so it must exist before any control is made.
 * Sliders and buttons reach the component only through those listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The prefabs that the scripts load by path: the settings, key bindings, exit and restart menus
    /// and the in-game hack keyboard, each wired to the handlers its script offers.
    /// </summary>
    public static class Prefabs
    {
        public static void Register()
        {
            Engine.RegisterPrefab("Prefabs/Menu/SettingsMenu", settingsMenu);
            Engine.RegisterPrefab("Prefabs/Menu/KeysMenu", keysMenu);
            Engine.RegisterPrefab("Prefabs/Menu/exitMenu", exitMenu);
            Engine.RegisterPrefab("Prefabs/Game/RestartMenu", restartMenu);
            Engine.RegisterPrefab("Prefabs/Game/GameHackKeyboard", hackKeyboard);
        }

        static void settingsMenu(GameObject root)
        {
            SettingsMenu menu = root.AddComponent<SettingsMenu>();
            root.AddComponent<AndroidVolume>();
            Transform c = Ui.canvas(root.transform).transform;
            // Ui.slider calls these handlers without the new value, so the menu has to read the
            // slider field itself.
            menu.volumeSlider = Ui.slider("volumeSlider", c, menu.volumeChanged, 640, 560);
            menu.zoomSlider = Ui.slider("zoomSlider", c, menu.zoomChanged, 640, 480);
            menu.sizeSlider = Ui.slider("sizeSlider", c, menu.sizeChanged, 640, 400);
            // The control-type button starts with an empty label, and only its Text is kept.
            menu.controlsTypeText = Ui.button("controlTypeButton", c, menu.controlTypeClick, "", 640, 320).GetComponentInChildren<Text>();
            menu.googlePlayButton = Ui.button("googlePlayButton", c, menu.googlePlayButtonClick, "", 640, 240);
            menu.googlePlayButtonText = menu.googlePlayButton.GetComponentInChildren<Text>();
            menu.googleButtonCircle = new[] {
                Ui.panel("googleCircleLeft", menu.googlePlayButton.transform, -80, 0, 20, 20).AddComponent<Image>(),
                Ui.panel("googleCircleRight", menu.googlePlayButton.transform, 80, 0, 20, 20).AddComponent<Image>()};
            // Both sprites carry only a name.
            menu.googleButtonCircleOrangeRedSprite = new[] { new Sprite { name = "orange" }, new Sprite { name = "red" } };
            Ui.button("keyboardButton", c, menu.clickKeyboardButton, "Keys", 440, 160);
            Ui.button("privacyButton", c, menu.clickPrivacyPolicy, "Privacy", 640, 160);
            Ui.button("closeButton", c, menu.closeButton, "Back", 840, 160);
        }

        static void keysMenu(GameObject root)
        {
            KeysMenuController menu = root.AddComponent<KeysMenuController>();
            root.AddComponent<KeysController>();
            Transform c = Ui.canvas(root.transform).transform;
            menu.buttonsText = new Text[KeysMenuController.NUM_BUTTONS];
            for (int i = 0; i < KeysMenuController.NUM_BUTTONS; i++)
            {
                // Copies i because a for-loop variable is shared by all lambdas; without the copy
                // every button would call pressButon with NUM_BUTTONS.
                int slot = i;
                // Three columns 200 pixels apart and rows 70 apart going down, e.g. i=4 sits at
                // (400, 530).
                menu.buttonsText[i] = Ui.button("keyButton" + i, c, () => menu.pressButon(slot), "", 200 + i % 3 * 200, 600 - i / 3 * 70)
                    .GetComponentInChildren<Text>();
            }
            menu.gamepadIcon = Ui.panel("gamepadIcon", c, 1100, 600, 60, 60);
            // The gamepad icon starts hidden.
            menu.gamepadIcon.SetActive(false);
            Ui.button("resetKeysButton", c, menu.resetValuesButton, "Reset", 900, 100);
            Ui.button("keysBackButton", c, menu.closeButton, "Back", 1100, 100);
        }

        static void exitMenu(GameObject root)
        {
            ExitMenu menu = root.AddComponent<ExitMenu>();
            Transform c = Ui.canvas(root.transform).transform;
            Ui.text("exitQuestion", c, "Exit?", 640, 420);
            Ui.button("cancelButton", c, menu.cancelClick, "Cancel", 540, 300);
            Ui.button("exitButton", c, menu.exitClick, "Exit", 740, 300);
        }

        static void restartMenu(GameObject root)
        {
            RestartMenu menu = root.AddComponent<RestartMenu>();
            Transform c = Ui.canvas(root.transform).transform;
            // A 1280 by 720 overlay centred at (640, 360), black at 60 percent opacity.
            Image background = Ui.panel("restartBackground", c, 640, 360, 1280, 720).AddComponent<Image>();
            background.color = new Color(0, 0, 0, 0.6f);
            Button button = Ui.button("restartButton", c, menu.restartButton, "Restart", 640, 360);
            // The overlay, the button image and its label are the three graphics handed to
            // RestartMenu.
            menu.appearImages = new MaskableGraphic[] { background, button.GetComponent<Image>(), button.GetComponentInChildren<Text>() };
        }

        static void hackKeyboard(GameObject root)
        {
            GameHackKeyboard keyboard = root.AddComponent<GameHackKeyboard>();
            Transform c = Ui.canvas(root.transform).transform;
            Ui.button("hackKeyboardButton", c, keyboard.buttonOpenKeyboard, "Keyboard", 60, 600, 60);
        }
    }
}
