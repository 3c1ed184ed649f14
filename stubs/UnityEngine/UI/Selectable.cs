// Stand-in for the Unity UI's controls: they hold their values and raise their events; a click
// (OnPointerClick, as the start hands on a tap) works only on an active, interactable control.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// In this stub, IsInteractable checks CanvasGroups on every parent. Unity stops that walk at a
    /// group whose ignoreParentGroups is set, and this stub has no such field.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable, and no enclosing CanvasGroup has turned interaction off.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }

        public bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// This stub ignores eventData, so any pointer button clicks. Unity's Button reacts only to
        /// the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                toggleGroup?.Unregister(this);
                toggleGroup = value;
                if (value != null && IsActive())
                {
                    value.Register(this);
                    if (on) value.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>Turning one toggle of a group on turns the others off; the last one stays on unless the group allows all off.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (toggleGroup != null && IsActive()
                    && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }

        void OnEnable()
        {
            if (toggleGroup != null) group = toggleGroup;
        }

        void OnDisable()
        {
            toggleGroup?.Unregister(this);
        }

        /// <summary>
        /// As with Button, this stub ignores eventData. Unity's Toggle switches only on a
        /// left-button click.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    /// <summary>
    /// Unlike Unity's Slider, this stub has no wholeNumbers rounding. Changing minValue or maxValue
    /// does not re-clamp the stored value here, while Unity's setters do.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        float current;

        /// <summary>Kept within minValue..maxValue.</summary>
        public float value
        {
            get { return current; }
            set
            {
                value = Math.Min(maxValue, Math.Max(minValue, value));
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>Longest text kept; 0 means no limit.</summary>
        public int characterLimit;
        string current = "";

        public string text
        {
            get { return current; }
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
