// Stand-in for the game engine's UI system (UnityEngine.UI, .Events, .EventSystems): controls that keep
// their values and fire their events when the host plays a player's input on them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        Delegate calls;
        /// <summary>
        /// Only listeners added at run time are called, and there is no RemoveListener, which
        /// Unity's event has.
        /// </summary>
        public void AddListener(UnityAction call) => calls = Delegate.Combine(calls, call);
        public void Invoke() => (calls as UnityAction)?.Invoke();
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        Delegate calls;
        public void AddListener(UnityAction<T0> call) => calls = Delegate.Combine(calls, call);
        public void Invoke(T0 arg) => (calls as UnityAction<T0>)?.Invoke(arg);
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public interface IEventSystemHandler { }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    // The scene's pointer events wired to handlers, as the engine's event trigger holds them.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public UnityEvent pointerDown = new UnityEvent(), pointerUp = new UnityEvent(), drag = new UnityEvent();
        public void OnPointerDown(PointerEventData eventData) => pointerDown.Invoke();
        public void OnPointerUp(PointerEventData eventData) => pointerUp.Invoke();
        public void OnDrag(PointerEventData eventData) => drag.Invoke();
    }

    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// One instance made at start and never null here, unlike Unity, where current is the
        /// scene's active EventSystem and is null without one.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; set; }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The UI is flat at the screen here: a screen point is the world point.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // rect and cam are ignored and the result is always true; Unity returns false when the
            // screen ray misses the rectangle's plane.
            worldPoint = screenPoint;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        [SerializeField] float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float size = 0.2f;
        [SerializeField] float m_Value;
        public float value
        {
            get => m_Value;
            set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public ToggleGroup group { get => m_Group; set => m_Group = value; }
        // Turning one toggle of a group on turns the others off.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null)
                    foreach (var t in m_Group.Toggles().Where(t => t != this)) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal IEnumerable<Toggle> Toggles() => Engine.LiveObjects().SelectMany(g => g.GetComponents<Toggle>()).Where(t => t.group == this);
        public IEnumerable<Toggle> ActiveToggles() => Toggles().Where(t => t.isOn && t.gameObject.activeInHierarchy).ToList();
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        public int value
        {
            get => m_Value;
            // Not clamped to the options here, unlike Unity, which keeps the value within the
            // option indices.
            set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
        }
    }
}
