// A stand-in for Unity's TextMeshPro (TMPro), not the engine: texts, input fields with one focus at a
// time, and a dropdown; setters raise onValueChanged only on a change.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public float fontSize = 36f;
    }

    public class TMP_InputField : Selectable
    {
        private static TMP_InputField focused_field;
        private string current_text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onSelect = new UnityEvent<string>();

        public bool isFocused => focused_field == this;

        public string text
        {
            get => current_text;
            set => onValueChanged.Change(ref current_text, value);
        }

        public void Select()
        {
            focused_field = this;
            onSelect.Invoke(current_text);
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        private int current_value;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current_value;
            // Unlike TMP_Dropdown, which clamps the value to the option range, this stub stores
            // any number given.
            set => onValueChanged.Change(ref current_value, value);
        }
    }
}
