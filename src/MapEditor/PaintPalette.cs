using UnityEngine;

namespace MapEditor
{
    /// <summary>
    /// The palette: the type that painting puts down, and whether taps paint or else number
    /// teleports.
    /// </summary>
    public class PaintPalette : MonoBehaviour
    {
        public static char typeSelected = EditorTile.WALL;
        public bool paintPaletteActive = true;

        public void selectType(int type)
        {
            typeSelected = (char)type;
        }

        public void togglePaint()
        {
            paintPaletteActive = !paintPaletteActive;
        }
    }
}
