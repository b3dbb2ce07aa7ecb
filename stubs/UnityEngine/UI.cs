// Stand-in for the Unity UI (Graphic, Text, Image, Button, InputField), its events
// (UnityEvent) and the pointer interfaces of the event system. Nothing is drawn; the state a
// picture would show is kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps the state the UI would show without drawing it, and UnityEvent copies made during
    /// Instantiate point their listeners at the copied objects.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy(Dictionary<object, object> map);
    }

    public class UnityEvent<T> : UnityEventBase
    {
        private List<System.Delegate> listeners = new List<System.Delegate>();

        public void AddListener(UnityAction<T> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T arg)
        {
            foreach (UnityAction<T> call in listeners.ToList())
            {
                call(arg);
            }
        }

        internal override UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEvent<T>)MemberwiseClone();
            copy.listeners = Retarget(listeners, map);
            return copy;
        }

        /// <summary>A listener on an object of a copied hierarchy calls the copy of that object.</summary>
        internal static List<System.Delegate> Retarget(List<System.Delegate> listeners, Dictionary<object, object> map)
        {
            return listeners.Select(d => d.Target != null && map.TryGetValue(d.Target, out object target)
                ? System.Delegate.CreateDelegate(d.GetType(), target, d.Method) : d).ToList();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private List<System.Delegate> listeners = new List<System.Delegate>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }

        internal override UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = UnityEvent<object>.Retarget(listeners, map);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        private float fadeFrom = 1;
        private float fadeTo = 1;
        private float fadeStart;
        private float fadeTime;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        /// <summary>The alpha that CrossFadeAlpha drives, as of now.</summary>
        public float alpha
        {
            get { return fadeTime <= 0 ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, (Time.time - fadeStart) / fadeTime); }
        }

        /// <summary>
        /// The ignoreTimeScale argument is ignored and the fade always runs on Time.time, whereas
        /// Unity uses unscaled time when it is true.
        /// </summary>
        public void CrossFadeAlpha(float target, float duration, bool ignoreTimeScale)
        {
            fadeFrom = alpha;
            fadeTo = target;
            fadeStart = Time.time;
            fadeTime = duration;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public Texture2D mainTexture
        {
            get { return sprite != null ? sprite.texture : null; }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>A click reaches onClick only while the button is active, enabled and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        public bool isFocused { get; private set; }

        public bool wasCanceled { get; private set; }

        public void ActivateInputField()
        {
            isFocused = true;
            wasCanceled = false;
        }

        /// <summary>Enter: editing ends and onEndEdit gets the text.</summary>
        public void DeactivateInputField()
        {
            isFocused = false;
            onEndEdit.Invoke(text);
        }
    }
}
