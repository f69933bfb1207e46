// Stand-in of the Unity engine (host): UI — CanvasGroup, Graphic, Text, Image, Selectable, Button (onClick), Slider, EventSystem (selection, a slider's arrow keys).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    /// The UI selection. current is the first enabled EventSystem (set as it is enabled, as in Unity).
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;

        internal static void ResetAll() => systems.Clear();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        public GameObject currentSelectedGameObject => Object.IsNull(selected) ? null : selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() => systems.Remove(this);

        /// Navigation: each Left/Right key down moves the selected Slider by a tenth of its range.
        void Update()
        {
            UI.Slider slider = current == this && currentSelectedGameObject != null ? currentSelectedGameObject.GetComponent<UI.Slider>() : null;
            if (slider == null || !slider.IsInteractable()) return;
            float step = (slider.maxValue - slider.minValue) / 10f;
            if (Input.GetKeyDown(KeyCode.LeftArrow)) slider.value -= step;
            if (Input.GetKeyDown(KeyCode.RightArrow)) slider.value += step;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color col = Color.white;
        public virtual Color color { get => col; set => col = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string content = "";
        public virtual string text { get => content; set => content = value; }
    }

    public class Image : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// Interactable, and every CanvasGroup above allows interaction (as Unity's IsInteractable).
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }

        /// Makes this the current selection of the EventSystem.
        public void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        /// The click listeners (added by the game or the host with AddListener).
        public class ButtonClickedEvent
        {
            readonly List<UnityAction> listeners = new List<UnityAction>();
            public void AddListener(UnityAction call) => listeners.Add(call);
            public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float v;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        /// Kept between minValue and maxValue.
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }
}
