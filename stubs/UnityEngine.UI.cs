// Stand-in for Unity UI (UnityEngine.UI): text, image, button, slider and toggle state with their events; nothing drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Button : Behaviour
    {
        Image m_image;

        /// <summary>The Image on the same object, added if there is none.</summary>
        public Image image
        {
            // Unity's Button returns its target graphic as an Image, or null, and never adds a
            // component.
            get
            {
                if (m_image == null)
                {
                    m_image = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
                }
                return m_image;
            }
            set { m_image = value; }
        }
    }

    public class Slider : Behaviour
    {
        float m_value;

        /// <summary>
        /// Changing the bounds does not re-clamp value here, while Unity's Slider re-applies the
        /// value when they change.
        /// </summary>
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Clamped to minValue..maxValue; a change invokes onValueChanged.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_value)
                {
                    return;
                }
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    public class Toggle : Behaviour
    {
        bool m_isOn = true;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>A change invokes onValueChanged.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}
