using Common;
using UnityEngine;

namespace MapEditor
{
    /// <summary>
    /// The editor's grid of interior cells. Cell (x, y) sits at world (x, y) and is row y + 1 of
    /// the played map, whose solid border MapLoader adds.
    /// </summary>
    public class EditorGenerateMap : MonoBehaviour
    {
        public const int WIDTH = 16;
        public const int HEIGHT = 11;

        public GameObject[,] map;

        // EditorController is added before this, so its Awake has set the instance and data that
        // each cell's Awake reads.
        private void Awake()
        {
            map = new GameObject[WIDTH, HEIGHT];
            for (int y = 0; y < HEIGHT; y++)
                for (int x = 0; x < WIDTH; x++)
                {
                    GameObject cell = new GameObject("cell_" + x + "_" + y);
                    cell.transform.parent = transform;
                    cell.transform.position = new Vector3(x, y, 0);
                    map[x, y] = cell;
                    EditorTile tile = cell.AddComponent<EditorTile>();
                    tile.setPos(new Point(x, y));
                    tile.init();
                }
            // Back from playing the map, the work is still there.
            if (!string.IsNullOrEmpty(Util.EDITOR_MAP))
                loadMapString(Util.EDITOR_MAP);
        }

        /// <summary>
        /// MapLoader's format: two digits of width, two of height, then one char per cell, bottom
        /// row first, left to right.
        /// </summary>
        public string getMapString()
        {
            string s = WIDTH.ToString("00") + HEIGHT.ToString("00");
            for (int y = 0; y < HEIGHT; y++)
                for (int x = 0; x < WIDTH; x++)
                    s += map[x, y].GetComponent<EditorTile>().type;
            return s;
        }

        private void loadMapString(string mapString)
        {
            int index = 4;
            for (int y = 0; y < HEIGHT; y++)
                for (int x = 0; x < WIDTH; x++)
                {
                    char c = mapString[index++];
                    EditorTile tile = map[x, y].GetComponent<EditorTile>();
                    if (c == EditorController.instance.data.nothingType)
                        continue;
                    if (!EditorTile.isTeleport(c))
                    {
                        tile.updateSprite(c);
                        continue;
                    }
                    // Only the first number of each teleport kind has a sprite; the label steps
                    // it up to the saved number.
                    char first = c < EditorTile.TELEPORT_EXIT ? EditorTile.TELEPORT_ENTRANCE : EditorTile.TELEPORT_EXIT;
                    tile.updateSprite(first);
                    for (char n = first; n < c; n++)
                        tile.GetComponentInChildren<EditorTeleport>().incNum();
                }
        }
    }
}
