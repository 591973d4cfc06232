// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and for
// UnityEngine.SceneManagement: controls keep their values (a slider raises its event when its value
// changes); pointer events are delivered by the host program. Nothing is drawn. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;

        internal override void OnAttached()
        {
            if (!(go.transform is RectTransform)) go.AddComponent<RectTransform>();
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Selectable
    {
        string value = "";
        public Text textComponent;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => value;
            set
            {
                this.value = value ?? "";
                if (textComponent != null) textComponent.text = this.value;
            }
        }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue;
        public float maxValue = 1;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                float v = Math.Min(Math.Max(value, minValue), maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        /// <summary>
        /// A plain field here, so setting it neither clamps to the option range nor raises an
        /// event, unlike Unity's Dropdown.value, which clamps to its options and invokes
        /// onValueChanged.
        /// </summary>
        public int value;
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// A plain field here, so setting it raises no event, unlike Unity's Toggle.isOn, which
        /// invokes onValueChanged and updates its toggle group.
        /// </summary>
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>Screen position of the pointer, in pixels.</summary>
        public Vector2 position;
        /// <summary>Camera of the pressed UI; none for a screen-space overlay.</summary>
        public Camera pressEventCamera;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.SceneName };
    }
}
