using UnityEngine;

namespace Common.Buttons
{
    /// <summary>
    /// A Button that can also send while a finger is on it. With onButtonDown the message goes
    /// once, when a finger comes onto the button; else with pressing it goes every frame a finger
    /// is on it, whether or not the touch began there, so a dragged finger reaches every button
    /// it passes. With neither it acts as a plain tap Button.
    /// </summary>
    public class ButtonExtended : Button
    {
        public bool pressing;
        public bool onButtonDown;

        private bool _wasOver;

        protected override void Update()
        {
            if (!pressing && !onButtonDown)
            {
                base.Update();
                return;
            }

            var over = false;
            foreach (var touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && isOver(touch))
                    over = true;
            }

            if (over && (!onButtonDown || !_wasOver))
                send();
            _wasOver = over;
        }
    }
}
