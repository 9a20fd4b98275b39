using System.Collections.Generic;
using UnityEngine;

namespace Common.Buttons
{
    /// <summary>
    /// Turns fingers on the on-screen pads into Controls' buttonXDown/buttonXUp calls, several
    /// fingers at once. A pad's buttons are in EDirection order: left, up, right, down.
    /// </summary>
    public class MultiTouchButtonController : MonoBehaviour
    {
        public static MultiTouchButtonController instance;

        /// <summary>
        /// The pad button each finger is held on: its direction and whether it is the left pad.
        /// </summary>
        private readonly Dictionary<int, (int dir, bool leftControls)> _held
            = new Dictionary<int, (int dir, bool leftControls)>();

        private void Awake()
        {
            instance = this;
        }

        private void Update()
        {
            var fingers = new List<int>();
            foreach (var touch in Input.touches)
            {
                fingers.Add(touch.fingerId);
                (int dir, bool leftControls)? over = null;
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    over = findButton(touch.position);

                (int dir, bool leftControls) held;
                var isHeld = _held.TryGetValue(touch.fingerId, out held);
                if (isHeld && over == held)
                    continue;
                if (isHeld)
                    release(touch.fingerId);
                if (over != null)
                {
                    _held[touch.fingerId] = over.Value;
                    call(over.Value, true);
                }
            }

            // Fingers no longer reported at all (say, lifted while this was disabled).
            foreach (var finger in new List<int>(_held.Keys))
            {
                if (!fingers.Contains(finger))
                    release(finger);
            }
        }

        private void release(int finger)
        {
            call(_held[finger], false);
            _held.Remove(finger);
        }

        private static (int dir, bool leftControls)? findButton(Vector2 screenPoint)
        {
            var controls = Controls.instance;
            foreach (var pad in new[] { controls.leftPad, controls.rightPad })
            {
                if (!pad.gameObject.activeInHierarchy)
                    continue;
                for (var i = 0; i < pad.buttons.Length; i++)
                {
                    if (RectTransformUtility.RectangleContainsScreenPoint((RectTransform)pad.buttons[i].transform, screenPoint))
                        return (i, pad == controls.leftPad);
                }
            }
            return null;
        }

        private static void call((int dir, bool leftControls) button, bool down)
        {
            var c = Controls.instance;
            var calls = down
                ? new System.Action<bool>[] { c.buttonLeftDown, c.buttonUpDown, c.buttonRightDown, c.buttonDownDown }
                : new System.Action<bool>[] { c.buttonLeftUp, c.buttonUpUp, c.buttonRightUp, c.buttonDownUp };
            calls[button.dir](button.leftControls);
        }
    }
}
