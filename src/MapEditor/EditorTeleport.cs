using UnityEngine;

namespace MapEditor
{
    /// <summary>
    /// The number label on a teleport cell. The connection number lives in the cell's type, as
    /// MapLoader reads it: entrances 'a'..'m' and exits 'n'..'z' are numbers 0..12.
    /// </summary>
    public class EditorTeleport : MonoBehaviour
    {
        private TextMesh textMesh;

        private void Awake()
        {
            textMesh = GetComponent<TextMesh>();
        }

        /// <summary>
        /// Steps the cell to the next connection number, back to 0 after 12.
        /// </summary>
        public void incNum()
        {
            EditorTile tile = transform.parent.GetComponent<EditorTile>();
            char first = firstType(tile.type);
            tile.type = (char)(first + (tile.type - first + 1) % 13);
            Update();
        }

        // Follows the cell's type, which painting may reset to the first number.
        private void Update()
        {
            char type = transform.parent.GetComponent<EditorTile>().type;
            textMesh.text = (type - firstType(type)).ToString();
        }

        private static char firstType(char type)
        {
            return type < EditorTile.TELEPORT_EXIT ? EditorTile.TELEPORT_ENTRANCE : EditorTile.TELEPORT_EXIT;
        }
    }
}
