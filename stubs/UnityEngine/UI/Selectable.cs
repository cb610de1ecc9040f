// Stand-in for UnityEngine.UI's Selectable, Button and Slider: a tap on a button is its onClick.Invoke(); a slider keeps its value within its range.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float valueField;

        /// <summary>Clamped to minValue..maxValue, as the slider's handle is.</summary>
        public float value
        {
            get { return valueField; }
            set { valueField = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}
