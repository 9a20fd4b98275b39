using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Common
{
    /// <summary>
    /// The level's clock and event queue. gameTime counts milliseconds of scaled time since
    /// _startTime. Each event runs with gameTime set to its own time, so chained delays add up
    /// exactly whatever the frame rate or time scale.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        public static EventManager instance;

        /// <summary>
        /// Time.time (seconds) at which gameTime was 0; moved to re-base or shift the clock.
        /// </summary>
        public float _startTime;
        public int gameTime;

        /// <summary>
        /// Seconds since the clock started, for the analytics time ranges.
        /// </summary>
        public float unityGameTime
        {
            get { return Time.time - _startTime; }
        }

        // Kept sorted by time; equal times stay in the order they were added.
        private List<KeyValuePair<int, System.Action>> queue = new List<KeyValuePair<int, System.Action>>();

        public IEnumerable<KeyValuePair<int, System.Action>> events
        {
            get { return queue; }
        }

        void Awake()
        {
            instance = this;
            restart();
        }

        void OnDestroy()
        {
            instance = null;
        }

        /// <summary>
        /// Runs action when gameTime reaches now + delay. A delay of 0 given inside an event runs
        /// after that event, in the same frame.
        /// </summary>
        public void addEvent(int delay, System.Action action)
        {
            int time = gameTime + delay;
            int i = queue.Count;
            while (i > 0 && queue[i - 1].Key > time)
                i--;
            queue.Insert(i, new KeyValuePair<int, System.Action>(time, action));
        }

        public void restart()
        {
            queue.Clear();
            _startTime = Time.time;
            gameTime = 0;
        }

        public void loadScene(string name)
        {
            SceneManager.LoadScene(name);
        }

        // Rounded to the nearest millisecond, so a whole number of milliseconds stored in floats
        // reads back exactly.
        private int clockTime()
        {
            return Mathf.RoundToInt((Time.time - _startTime) * 1000f);
        }

        void Update()
        {
            // The clock is read again before each event, since an event may re-base or stop it.
            while (queue.Count > 0 && queue[0].Key <= clockTime())
            {
                var e = queue[0];
                queue.RemoveAt(0);
                gameTime = e.Key;
                // Events of destroyed objects are dropped.
                object target = e.Value.Target;
                if (target is Object obj && obj == null)
                    continue;
                e.Value();
            }
            gameTime = clockTime();
        }
    }
}
