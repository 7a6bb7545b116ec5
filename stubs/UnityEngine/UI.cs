// Stand-in for Unity's uGUI widgets (UnityEngine.UI) and UnityEvent (UnityEngine.Events): plain state holders, no drawing;
// as in uGUI, a widget's onValueChanged fires only when its value actually changes.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Graphic { public string text; }

    public class Outline : MonoBehaviour { public Color effectColor; }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Animator animator => GetComponent<Animator>();
        /// <summary>
        /// Empty in this stub; uGUI's Select makes this object the EventSystem's selected one.
        /// </summary>
        public void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
        public bool isOn { get => on; set { if (on != value) { on = value; onValueChanged.Invoke(on); } } }
    }

    public class Slider : Selectable
    {
        float min, max = 1, val;
        // Unity's RectTransform of the fill graphic; here the fill object's Transform.
        public Transform fillRect;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        public float minValue { get => min; set { min = value; this.value = val; } }
        public float maxValue { get => max; set { max = value; this.value = val; } }
        public float value
        {
            get => val;
            // Only clamps and notifies here; uGUI's Slider also moves its fill graphic to match
            // the new value.
            set { float v = value < min ? min : value > max ? max : value; if (v != val) { val = v; onValueChanged.Invoke(v); } }
        }
    }
}
