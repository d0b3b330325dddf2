// Stand-in for the engine's UI: UnityEngine.Events (UnityEvent), UnityEngine.EventSystems
// (EventSystem.current selection, pointer handlers), UnityEngine.UI widgets (Text, Image, Button,
// Slider with normalizedValue, ScrollRect), Canvas, CanvasGroup, immediate-mode GUI that records
// its GUILayout begin/end calls, and TextMeshPro's text components. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Only state is kept here. Events hold listener lists, and Invoke runs over a snapshot of each
    /// list. Button.OnPointerClick fires onClick when the button is active and interactable. The
    /// slider clamps its value, and EventSystem.current finds or makes one event system. GUILayout
    /// calls are appended to a shared list for inspection.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>Instantiate gives a clone's events the listeners whose targets lie in the clone.</summary>
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Func<object, object> remap);

        internal static List<T> Remapped<T>(List<T> listeners, Func<object, object> remap) where T : Delegate
        {
            var copy = new List<T>();
            foreach (T d in listeners)
            {
                object target = d.Target == null ? null : remap(d.Target);
                copy.Add(target == null || ReferenceEquals(target, d.Target) ? d : (T)Delegate.CreateDelegate(typeof(T), target, d.Method));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        internal override UnityEventBase CloneFor(Func<object, object> remap) { var e = (UnityEvent)MemberwiseClone(); e.listeners = Remapped(listeners, remap); return e; }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem current_;
        /// <summary>The scene's event system; one is made on first use when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                // Unity gives null here when the scene has no EventSystem; this stub looks one up
                // or makes a new GameObject to hold it.
                if (current_ == null) current_ = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                return current_;
            }
            set { current_ = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public class GUIStyle { }
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
    }

    /// <summary>Records each begin, end and space call in Calls.</summary>
    public static class GUILayout
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The scroll position comes back unchanged, since nothing scrolls in this stub, unlike
        /// Unity, which returns the position after user scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Calls.Add("BeginScrollView"); return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { Calls.Add("BeginScrollView"); return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition); }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition); }
        public static void EndScrollView() { Calls.Add("EndScrollView"); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { Calls.Add("BeginHorizontal"); }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Calls.Add("BeginHorizontal"); }
        public static void EndHorizontal() { Calls.Add("EndHorizontal"); }
        public static void BeginVertical(params GUILayoutOption[] options) { Calls.Add("BeginVertical"); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Calls.Add("BeginVertical"); }
        public static void EndVertical() { Calls.Add("EndVertical"); }
        public static void BeginArea(Rect screenRect) { Calls.Add("BeginArea"); }
        public static void EndArea() { Calls.Add("EndArea"); }
        public static void FlexibleSpace() { Calls.Add("FlexibleSpace"); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }


    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
        public float normalizedValue { get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, current); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }
}

namespace TMPro
{
    using UnityEngine.UI;

    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
