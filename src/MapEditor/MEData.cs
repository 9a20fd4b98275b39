/*
 * Lists what the editor can paint. The list initializer builds every Element, and each Element
 * loads its sprite in its constructor, so all sprites are loaded as soon as a MEData is
 * constructed; EditorController creates its MEData in a field initializer.
 */
using System.Collections.Generic;

namespace MapEditor
{
    /// <summary>
    /// What the editor can paint: the char of an empty cell and one Element (type and sprite) for
    /// every paintable type.
    /// </summary>
    public class MEData
    {
        // MapLoader reads any unlisted char below 'a' as an empty cell.
        public char nothingType = '0';

        /// <summary>
        /// The empty-cell char has no entry here, so it is never painted as a sprite of its own.
        /// Each teleport kind appears once, under its first number; the other numbers come from
        /// EditorTeleport stepping the cell's type. Resources.Load returns null when there is no
        /// sprite of that name, so a wrong name leaves that Element with a null sprite rather than
        /// failing.
        /// </summary>
        public List<Element> elements = new List<Element>
        {
            new Element(EditorTile.WALL, "wall"),
            new Element(EditorTile.SOLID, "solid"),
            new Element(EditorTile.GRASS, "grass"),
            new Element(EditorTile.DIAMOND, "diamond"),
            new Element(EditorTile.ROCK, "rock"),
            new Element(EditorTile.PLAYER, "player"),
            new Element(EditorTile.DOOR, "door"),
            new Element(EditorTile.KEY, "key"),
            new Element(EditorTile.ENEMY, "enemy"),
            new Element(EditorTile.ENEMY2, "enemy2"),
            new Element(EditorTile.BOMB, "bomb"),
            new Element(EditorTile.BOMB_BIG, "bombBig"),
            new Element(EditorTile.BOMB_PROXIMITY, "bombProximity"),
            new Element(EditorTile.DYNAMITE, "dynamite"),
            new Element(EditorTile.DYNAMITE_BIG, "dynamiteBig"),
            new Element(EditorTile.EGG, "egg"),
            new Element(EditorTile.EGG_GEM, "eggGem"),
            new Element(EditorTile.TIME_MACHINE, "timeMachine"),
            new Element(EditorTile.TELEPORT_ENTRANCE, "teleportEntrance"),
            new Element(EditorTile.TELEPORT_EXIT, "teleportExit"),
            new Element(EditorTile.SWITCH_BLUE, "switchBlue"),
            new Element(EditorTile.SWITCH_RED, "switchRed"),
            new Element(EditorTile.SWITCH_YELLOW, "switchYellow"),
            new Element(EditorTile.SWITCHBOX_BLUE, "switchBoxBlue"),
            new Element(EditorTile.SWITCHBOX_RED, "switchBoxRed"),
            new Element(EditorTile.SWITCHBOX_YELLOW, "switchBoxYellow")
        };
    }
}
