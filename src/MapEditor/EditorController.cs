using Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MapEditor
{
    /// <summary>
    /// The editor scene's state that the cells share, and its play and back buttons.
    /// </summary>
    public class EditorController : MonoBehaviour
    {
        public static EditorController instance;

        public MEData data = new MEData();
        public PaintPalette paletteController;
        public EditorGenerateMap editorGenerateMap;

        // The one player and the one time machine; x is -1 while unknown.
        public Point lastPlaterPos = new Point(-1, -1);
        public Point lastTimeMachinePos = new Point(-1, -1);
        public int numDiamonds;

        /// <summary>
        /// One more at each new touch, so a cell held under a finger acts once per press.
        /// </summary>
        public int pressCount;
        private int lastTouchCount;

        private void Awake()
        {
            instance = this;
        }

        // Added before the cells, so it updates before their buttons in a frame.
        private void Update()
        {
            bool began = false;
            foreach (Touch touch in Input.touches)
                if (touch.phase == TouchPhase.Began)
                    began = true;
            if (Input.touchCount > 0 && (lastTouchCount == 0 || began))
                pressCount++;
            lastTouchCount = Input.touchCount;
        }

        /// <summary>
        /// Plays the grid as map -1, which MapLoader reads from Util.EDITOR_MAP.
        /// </summary>
        public void play()
        {
            Util.EDITOR_MAP = editorGenerateMap.getMapString();
            Util.CURRENT_MAP = -1;
            SceneManager.LoadScene("game");
        }

        public void back()
        {
            SceneManager.LoadScene("menu");
        }
    }
}
