// A stand-in for Unity's uGUI (UnityEngine.UI), not the engine: controls hold their state, and setters
// raise onValueChanged only on a change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool is_on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => is_on;
            set => onValueChanged.Change(ref is_on, value);
        }
    }

    // Its value runs from 0 to 1
    public class Slider : Selectable
    {
        private float current_value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current_value;
            set => onValueChanged.Change(ref current_value, Math.Clamp(value, 0f, 1f));
        }
    }
}
