// Stand-in for the engine's UI package (UnityEngine.UI, UnityEngine.EventSystems) and the UI parts
// of the engine (RectTransform, Canvas, UnityEvent): graphics keep their colour and fill, texts
// print when a shown one changes, selectables keep their values and call their events. Pointer
// events reach the handlers through PlayerLoop.PointerDown, Drag and PointerUp.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The rect is always centred on the transform with sizeDelta as its full size, as if the
        /// pivot were in the middle and the anchors met; in Unity the rect depends on the pivot and
        /// the anchors.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the result is always true; Unity uses the camera for
        /// non-overlay canvases and returns false when the screen ray misses the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object objectArgument;
        public string argument;
    }

    [Serializable]
    public class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>What the editor stores for a listener set in the inspector; a clone points it at the clone.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, objectArgument = argument as Object, argument = argument is Object ? null : argument?.ToString() });
        }

        protected void InvokePersistent(object argument)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (!call.target) continue;
                MethodInfo m = PlayerLoop.FindMethod(call.target.GetType(), call.methodName, 1) ?? PlayerLoop.FindMethod(call.target.GetType(), call.methodName, 0);
                if (m == null) continue;
                object arg = call.objectArgument ?? (call.argument == null ? argument : Convert.ChangeType(call.argument, m.GetParameters()[0].ParameterType));
                m.Invoke(call.target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke()
        {
            // Listeners added in code run before the persistent calls here, whereas Unity invokes
            // the persistent calls first.
            foreach (Action a in listeners.ToArray()) a();
            InvokePersistent(null);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg)
        {
            foreach (Action<T0> a in listeners.ToArray()) a(arg);
            InvokePersistent(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        public void Clear() { vertices.Clear(); }
        public void AddUIVertexQuad(UIVertex[] verts) { vertices.AddRange(verts); }
    }

    public class MaskableGraphic : Graphic
    {
        [NonSerialized] bool dirty = true;
        [NonSerialized] internal readonly VertexHelper mesh = new VertexHelper();
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
        public virtual void SetVerticesDirty() { dirty = true; }
        void LateUpdate()
        {
            if (!dirty) return;
            dirty = false;
            OnPopulateMesh(mesh);
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic, IShownText
    {
        string IShownText.Shown { get { return shown; } }
        string shown = "";
        public virtual string text
        {
            get { return shown; }
            set { PlayerLoop.Change(ref shown, value, this); }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn;
        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicking only flips the field; Unity's Toggle has an onValueChanged event that fires
            // on each change, which this stub lacks.
            if (interactable && isActiveAndEnabled) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        float current;
        public float value
        {
            get { return current; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable, IShownText
    {
        string IShownText.Shown { get { return content; } }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnValidateInput onValidateInput;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        string content = "";
        public string text
        {
            get { return content; }
            set
            {
                if (!PlayerLoop.Change(ref content, value, this)) return;
                if (textComponent != null) textComponent.text = content;
                onValueChanged.Invoke(content);
            }
        }

        /// <summary>Keys typed into the field, each passed through onValidateInput as the engine does.</summary>
        public void Type(string keys)
        {
            foreach (char key in keys)
            {
                char c = onValidateInput != null ? onValidateInput(content, content.Length, key) : key;
                if (c != '\0') text = content + c;
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition;
    }
}
