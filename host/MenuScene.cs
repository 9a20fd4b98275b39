/*
 * Builds the level menu from code. Camera and background come first, along with objects meant to
 * last the run. Then come the menu controller with its gem sprites, the scroll with its arrows and
 * three pages of 18 tiles, the world gem counter, the page-sequence detector, the editor and
 * settings buttons and a row of page dots. Taps on arrows, dots and tiles send messages by name to
 * the scroll or controller object rather than calling methods directly. The controller holds the
 * scroll, the pages and the counter.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The level menu: three reusable world pages of 18 level tiles on a scroll, the arrows, the gem
    /// counter, the settings and editor buttons, and what lives for the whole run.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>
        /// One path per gem kind; gemSprites keeps the same order and length.
        /// </summary>
        static readonly string[] gemPaths = {"Sprites/Elements/Diamonds/diamond", "Sprites/Elements/Diamonds/ruby",
            "Sprites/Elements/Diamonds/emerald", "Sprites/Elements/Diamonds/amethyst", "Sprites/Elements/Diamonds/sapphire",
            "Sprites/Elements/Diamonds/citrine", "Sprites/Elements/Diamonds/peridot"};

        /// <summary>
        /// The page sequence that, scrolled to in this order, unlocks every world.
        /// </summary>
        public static readonly int[] hackSequence = {0, 1, 0, 1, 0};

        public static void Build()
        {
            // Size 5 shows ten world units of height, which fits the arrows at y -3.8 and the dots
            // at -4.4.
            Ui.add<Camera>("Main Camera", null, 0, 0).orthographicSize = 5;
            Ui.add<ImmersiveMode>("ImmersiveMode");
            GameObject background = Ui.obj("background");
            background.AddComponent<SpriteRenderer>().sprite = Ui.sprite("Sprites/Menu/background");
            background.AddComponent<BackgroundAdjustWidth>();

            Ui.add<GeneralProperties>("GeneralProperties").platform = GeneralProperties.EPlatform.googlePlay;
            Ui.add<AdsManager>("AdsManager");
            GameObject save = Ui.obj("GoogleSaveGame");
            save.AddComponent<GoogleSaveGame>();
            save.AddComponent<DiamondMineSaveGame>();

            GameObject controllerObj = Ui.obj("MenuController");
            MenuController controller = controllerObj.AddComponent<MenuController>();
            controller.gemSprites = new Sprite[gemPaths.Length];
            for (int i = 0; i < gemPaths.Length; i++)
                controller.gemSprites[i] = Ui.sprite(gemPaths[i]);

            GameObject scrollObj = Ui.obj("scroll");
            GenericScroll scroll = scrollObj.AddComponent<GenericScroll>();
            // The scroll's page count and the number of dots below both come from NUM_PAGES.
            scroll.NUM_MENUS = MenuController.NUM_PAGES;
            MenuScroll menuScroll = scrollObj.AddComponent<MenuScroll>();
            controller.menuScroll = menuScroll;
            menuScroll.nextArrow = Ui.obj("nextArrow", null, 8, -3.8f);
            // Arrow taps send "arrowNext" or "arrowBack" to the scroll object, where GenericScroll
            // and MenuScroll live.
            Ui.tapTarget(menuScroll.nextArrow, scrollObj, "arrowNext");
            menuScroll.backArrow = Ui.obj("backArrow", null, -8, -3.8f);
            Ui.tapTarget(menuScroll.backArrow, scrollObj, "arrowBack");

            // Three page objects are built whatever NUM_PAGES is.
            controller.pages = new MenuPage[3];
            for (int p = 0; p < 3; p++)
                controller.pages[p] = buildPage(scrollObj.transform, controllerObj);

            GameObject counterObj = Ui.panel("menuCounter", null, 640, 680);
            MenuCounter counter = counterObj.AddComponent<MenuCounter>();
            counter.counterText = Ui.text("worldGems", counterObj.transform);
            counter.gemSpriteImage = Ui.panel("worldGem", counterObj.transform, 60, 0).AddComponent<UnityEngine.UI.Image>();
            controller.menuCounter = counter;

            GameObject hack = Ui.obj("Hack");
            // The detector is given the hackSequence array itself, so both refer to the same
            // array.
            hack.AddComponent<Common.HackDetector>().sequence = hackSequence;
            hack.AddComponent<Hack>();
            Ui.add<TestMode>("TestMode");

            EditorButton editorButton = Ui.add<EditorButton>("EditorButton");
            Ui.button("editorButton", null, editorButton.openEditor, "Editor", 1180, 660);
            Ui.button("settingsButton", null, controller.settingsButton, "Settings", 100, 660);

            // A dot for each world under the pages; a tap on one scrolls to its world.
            GenericScrollIndicator indicator = Ui.add<GenericScrollIndicator>("pageDots", null, 0, -4.4f);
            indicator.genericScroll = scroll;
            indicator.normalColor = Color.grey;
            indicator.selectedColor = Color.white;
            indicator.indicators = new GameObject[MenuController.NUM_PAGES];
            for (int i = 0; i < indicator.indicators.Length; i++)
            {
                // Dots are one unit apart from x -3, e.g. dot1 at -3 and dot4 at 0; names count
                // from 1 while the tap parameter i counts from 0.
                GameObject dot = Ui.obj("dot" + (i + 1), indicator.transform, i - 3, 0);
                dot.AddComponent<SpriteRenderer>();
                Ui.tapTarget(dot, scrollObj, "indicatorTouch", i);
                indicator.indicators[i] = dot;
            }
        }

        /// <summary>
        /// Each page holds tiles tile1 to tile18, each with level and gems texts and a gem sprite,
        /// plus a padlock three units below.
        /// </summary>
        static MenuPage buildPage(Transform parent, GameObject controllerObj)
        {
            GameObject pageObj = Ui.obj("page", parent);
            MenuPage page = pageObj.AddComponent<MenuPage>();
            page.menuElements = new GameObject[18];
            for (int i = 0; i < 18; i++)
            {
                GameObject tile = Ui.obj("tile" + (i + 1), pageObj.transform);
                MenuElement element = tile.AddComponent<MenuElement>();
                element.panel = tile.AddComponent<SpriteRenderer>();
                element.levelText = Ui.textMesh("level", tile.transform, 0, 0.2f);
                element.diamondText = Ui.textMesh("gems", tile.transform, 0, -0.3f);
                element.gem = Ui.add<SpriteRenderer>("gem", tile.transform, 0.3f, -0.3f);
                // Every tile sends "clickGame" with parameter 0 to the controller object, and all
                // tiles are left at the page origin here.
                element.button = Ui.tapTarget(tile, controllerObj, "clickGame", 0);
                // The collider that tapTarget just added is kept with the element.
                element.buttonCollider = tile.GetComponent<BoxCollider2D>();
                page.menuElements[i] = tile;
            }
            page.padlock = Ui.obj("padlock", pageObj.transform, 0, -3);
            page.padlockSprite = page.padlock.AddComponent<SpriteRenderer>();
            return page;
        }
    }
}
