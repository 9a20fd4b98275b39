/*
 * Each instance is one clickable cell of the map editor. It stores a tile type code and shows the
 * matching sprite from the editor data. Painting a cell goes through updateSprite. updateSprite
 * keeps the shared diamond count in step, leaves at most one player and one time machine on the
 * map, and adds or removes a teleport number child. While the mouse button is held, pressing is
 * called repeatedly. Each call either paints the palette's selection, cycles a switch colour once
 * per press, or increments a teleport's number.
 */
using System.Linq;
using Common;
using Common.Buttons;
using UnityEngine;
using System.Collections.Generic;

namespace MapEditor
{
    public class EditorTile : MonoBehaviour
    {
        /// <summary>
        /// isTeleport and isSwitch test these codes by range. The six switch codes must stay
        /// contiguous from 'I' to 'N', with the plain switches before the boxes.
        /// </summary>
        public const char
            WALL = 'A',
            SOLID = '1',
            DOOR = '6',
            TIME_MACHINE = 'T',
            DIAMOND='3',
            PLAYER = '5',
            GRASS = '2',
            ROCK = '4',
            BOMB = '8',
            BOMB_BIG = 'B',
            DYNAMITE = '9',
            EGG = 'D',
            ENEMY = '7',
            ENEMY2 = 'F',
            EGG_GEM = 'E',
            TELEPORT_ENTRANCE = 'a',
            TELEPORT_EXIT = 'n',
            DYNAMITE_BIG = 'C',
            BOMB_PROXIMITY = 'H',
            KEY = 'G',
            SWITCH_BLUE='I',
            SWITCH_RED='J',
            SWITCH_YELLOW='K',
            SWITCHBOX_BLUE='L',
            SWITCHBOX_RED='M',
            SWITCHBOX_YELLOW='N';
        /// <summary>
        /// Starts as the editor's nothingType in Awake and changes only through updateSprite.
        /// </summary>
        public char type;
        public SpriteRenderer spriteRenderer;
        /// <summary>
        /// Static and built lazily on first use, so all tiles share it. It maps each switch to the
        /// next colour in its own group: blue to red, red to yellow, yellow to blue.
        /// </summary>
        private static Dictionary<char, char> dicIncSwitch;
        private Point pos;

        /// <summary>
        /// Holds the controller's pressCount from this tile's last pressing call. Comparing against
        /// it limits switch cycling to once per press while the button is held.
        /// </summary>
        private int lastPressCount;

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }
            // The collider and the button are added together. A tile that already has a
            // BoxCollider2D must also already carry a ButtonExtended, because init and
            // updateSprite fetch one.
            if (GetComponent<BoxCollider2D>() == null)
            {
                BoxCollider2D col = gameObject.AddComponent<BoxCollider2D>();
                // One unit square, so each cell's click area matches one grid cell.
                col.size = Vector2.one;
                ButtonExtended button = gameObject.AddComponent<ButtonExtended>();
                button.listener = gameObject;
                button.message = "pressing";
                button.pressing = true;
            }
            // Requires EditorController.instance to exist before any tile wakes.
            type = EditorController.instance.data.nothingType;
            gameObject.layer = 8;
        }

        public void init()
        {
            // The button's onButtonDown flag is true only while the tile is a teleport.
            GetComponent<ButtonExtended>().onButtonDown = isTeleport(type);
            checkTeleport();
        }

        public void updateSprite(char type)
        {
            // paintOnlyOne compares against pos, so setPos must have been called first.
            if (type == PLAYER)
            {
                paintOnlyOne(
                    ref EditorController.instance.lastPlaterPos, PLAYER);
            }
            else if (type == TIME_MACHINE)
            {
                paintOnlyOne(
                    ref EditorController.instance.lastTimeMachinePos,
                    TIME_MACHINE);
            }
            // A change from one gem type to the other leaves the count unchanged. For example,
            // diamond to egg gem neither increments nor decrements.
            if (type == DIAMOND || type == EGG_GEM)
            {
                if (this.type != DIAMOND && this.type != EGG_GEM)
                {
                    EditorController.instance.numDiamonds++;
                }
            }
            else if (this.type == DIAMOND || this.type == EGG_GEM)
            {
                EditorController.instance.numDiamonds--;
            }
            MEData data = EditorController.instance.data;
            // Assigned only after paintOnlyOne and the count update, because both read the old
            // type from this.type.
            this.type = type;
            if (type.Equals(EditorController.instance.data.nothingType))
            {
                spriteRenderer.sprite = null;
            }
            else
            {
                Element element = data.elements.Find(x => x.type.Equals(type));
                spriteRenderer.sprite = element.sprite;
            }
            GetComponent<ButtonExtended>().onButtonDown = isTeleport(type);
            checkTeleport();
        }

        /// <summary>
        /// Null or empty input is returned unchanged; "door" becomes "Door".
        /// </summary>
        public static string FirstCharToUpper(string input) => string.IsNullOrEmpty(input)
            ? input
            : input.First().ToString().ToUpper() + input.Substring(1);

        private void pressing()
        {
            if (EditorController.instance.paletteController
                .paintPaletteActive)
            {
                // Relational operators bind before ==, so this checks whether (tile is a plain
                // switch) equals (selected type is a plain switch). When both are switches or both
                // are switch boxes, the tile cycles its colour. Otherwise the selected type is
                // painted over it.
                if (isSwitch(type)
                    && isSwitch(PaintPalette.typeSelected)
                    && type <= SWITCH_YELLOW
                        == (PaintPalette.typeSelected <= SWITCH_YELLOW))
                {
                    // Holding the button calls this repeatedly with the same pressCount. Without
                    // this guard, a held click would keep cycling the colour on every call.
                    if (lastPressCount
                        != EditorController.instance.pressCount)
                    {
                        lastPressCount
                            = EditorController.instance.pressCount;
                        if (dicIncSwitch == null)
                            dicIncSwitch
                                = new Dictionary<char, char>
                                {
                                    { SWITCH_BLUE, SWITCH_RED },
                                    { SWITCH_RED, SWITCH_YELLOW },
                                    { SWITCH_YELLOW, SWITCH_BLUE },

                                    { SWITCHBOX_BLUE, SWITCHBOX_RED },
                                    { SWITCHBOX_RED, SWITCHBOX_YELLOW },
                                    { SWITCHBOX_YELLOW, SWITCHBOX_BLUE }
                                };
                        // Example: a SWITCH_RED tile becomes SWITCH_YELLOW.
                        type = dicIncSwitch[type];
                        updateSprite(type);
                    }
                }
                else
                {
                    updateSprite(PaintPalette.typeSelected);
                }
                // Also recorded after a plain paint. A switch just painted over another tile
                // therefore does not cycle while the same press continues.
                lastPressCount = EditorController.instance.pressCount;
            }
            else if (isTeleport(type))
            {
                GetComponentInChildren<EditorTeleport>().incNum();
            }
            else
            {
                Debug.LogWarning("No Deberia entrar");
            }
        }

        public void setPos(Point pos)
        {
            this.pos = pos;
        }

        /// <summary>
        /// lastPos is written through the ref, so the controller's stored position always names the
        /// current holder. Its x is -1 when that holder is unknown.
        /// </summary>
        private void paintOnlyOne(ref Point lastPos, char type)
        {
            GameObject[,] map
                = EditorController.instance.editorGenerateMap.map;
            if (lastPos.x == -1)
            {
                // Scans the whole grid. If several tiles already hold the type, the last one in
                // scan order is kept. This runs before this tile's type changes.
                for (int i = 0; i < map.GetLength(0); i++)
                {
                    for (int j = 0; j < map.GetLength(1); j++)
                    {
                        if (map[i, j].GetComponent<EditorTile>().type == type)
                        {
                            lastPos.x = i;
                            lastPos.y = j;
                        }
                    }
                }
            }
            if (lastPos.x != -1 && lastPos != pos)
            {
                if (lastPos.x >= map.GetLength(0)
                    || lastPos.y >= map.GetLength(1))
                {
                    // A stored position beyond the grid, such as after the map shrinks, is
                    // discarded and the holder is found again by a fresh scan.
                    Debug.LogWarning("No deberia");
                    lastPos.x = -1;
                    paintOnlyOne(ref lastPos, type);
                    return;
                }
                EditorTile tile = map[lastPos.x, lastPos.y].GetComponent<EditorTile>();
                // The previous holder is cleared only if it still has the type, since it may have
                // been painted over in the meantime.
                if (tile.type == type)
                {
                    tile.updateSprite(
                        EditorController
                            .instance
                            .data
                            .nothingType);
                }
            }
            lastPos = pos;
        }

        /// <summary>
        /// Keeps at most one TeleportNum child: it is created when the tile becomes a teleport and
        /// destroyed when it stops being one.
        /// </summary>
        private void checkTeleport()
        {
            EditorTeleport teleport
                = GetComponentInChildren<EditorTeleport>();
            if (isTeleport(type))
            {
                if (teleport != null)
                {
                    return;
                }
                GameObject aux = Instantiate(
                    Resources.Load<GameObject>("Prefabs/TeleportNum"));
                aux.transform.parent = transform;
                // Offset to z -1 so the number sits in front of the tile sprite.
                aux.transform.localPosition = new Vector3(0, 0, -1);
            }
            else
            {
                if (teleport == null)
                {
                    return;
                }
                Destroy(teleport.gameObject);
            }
        }

        public static bool isTeleport(char type)
        {
            // Every code from 'a' to 'z' counts as a teleport, so TELEPORT_EXIT 'n' falls inside
            // the range.
            return type >= TELEPORT_ENTRANCE
                && type <= 'z';
        }

        public static bool isSwitch(char type)
        {
            return type >= SWITCH_BLUE
                && type <= SWITCHBOX_YELLOW;
        }
    }
}
