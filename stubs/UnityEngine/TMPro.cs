// Stand-in for TextMesh Pro's UI text and dropdown (TMPro): plain state holders, no layout or drawing.
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic { public string text; }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        int val;
        public List<OptionData> options = new List<OptionData>();
        public UnityEngine.Events.UnityEvent<int> onValueChanged = new UnityEngine.Events.UnityEvent<int>();
        public int value
        {
            get => val;
            set { int v = Math.Max(0, Math.Min(value, options.Count - 1)); if (v != val) { val = v; onValueChanged.Invoke(v); } }
        }
        public void ClearOptions() { options.Clear(); val = 0; }
        public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); }
        /// <summary>
        /// Empty in this stub; in TextMesh Pro this updates the caption to the selected option.
        /// </summary>
        public void RefreshShownValue() { }
    }
}
