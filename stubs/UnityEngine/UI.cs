// Stand-in for the Unity engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems):
// the components the scripts use, with Unity's selection, toggle and click behaviour.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public abstract class UnityEventBase
    {
        internal readonly List<Action<object>> calls = new List<Action<object>>();

        internal void Fire(object arg)
        {
            foreach (Action<object> call in calls.ToArray()) call(arg);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) { calls.Add(_ => call()); }
        public void Invoke() { Fire(null); }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(Action<T> call) { calls.Add(o => call((T)o)); }
        public void Invoke(T arg) { Fire(arg); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Printed when its text changes.</summary>
    public class Text : MonoBehaviour
    {
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value) return;
                this.value = value;
                Host.Print(name + ": " + value);
            }
        }
    }

    /// <summary>Printed when its sprite changes.</summary>
    public class Image : MonoBehaviour
    {
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                if (shown == value) return;
                shown = value;
                Host.Print(name + ": image " + (value == null ? "none" : value.name));
            }
        }
    }

    public struct Navigation
    {
        public Selectable selectOnLeft, selectOnRight, selectOnUp, selectOnDown;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Navigation navigation;

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only the interactable field is checked here. Unity's Selectable also ignores buttons
            // other than the left one and a parent CanvasGroup that is not interactable, and it
            // passes the event data on to the selection.
            if (interactable && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public void OnMove(AxisEventData eventData)
        {
            // Only the explicit neighbours are used, as if every navigation were explicit, and
            // MoveDirection.None falls through to selectOnDown. Unity's automatic navigation finds
            // the nearest selectable, and None moves nowhere.
            Selectable next = eventData.moveDir == MoveDirection.Left ? navigation.selectOnLeft
                : eventData.moveDir == MoveDirection.Right ? navigation.selectOnRight
                : eventData.moveDir == MoveDirection.Up ? navigation.selectOnUp : navigation.selectOnDown;
            if (next != null) EventSystem.current.SetSelectedGameObject(next.gameObject);
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool on;
        ToggleGroup _group;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group.toggles.Remove(this);
                _group = value;
                if (value != null) value.toggles.Add(this);
            }
        }

        /// <summary>
        /// Raises onValueChanged only on a change; the group turns the others off first, and keeps
        /// its toggle on unless it allows switching off.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value || !value && _group != null && !_group.allowSwitchOff) return;
                if (value && _group != null)
                    foreach (Toggle t in _group.toggles.ToArray())
                        if (t != this && t.on) t.Set(false);
                Set(value);
            }
        }

        void Set(bool value)
        {
            on = value;
            onValueChanged.Invoke(value);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class RectTransform : Component { }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public float alpha = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// The most recently enabled system stays current even after it is disabled, whereas Unity
        /// drops a disabled system from current.
        /// </summary>
        void OnEnable() { current = this; }

        /// <summary>
        /// The selection is only stored. Unity also sends deselect and select events to the old and
        /// new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir;
        public Vector2 moveVector;

        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
