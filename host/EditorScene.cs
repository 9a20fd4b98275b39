using MapEditor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The "editor" scene: the camera over the grid, the EditorController with its palette and
    /// grid, and a panel of buttons on the right (one per paintable type, the paint/number
    /// toggle, play, back). Cells are named "cell_X_Y".
    /// </summary>
    public static class EditorScene
    {
        const int PANEL = 240;
        const int SLOT = 80;

        public static void Build()
        {
            int w = EditorGenerateMap.WIDTH, h = EditorGenerateMap.HEIGHT;
            Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
            // The grid plus half a cell of margin on each side fits left of the panel.
            camera.orthographicSize = Mathf.Max(h + 1, (w + 1) * Screen.height / (float)(Screen.width - PANEL)) / 2;
            float halfWidth = camera.orthographicSize * Screen.width / Screen.height;
            camera.transform.position = new Vector3(halfWidth - 1, (h - 1) / 2f, -10);

            GameObject editor = new GameObject("EditorController");
            EditorController controller = editor.AddComponent<EditorController>();
            PaintPalette palette = editor.AddComponent<PaintPalette>();
            controller.paletteController = palette;
            controller.editorGenerateMap = editor.AddComponent<EditorGenerateMap>();

            int slot = 0;
            foreach (Element element in controller.data.elements)
            {
                char type = element.type;
                // The other switch colours come from tapping a switch again.
                if (EditorTile.isSwitch(type) && type != EditorTile.SWITCH_BLUE && type != EditorTile.SWITCHBOX_BLUE)
                    continue;
                addButton("palette_" + type, slot++, () => palette.selectType(type));
            }
            char nothing = controller.data.nothingType;
            addButton("palette_" + nothing, slot++, () => palette.selectType(nothing));
            addButton("paint", slot++, palette.togglePaint);
            addButton("play", slot++, controller.play);
            addButton("back", slot++, controller.back);
        }

        public static void RegisterPrefabs()
        {
            Engine.RegisterPrefab("Prefabs/TeleportNum", go =>
            {
                go.AddComponent<TextMesh>();
                go.AddComponent<EditorTeleport>();
            });
        }

        /// <summary>
        /// Three columns of square buttons down the right edge of the screen.
        /// </summary>
        static void addButton(string name, int slot, UnityAction action)
        {
            Ui.panel(name, null, Screen.width - PANEL + SLOT / 2 + slot % 3 * SLOT, Screen.height - SLOT / 2 - slot / 3 * SLOT, SLOT - 4, SLOT - 4)
                .AddComponent<Button>().onClick.AddListener(action);
        }
    }
}
