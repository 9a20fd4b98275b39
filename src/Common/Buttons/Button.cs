using UnityEngine;

namespace Common.Buttons
{
    /// <summary>
    /// A tap on the BoxCollider2D beside it (a touch that begins and ends inside the enabled
    /// collider) sends message to listener, with intParameters[0] when there is one.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public GameObject listener;
        public string message;
        public int[] intParameters = new int[0];

        // The finger whose touch began on this button, -1 when none.
        private int _fingerId = -1;

        protected virtual void Update()
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    if (isOver(touch))
                        _fingerId = touch.fingerId;
                }
                else if (touch.fingerId == _fingerId
                    && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                {
                    _fingerId = -1;
                    if (touch.phase == TouchPhase.Ended && isOver(touch))
                        send();
                }
            }
        }

        /// <summary>
        /// The collider is fetched here rather than in Awake because MenuPage adds it after this
        /// component.
        /// </summary>
        protected bool isOver(Touch touch)
        {
            var col = GetComponent<BoxCollider2D>();
            var world = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
            return col.enabled && col.OverlapPoint(new Vector2(world.x, world.y));
        }

        protected void send()
        {
            if (intParameters.Length > 0)
                listener.SendMessage(message, intParameters[0]);
            else
                listener.SendMessage(message);
        }
    }
}
