// Stand-in for the Unity engine: UI components and events. They hold their values; the host's
// `click` and `slider` commands fire their handlers as a person's tap or drag would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (UnityAction<T> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float _value;

        /// <summary>
        /// Setting the value from a script fires onValueChanged when it changes, as the engine does.
        /// </summary>
        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, 0, 1);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
