/*
 * Factory methods that scenes and prefabs share. Each creates a named GameObject, parents it if
 * asked and sets its local position. panel adds a RectTransform with a size, and canvas, text,
 * button and slider are built on top of panel. tapTarget instead turns an existing world object
 * into a collider button that sends a message by name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Small builders for the objects that scenes and prefabs are made of. UI objects are placed in
    /// screen pixels; world objects in world units.
    /// </summary>
    public static class Ui
    {
        public static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            // With false, the object keeps the local position set next instead of being converted
            // from world space.
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component =>
            obj(name, parent, x, y).AddComponent<T>();

        public static GameObject panel(string name, Transform parent, float x, float y, float w = 160, float h = 60)
        {
            // Created with a RectTransform so that localPosition and sizeDelta are read as pixels.
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            RectTransform rt = (RectTransform)go.transform;
            rt.localPosition = new Vector3(x, y, 0);
            rt.sizeDelta = new Vector2(w, h);
            return go;
        }

        public static GameObject canvas(Transform parent)
        {
            // The canvas takes the screen size at the moment it is built.
            GameObject c = panel("Canvas", parent, 0, 0, Screen.width, Screen.height);
            c.AddComponent<Canvas>();
            return c;
        }

        public static Text text(string name, Transform parent, string value = "", float x = 0, float y = 0)
        {
            Text t = panel(name, parent, x, y).AddComponent<Text>();
            t.text = value;
            return t;
        }

        public static Button button(string name, Transform parent, UnityAction onClick, string label = null, float x = 0, float y = 0, float size = 100)
        {
            // Buttons are square; size sets both sides and defaults to 100.
            GameObject go = panel(name, parent, x, y, size, size);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            // The label is a child named name+"Text" at the button centre, with the panel's
            // default 160 by 60 size.
            if (label != null) text(name + "Text", go.transform, label);
            return b;
        }

        public static Slider slider(string name, Transform parent, UnityAction onChange, float x = 0, float y = 0)
        {
            Slider s = panel(name, parent, x, y, 400, 40).AddComponent<Slider>();
            // The slider value is dropped, so handlers take no argument.
            s.onValueChanged.AddListener(v => onChange());
            return s;
        }

        /// <summary>
        /// A world-space tap target: a collider button that sends its message to the listener.
        /// </summary>
        public static Common.Buttons.Button tapTarget(GameObject go, GameObject listener, string message, params int[] parameters)
        {
            go.AddComponent<BoxCollider2D>();
            Common.Buttons.Button b = go.AddComponent<Common.Buttons.Button>();
            b.listener = listener;
            b.message = message;
            // With no parameters passed, params gives an empty array, not null.
            b.intParameters = parameters;
            return b;
        }

        public static TextMesh textMesh(string name, Transform parent, float x, float y)
        {
            return add<TextMesh>(name, parent, x, y);
        }

        /// <summary>
        /// Resources.Load returns null when nothing is found at the path.
        /// </summary>
        public static Sprite sprite(string path) => Resources.Load<Sprite>(path);
    }
}
