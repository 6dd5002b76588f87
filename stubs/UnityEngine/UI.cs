// Plain engine stand-in (not Unity): events, UI components, the event system and TextMesh Pro's
// text and dropdown, with no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's event delegates and UnityEvent, basic UI components, the event system, and
    /// TextMesh Pro's text and dropdown, with no drawing or pointer handling. UnityEvent keeps
    /// listeners set in the scene apart from those added in code, and CloneFor rebinds the scene
    /// listeners to copies of their targets through a map. Slider and TMP_Dropdown clamp their
    /// values and fire onValueChanged only on a change.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        // Listeners set in the scene (as the inspector does), then those added at run time.
        protected readonly List<Delegate> persistent = new List<Delegate>();
        protected readonly List<Delegate> runtime = new List<Delegate>();

        protected IEnumerable<Delegate> Calls() { return persistent.Concat(runtime).ToList(); }

        public void RemoveAllListeners() { runtime.Clear(); }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in persistent)
            {
                Object target;
                copy.persistent.Add(d.Target is Object && map.TryGetValue((Object)d.Target, out target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }

        public void Invoke(T0 arg)
        {
            foreach (UnityAction<T0> call in Calls()) call(arg);
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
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
        float current;
        float min;
        float max = 1f;

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }

        // A new value (after clamping) fires onValueChanged; the same value does not.
        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }

        internal override void OnEngineEnable() { current = this; }

        internal override void OnEngineDisable()
        {
            if (current == this) current = FindObjectsOfType<EventSystem>().FirstOrDefault(e => e != this && e.isActiveAndEnabled);
        }
    }

    public class BaseInputModule : Behaviour { }

    public class StandaloneInputModule : BaseInputModule
    {
        public bool forceModuleActive;
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_FontAsset : Object { }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public TMP_FontAsset font;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();
        int current;

        // A new value (clamped to the options) fires onValueChanged; the same value does not.
        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0) return;
                current = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(current);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> texts) { AddOptions(texts.Select(t => new OptionData(t)).ToList()); }

        public void AddOptions(List<OptionData> list)
        {
            options.AddRange(list);
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > current ? options[current].text : "";
        }
    }
}
