/*
 * Drives the engine from text commands. Setup registers the three scenes and every path-loaded
 * prefab once. Execute splits each line into words and turns it into simulated key, axis, touch,
 * button or slider input, and most commands then run at least one Engine.Frame through frames so
 * the scripts can react. Held fingers live in the pressed dictionary and are re-sent by touch()
 * after each change, so taps and gestures end with only those fingers still down. Show reads the
 * engine's objects back as text, including the game or editor grid as rows of characters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does the engine player's part: registers the scenes and prefabs, runs frames, turns typed
    /// commands into input and prints the screen as text.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// Set by the first Setup, so a second call registers nothing again.
        /// </summary>
        static bool registered;
        /// <summary>
        /// Next touch finger id; it only grows, so every press, tap, drag and pinch uses an id no
        /// earlier touch used.
        /// </summary>
        static int nextFinger = 1;
        /// <summary>
        /// Fingers held by press, keyed by the name typed in the command rather than by object;
        /// release removes one and touch() re-sends the rest.
        /// </summary>
        static readonly Dictionary<string, Touch> pressed = new Dictionary<string, Touch>();

        public static void Setup()
        {
            if (registered) return;
            registered = true;
            Engine.RegisterScene("menu", MenuScene.Build);
            Engine.RegisterScene("game", GameScene.Build);
            Engine.RegisterScene("editor", EditorScene.Build);
            // The game's prefabs and the editor's teleport number prefab must be registered before
            // any scene built later loads them by path.
            Prefabs.Register();
            EditorScene.RegisterPrefabs();
        }

        public static void frames(int n)
        {
            // Stops early once a quit is requested, so no frame runs after a script has asked to
            // end.
            for (int i = 0; i < n && !Engine.QuitRequested; i++)
                Engine.Frame();
        }

        /// <summary>
        /// Runs one command line; false once the program should end.
        /// </summary>
        public static bool Execute(string line)
        {
            // Runs of spaces count as one separator; an empty line or one whose first word starts
            // with "#" does nothing and keeps the program running.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            string arg = w.Length > 1 ? w[1] : "";
            // count(i, def) reads word i as a frame count, e.g. "wait 5" runs 5 frames and "wait"
            // runs 1; a word that is not a number makes int.Parse throw.
            int count(int i, int def) => w.Length > i ? int.Parse(w[i]) : def;
            switch (w[0])
            {
                case "wait":
                    frames(count(1, 1));
                    break;
                case "key":
                    // Key names match ignoring case, so "key space 3" holds Space for three frames
                    // and then releases it.
                    KeyCode key = Enum.Parse<KeyCode>(arg, true);
                    Input.SetKey(key, true);
                    frames(count(2, 1));
                    Input.SetKey(key, false);
                    break;
                case "type":
                    // Takes everything after the four letters of "type", so inner spaces survive,
                    // unlike the split words.
                    type(line.Trim().Substring(4).Trim());
                    break;
                case "axis":
                    // Invariant culture makes "0.5" parse the same on every locale; the axis goes
                    // back to 0 after its frames.
                    Input.SetAxis(arg, float.Parse(w[2], CultureInfo.InvariantCulture));
                    frames(count(3, 1));
                    Input.SetAxis(arg, 0);
                    break;
                case "joystick":
                    Input.SetJoystickNames(arg);
                    break;
                case "volume":
                    AndroidJavaObject.mediaVolume = int.Parse(arg);
                    break;
                case "click":
                    click(arg);
                    break;
                case "press":
                    GameObject target = find(arg);
                    if (target == null) break;
                    // Pressing the same name again replaces the earlier finger with one under a
                    // new id, placed at the object's screen position.
                    pressed[arg] = new Touch(nextFinger++, screenPosition(target));
                    touch();
                    frames(1);
                    break;
                case "release":
                    // Releasing a name that is not held changes nothing in the dictionary but
                    // still re-sends the held fingers and runs a frame.
                    pressed.Remove(arg);
                    touch();
                    frames(1);
                    break;
                case "swipe":
                    drag(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "pinch":
                    pinch(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "slider":
                    GameObject s = find(arg);
                    if (s == null) break;
                    // Only one frame runs after the new value is set, which is the time scripts
                    // get to react to it.
                    s.GetComponent<UnityEngine.UI.Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                    frames(1);
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
            // Returns false when a quit was requested during this command's frames, even if the
            // command itself was not quit.
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Fills and closes an open on-screen keyboard, or else types a key a frame.
        /// </summary>
        static void type(string text)
        {
            // With a keyboard open, the whole text goes in at once and the keyboard is closed
            // before a single frame runs.
            TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
            if (keyboard != null && keyboard.active)
            {
                keyboard.text = text;
                keyboard.active = false;
                frames(1);
                return;
            }
            foreach (char c in text)
            {
                // Letters become keys by offset from KeyCode.A and digits by offset from Alpha0,
                // e.g. 'C' gives A+2 and '7' gives Alpha0+7. Any other character presses Space,
                // while SetInputString still carries the real character.
                KeyCode key = char.IsLetter(c) ? KeyCode.A + (char.ToLower(c) - 'a') : char.IsDigit(c) ? KeyCode.Alpha0 + (c - '0') : KeyCode.Space;
                Input.SetKey(key, true);
                Input.SetInputString(c.ToString());
                frames(1);
                Input.SetKey(key, false);
            }
        }

        /// <summary>
        /// A UI Button is invoked directly, only when it is interactable and enabled, yet a frame
        /// runs either way. Any other object gets a one-frame touch at its screen position, then
        /// the held fingers replace it for a second frame, which lifts the tap.
        /// </summary>
        static void click(string name)
        {
            GameObject target = find(name);
            if (target == null) return;
            UnityEngine.UI.Button button = target.GetComponent<UnityEngine.UI.Button>();
            if (button != null)
            {
                if (button.interactable && button.enabled) button.onClick.Invoke();
                frames(1);
                return;
            }
            Input.SetTouches(new Touch(nextFinger++, screenPosition(target)));
            frames(1);
            touch();
            frames(1);
        }

        /// <summary>
        /// Replaces all current touches with the held ones; with nothing held it sends an empty
        /// array, lifting every finger.
        /// </summary>
        static void touch() => Input.SetTouches(pressed.Values.ToArray());

        static void drag(float dx)
        {
            Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            int finger = nextFinger++;
            // One finger moves from the screen centre by dx/10 per step, e.g. dx 500 reaches 500
            // pixels right at step 10; a negative dx moves left.
            gesture(i => new[] { new Touch(finger, start + new Vector2(dx * i / 10, 0)) });
        }

        static void pinch(float factor)
        {
            Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f);
            int a = nextFinger++, b = nextFinger++;
            gesture(i =>
            {
                // The fingers start 100 pixels either side of the centre and end at 100*factor,
                // e.g. factor 2 spreads them from 100 to 200 by step 10, and factor 0.5 closes
                // them to 50.
                float d = 100 * (1 + (factor - 1) * i / 10);
                return new[] { new Touch(a, c - new Vector2(d, 0)), new Touch(b, c + new Vector2(d, 0)) };
            });
        }

        /// <summary>
        /// Eleven frames of the fingers at steps 0..10, then every finger lifted but the held ones.
        /// </summary>
        static void gesture(Func<int, Touch[]> fingersAt)
        {
            for (int i = 0; i <= 10; i++)
            {
                Input.SetTouches(fingersAt(i));
                frames(1);
            }
            touch();
            frames(1);
        }

        /// <summary>
        /// The active object with that name, preferring one on screen.
        /// </summary>
        static GameObject find(string name)
        {
            // Only objects active in the hierarchy count; among same-named ones, the first on
            // screen wins, else the first found.
            List<GameObject> found = Engine.Objects.Where(g => g.activeInHierarchy && g.name == name).ToList();
            GameObject target = found.FirstOrDefault(onScreen) ?? found.FirstOrDefault();
            if (target == null) Console.WriteLine("no active object named " + name);
            return target;
        }

        /// <summary>
        /// UI objects with a RectTransform already hold screen pixels; world objects are projected
        /// through the main camera, or taken raw when there is none.
        /// </summary>
        static Vector2 screenPosition(GameObject g) =>
            g.transform is RectTransform || Camera.main == null ? (Vector2)g.transform.position : (Vector2)Camera.main.WorldToScreenPoint(g.transform.position);

        static bool onScreen(GameObject g)
        {
            Vector2 p = screenPosition(g);
            // Edges are inclusive, so a position exactly at 0 or at Screen.width counts as on
            // screen.
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        /// <summary>
        /// Characters printed for elements in the game grid; a type missing here prints '?'.
        /// </summary>
        static readonly Dictionary<EElement, char> elementLetters = new Dictionary<EElement, char>
        {
            {EElement.diamond, '3'}, {EElement.rock, '4'}, {EElement.player, '5'}, {EElement.enemy1, '7'}, {EElement.bomb, '8'},
            {EElement.dynamite, '9'}, {EElement.bombBig, 'B'}, {EElement.egg, 'D'}, {EElement.dynamiteBig, 'C'}, {EElement.eggGem, 'E'},
            {EElement.enemy2, 'F'}, {EElement.bombProximity, 'H'}, {EElement.key, 'G'}, {EElement.grass, '2'}, {EElement.wall, 'A'},
            {EElement.pastPlayer, 'P'}, {EElement.dynamiteActive, 'x'}, {EElement.DynamiteBigActive, 'X'}
        };

        /// <summary>
        /// Characters for bare tiles; a tile type missing here makes the indexer in letter throw
        /// KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<EMapTile, char> tileLetters = new Dictionary<EMapTile, char>
        {
            {EMapTile.nothing, '0'}, {EMapTile.solid, '1'}, {EMapTile.door, '6'}, {EMapTile.switchBlue, 'I'}, {EMapTile.switchRed, 'J'},
            {EMapTile.switchYellow, 'K'}, {EMapTile.switchBoxBlue, 'L'}, {EMapTile.switchBoxRed, 'M'}, {EMapTile.switchBoxYellow, 'N'},
            {EMapTile.timeMachine, 'T'}, {EMapTile.teleportEntrance, 'a'}, {EMapTile.teleportExit, 'n'}
        };

        /// <summary>
        /// What a person would see: the scene, every active text on screen with its object's name,
        /// the active buttons, and in the game and the editor the map, top row first.
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene: " + Engine.SceneName);
            // Only active, on-screen objects are listed, in Engine.Objects order.
            List<GameObject> visible = Engine.Objects.Where(g => g.activeInHierarchy && onScreen(g)).ToList();
            foreach (GameObject g in visible)
            {
                // TextMesh children are labelled parent/name, because every menu tile has children
                // with the same names "level" and "gems".
                string label = g.transform.parent != null && g.GetComponent<TextMesh>() != null ? g.transform.parent.gameObject.name + "/" + g.name : g.name;
                UnityEngine.UI.Text text = g.GetComponent<UnityEngine.UI.Text>();
                TextMesh mesh = g.GetComponent<TextMesh>();
                if (text != null && text.text != "") sb.AppendLine("  " + label + ": " + text.text);
                if (mesh != null && mesh.text != "") sb.AppendLine("  " + label + ": " + mesh.text);
                if (g.GetComponent<UnityEngine.UI.Slider>() is UnityEngine.UI.Slider slider)
                    sb.AppendLine("  " + label + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            // A button is listed if it is a UI Button that is interactable and enabled, or a
            // collider button whose component and BoxCollider2D are both enabled.
            IEnumerable<string> buttons = visible.Where(g =>
                    g.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button b && b.interactable && b.enabled ||
                    g.GetComponent<Common.Buttons.Button>() is Common.Buttons.Button cb && cb.enabled && g.GetComponent<BoxCollider2D>() is BoxCollider2D col && col.enabled)
                .Select(g => g.name);
            sb.AppendLine("  buttons: " + string.Join(" ", buttons));
            // For each scroll indicator, names the dots whose sprite colour equals its
            // selectedColor.
            foreach (GenericScrollIndicator dots in visible.Select(g => g.GetComponent<GenericScrollIndicator>()).Where(i => i != null))
                sb.AppendLine("  " + dots.name + ": " + string.Join(" ", dots.indicators.Where(o => o.GetComponent<SpriteRenderer>().color == dots.selectedColor).Select(o => o.name)) + " highlighted");
            if (Engine.SceneName == "game" && Camera.main != null)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  camera: size {0:0.00} at ({1:0.00}, {2:0.00})",
                    Camera.main.orthographicSize, Camera.main.transform.position.x, Camera.main.transform.position.y));
            // Game cells print through letter, while editor cells print their EditorTile type
            // character.
            if (Engine.SceneName == "game" && Map.map != null)
                appendGrid(sb, Map.map, letter);
            if (Engine.SceneName == "editor" && MapEditor.EditorController.instance)
            {
                sb.AppendLine("  gems: " + MapEditor.EditorController.instance.numDiamonds);
                appendGrid(sb, MapEditor.EditorController.instance.editorGenerateMap.map, cell => cell.GetComponent<MapEditor.EditorTile>().type);
            }
            return sb.ToString();
        }

        /// <summary>
        /// One line a row, top row first.
        /// </summary>
        static void appendGrid<T>(StringBuilder sb, T[,] grid, Func<T, char> cell)
        {
            // y counts down from the last row so the top row prints first; x is the first array
            // index, e.g. a 3x2 grid prints grid[0,1] grid[1,1] grid[2,1] and then grid[0,0]
            // grid[1,0] grid[2,0].
            for (int y = grid.GetLength(1) - 1; y >= 0; y--)
            {
                sb.Append("  ");
                for (int x = 0; x < grid.GetLength(0); x++)
                    sb.Append(cell(grid[x, y]));
                sb.AppendLine();
            }
        }

        static char letter(Tile t)
        {
            if (t == null) return ' ';
            // An element on a tile is printed instead of the tile under it; an empty cell prints a
            // space.
            if (t.element) return elementLetters.TryGetValue(t.element.type, out char e) ? e : '?';
            // Teleports print a letter shifted by their connection, e.g. an entrance and an exit
            // with connection 2 print 'c' and 'p'.
            if (t is TeleportEntrance te) return (char)('a' + te.connection);
            if (t is TeleportExit tx) return (char)('n' + tx.connection);
            return tileLetters[t.type];
        }
    }
}
