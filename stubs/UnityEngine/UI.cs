/*
 * Stand-in for Unity's UI (UnityEngine.UI), event system (UnityEngine.EventSystems) and events
 * (UnityEngine.Events). The widgets keep the state their callers set; the host prints texts and
 * toggles and turns typed commands into clicks (EventSystems.ExecuteEvents.Click), input-field
 * text and key presses. Nothing is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners the host adds while it builds a scene or prefab are the persistent calls the scene
    /// holds: a copy (Instantiate) keeps them and RemoveAllListeners leaves them; others are runtime ones.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        public int GetPersistentEventCount() { return persistent.Count; }
        internal void Added(Delegate d) { if (Engine.Building) persistent.Add(d); }
        internal abstract void Add(Delegate d);
        internal UnityEventBase CopyTo(UnityEventBase to) { foreach (var d in persistent) { to.persistent.Add(d); to.Add(d); } return to; }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        internal override void Add(Delegate d) { calls.Add((UnityAction)d); }
        public void AddListener(UnityAction call) { calls.Add(call); Added(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.RemoveAll(c => !persistent.Contains(c)); }
        public void Invoke()
        {
            foreach (var c in calls.ToArray())
                try { c(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        internal override void Add(Delegate d) { calls.Add((UnityAction<T0>)d); }
        public void AddListener(UnityAction<T0> call) { calls.Add(call); Added(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.RemoveAll(c => !persistent.Contains(c)); }
        public void Invoke(T0 a)
        {
            foreach (var c in calls.ToArray())
                try { c(a); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject rawPointerPress { get; set; }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; } = 1;
        public float clickTime { get; set; }
        public int pointerId { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        /// <summary>
        /// Always false here, unlike Unity, where it reports whether the pointer is over an object
        /// that takes raycasts, so input guarded by it never sees the UI in the way.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }
    }

    /// <summary>Sends pointer events to the handlers on one object, as a tap on the screen does.</summary>
    public static class ExecuteEvents
    {
        /// <summary>
        /// Only the object's own handlers get the events, in enter, down, up, click, exit order.
        /// There is no raycast and no search up the hierarchy for a parent that handles them, as
        /// Unity's input module does. A handler that throws is logged and the rest still run.
        /// </summary>
        public static void Click(GameObject go)
        {
            var e = new PointerEventData(null) { pointerPress = go, rawPointerPress = go, pointerEnter = go, clickTime = Time.unscaledTime };
            foreach (var h in go.GetComponents<IPointerEnterHandler>()) Call(() => h.OnPointerEnter(e));
            foreach (var h in go.GetComponents<IPointerDownHandler>()) Call(() => h.OnPointerDown(e));
            foreach (var h in go.GetComponents<IPointerUpHandler>()) Call(() => h.OnPointerUp(e));
            foreach (var h in go.GetComponents<IPointerClickHandler>()) Call(() => h.OnPointerClick(e));
            foreach (var h in go.GetComponents<IPointerExitHandler>()) Call(() => h.OnPointerExit(e));
        }
        static void Call(Action a) { try { a(); } catch (Exception ex) { Debug.LogException(ex); } }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// Sets the colour at once and ignores the duration; Unity fades over time on the canvas
        /// renderer and leaves the color property as it was.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = target; }
        /// <summary>
        /// Both do nothing here; in Unity SetAllDirty marks layout, vertices and material for
        /// rebuild, and SetNativeSize resizes the rect to fit the sprite.
        /// </summary>
        public void SetAllDirty() { }
        public void SetNativeSize() { }
    }
    public abstract class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }

    public class Text : MaskableGraphic
    {
        string t = "";
        public string text { get { return t; } set { t = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        /// <summary>
        /// A guess from the character count, not Unity's font measurement: 10 characters at size 14
        /// give a width of 84, and a text with one line break at size 14 gives a height of 33.6.
        /// </summary>
        public float preferredWidth { get { return t.Length * fontSize * 0.6f; } }
        public float preferredHeight { get { return fontSize * 1.2f * (1 + t.Count(ch => ch == '\n')); } }
    }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        /// <summary>
        /// Unity keeps an override sprite apart from sprite and only shows it in its place; here
        /// setting it replaces sprite.
        /// </summary>
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public float fillAmount { get; set; } = 1f;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public bool preserveAspect { get; set; }
    }
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f }; } }
    }
    [Serializable]
    public struct SpriteState { public Sprite highlightedSprite, pressedSprite, disabledSprite; }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        public Transition transition { get; set; }
        /// <summary>
        /// Unity also returns false when a parent canvas group blocks interaction; here only the
        /// interactable flag counts.
        /// </summary>
        public bool IsInteractable() { return interactable; }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        /// <summary>
        /// Empty here: no highlight, press tint or sprite swap happens, so colors, spriteState and
        /// transition change nothing on screen or in state.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Unity answers only the left button; this stub invokes onClick for any button in the
        /// event data.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        ToggleGroup g;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
        public Graphic graphic { get; set; }
        public ToggleGroup group
        {
            get { return g; }
            set { if (g != null) g.toggles.Remove(this); g = value; if (g != null) { g.toggles.Add(this); if (on) g.NotifyOn(this); } }
        }
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                if (!value && g != null && !g.allowSwitchOff && g.toggles.Count(t => t.on) <= 1 && isActiveAndEnabled) return;
                on = value;
                if (on && g != null) g.NotifyOn(this);
                onValueChanged.Invoke(on);
            }
        }
        /// <summary>
        /// As with Button, the pressed button is not checked here, while Unity toggles only on the
        /// left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) isOn = !isOn; }
        void Awake() { if (g != null && !g.toggles.Contains(this)) g.toggles.Add(this); }   // a copy joins its group
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        internal void NotifyOn(Toggle t) { foreach (var o in toggles.ToArray()) if (o != t && o.isOn) { bool a = allowSwitchOff; allowSwitchOff = true; o.isOn = false; allowSwitchOff = a; } }
        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
        public void SetAllTogglesOff() { bool a = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToArray()) t.isOn = false; allowSwitchOff = a; }
        public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        public void UnregisterToggle(Toggle t) { toggles.Remove(t); }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string t = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
        public string text
        {
            get { return t; }
            set
            {
                // Unity also filters the text by contentType, for example keeping only digits for
                // IntegerNumber; this stub keeps every character and only cuts to characterLimit.
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (t == value) return;
                t = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(t);
            }
        }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public InputType inputType { get; set; }
        public LineType lineType { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public bool isFocused { get; private set; }
        public bool readOnly { get; set; }
        public int caretPosition { get; set; }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        /// <summary>
        /// Does nothing here; Unity moves the caret to the end of the text, so caretPosition keeps
        /// its old value in this stub.
        /// </summary>
        public void MoveTextEnd(bool shift) { }
        public virtual void OnPointerClick(PointerEventData eventData) { isFocused = true; }
        /// <summary>The host types into the field: the text is set, then editing ends.</summary>
        public void Type(string value) { text = value; isFocused = false; onEndEdit.Invoke(t); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float v;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float normalizedValue { get { return maxValue == minValue ? 0 : (v - minValue) / (maxValue - minValue); } set { this.value = minValue + value * (maxValue - minValue); } }
        public float value
        {
            get { return v; }
            set
            {
                var n = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) n = Mathf.Round(n);
                if (n == v) return;
                v = n;
                onValueChanged.Invoke(v);
            }
        }
        public Graphic fillRect { get; set; }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        /// <summary>
        /// Neither clamped nor reported: Unity keeps value and size within 0 to 1 and invokes
        /// onValueChanged when value changes.
        /// </summary>
        public float value { get; set; }
        public float size { get; set; } = 1f;
    }

    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; }
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        float h, v = 1f;
        /// <summary>How far the content reaches past the view on each axis (0 where it fits).</summary>
        Vector2 Room
        {
            get
            {
                // Sizes come from sizeDelta alone, which matches the rect only when its anchors
                // coincide; Unity compares content and view bounds. With content 500 high in a
                // 200-high view, Room.y is 300, so a vertical position of 0.5 puts the content at
                // y 150.
                Vector2 view = ((RectTransform)(viewport ?? transform)).sizeDelta;
                return new Vector2(Mathf.Max(0, content.sizeDelta.x - view.x), Mathf.Max(0, content.sizeDelta.y - view.y));
            }
        }
        /// <summary>As in Unity, where the content is: 0 shows its left end, 1 its right (the part wider than the view), and past them it goes on.</summary>
        public float horizontalNormalizedPosition
        {
            get { return content == null || Room.x == 0 ? h : 0 - content.anchoredPosition.x / Room.x; }
            set { h = value; if (content != null) content.anchoredPosition = new Vector2(-value * Room.x, content.anchoredPosition.y); }
        }
        /// <summary>As in Unity, where the content is: 1 shows its top, 0 its bottom (the part taller than the view), and past them it goes on.</summary>
        public float verticalNormalizedPosition
        {
            get { return content == null || Room.y == 0 ? v : 1 - content.anchoredPosition.y / Room.y; }
            set { v = value; if (content != null) content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * Room.y); }
        }
        /// <summary>A finger's drag: the content follows the pointer on the axes that scroll.</summary>
        public void OnDrag(PointerEventData eventData)
        {
            // Unity needs a begin-drag first, converts the screen delta into the content's space
            // and holds the content in by movementType. Here the delta moves the content directly,
            // with no limit and no onValueChanged.
            if (content != null) content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }
        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public class RectMask2D : UIBehaviour { }
    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1;
        public float minHeight { get; set; } = -1;
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
        public bool ignoreLayout { get; set; }
    }
    /// <summary>
    /// No layout component here arranges or sizes children; these values are only kept.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; }
    }
    public class ContentSizeFitter : UIBehaviour { }
    public class Outline : UIBehaviour { public Color effectColor { get; set; } }
    public class Shadow : UIBehaviour { public Color effectColor { get; set; } }
    public class CanvasScaler : UIBehaviour { }
    public class GraphicRaycaster : UIBehaviour { }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }
}
