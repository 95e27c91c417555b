// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Text, Image, Selectable, Button, InputField, Toggle, Slider,
// Scrollbar, ScrollRect, Shadow): not the engine. Nothing is rendered; values, events and layout numbers behave
// as Unity's do. Text sizes are estimated: a CJK character is one em wide, any other character half an em.
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : MaskableGraphic
    {
        const float LineHeight = 1.15f; // Arial's line height in ems
        static readonly Regex Tags = new Regex("</?(b|i|color|size|material)(=[^>]*)?>");
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
        public HorizontalWrapMode horizontalOverflow { get => m_HorizontalOverflow; set => m_HorizontalOverflow = value; }

        // The widest line, unwrapped.
        public virtual float preferredWidth
        {
            get { float w = 0; foreach (string l in Lines()) w = Math.Max(w, Width(l, 0, l.Length)); return w; }
        }

        // The lines, wrapped at the rect's width when horizontalOverflow is Wrap.
        public virtual float preferredHeight
        {
            get
            {
                RectTransform rt = rectTransform;
                float max = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rt != null ? rt.rect.width : 0;
                if (m_Text.Length == 0) return 0;
                int n = 0;
                foreach (string l in Lines()) n += max > 0 ? Wrapped(l, max) : 1;
                return m_FontSize * LineHeight * (1 + (n - 1) * m_LineSpacing);
            }
        }

        string[] Lines() => Tags.Replace(m_Text, "").Replace("\r", "").Split('\n');
        static bool Full(char c) => c >= 0x2E80 && c <= 0x9FFF || c >= 0xAC00 && c <= 0xD7AF || c >= 0xF900 && c <= 0xFAFF || c >= 0xFF00 && c <= 0xFF60 || c >= 0xFFE0 && c <= 0xFFE6;
        float Width(string s, int from, int to) { float w = 0; for (int i = from; i < to; i++) w += Full(s[i]) ? m_FontSize : m_FontSize * 0.5f; return w; }

        // Greedy wrap: breaks between words, before and after a CJK character, and inside a word longer than a line.
        int Wrapped(string s, float max)
        {
            int n = 1; float w = 0;
            for (int i = 0, j; i < s.Length; i = j)
            {
                j = i + 1;
                if (s[i] != ' ' && !Full(s[i])) while (j < s.Length && s[j] != ' ' && !Full(s[j])) j++;
                float tw = Width(s, i, j);
                if (w > 0 && w + tw > max)
                {
                    if (s[i] == ' ') continue;
                    n++; w = 0;
                }
                if (tw <= max) { w += tw; continue; }
                for (int k = i; k < j; k++)
                {
                    float cw = Width(s, k, k + 1);
                    if (w > 0 && w + cw > max) { n++; w = 0; }
                    w += cw;
                }
            }
            return n;
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Only the component's own flag counts here. Unity also returns false when an enclosing
        /// CanvasGroup has interactable turned off.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
        // Unset, it is the Image on the same object (else its other Graphic), as Unity's editor assigns it.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic != null) return m_TargetGraphic;
                Image i = GetComponent<Image>();
                return i != null ? i : GetComponent<Graphic>();
            }
            set => m_TargetGraphic = value;
        }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // Unity changes the transition state (tint) here; nothing is drawn.
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any mouse button clicks here, while Unity's Button returns early for every button
            // but the left one.
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // The group is told whenever one is set. Unity does so only while the group is
                // active and enabled and the toggle itself is active.
                if (value && group != null) group.NotifyToggleOn(this);
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As with Button, the pressed mouse button is not checked here, while Unity's Toggle
            // acts only on the left one.
            if (!IsActive() || !IsInteractable() || (isOn && group != null)) return;
            isOn = !isOn;
        }
    }

    // Keeps one toggle of the group on: turning one on turns the others off, and a click on the toggle that
    // is on leaves it on (the group does not switch off). The app's own isOn = false still clears a toggle.
    public class ToggleGroup : UIBehaviour
    {
        public void NotifyToggleOn(Toggle toggle)
        {
            // Only toggles found under the group's own object are turned off here. Unity keeps a
            // list of the toggles registered with the group and turns off each of them, wherever
            // it sits in the hierarchy.
            foreach (Toggle t in GetComponentsInChildren<Toggle>())
                if (t != toggle && t.group == this) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); } }
        public virtual float value { get => m_Value; set => Set(value); }

        /// <summary>
        /// The clamped value is stored as it is. Unity's Slider also rounds it when its
        /// wholeNumbers setting is on, and that setting has no counterpart here.
        /// </summary>
        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value, m_Size = 0.2f;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public float value
        {
            get => m_Value;
            set { float old = m_Value; m_Value = Mathf.Clamp01(value); if (old != m_Value) m_OnValueChanged.Invoke(m_Value); }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        [SerializeField] Text m_TextComponent;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }

        // Single-line, as Unity's default: line breaks and tabs are dropped.
        public string text
        {
            get => m_Text;
            set
            {
                value = (value ?? "").Replace("\0", "").Replace("\n", "").Replace("\t", "");
                if (m_Text == value) return;
                m_Text = value;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        void UpdateLabel() { if (m_TextComponent != null) m_TextComponent.text = m_Text; }
    }

    // Bounds are in the ScrollRect's own rect space (it is its view rect, there being no viewport); normalized
    // position 0 is the bottom (or left) end of the content, 1 the top (or right).
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        Rect m_PrevView, m_PrevContent;
        Vector2 m_PrevPosition;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public Scrollbar horizontalScrollbar
        {
            get => m_HorizontalScrollbar;
            set { Unhook(); m_HorizontalScrollbar = value; Hook(); }
        }
        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set { Unhook(); m_VerticalScrollbar = value; Hook(); }
        }
        public float horizontalNormalizedPosition { get => GetNormalized(0); set => SetNormalized(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalized(1); set => SetNormalized(value, 1); }

        protected virtual void OnEnable() => Hook();
        protected virtual void OnDisable() => Unhook();
        void Hook()
        {
            Unhook();
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontal);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.AddListener(SetVertical);
        }
        void Unhook()
        {
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontal);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVertical);
        }
        void SetHorizontal(float v) => SetNormalized(v, 0);
        void SetVertical(float v) => SetNormalized(v, 1);

        RectTransform ViewRect => (RectTransform)transform;
        Rect ViewBounds => ViewRect.rect;

        // The content's rect in view space, grown to the view's size when smaller (about the content's pivot).
        Rect ContentBounds(Rect view)
        {
            if (m_Content == null) return new Rect(0, 0, 0, 0);
            Rect r = m_Content.rect;
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector2 c in new[] { r.min, r.max, new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMin) })
            {
                Vector3 p = ViewRect.InverseTransformPoint(m_Content.TransformPoint(c));
                min = Vector2.Min(min, p); max = Vector2.Max(max, p);
            }
            Vector2 size = max - min, center = (min + max) / 2, pivot = m_Content.pivot;
            for (int a = 0; a < 2; a++)
            {
                float excess = view.size[a] - size[a];
                if (excess > 0) { center[a] -= excess * (pivot[a] - 0.5f); size[a] = view.size[a]; }
            }
            return new Rect(center - size / 2, size);
        }

        float GetNormalized(int a)
        {
            Rect view = ViewBounds, c = ContentBounds(view);
            if (c.size[a] <= view.size[a] || Mathf.Approximately(c.size[a], view.size[a])) return view.min[a] > c.min[a] ? 1 : 0;
            return (view.min[a] - c.min[a]) / (c.size[a] - view.size[a]);
        }

        void SetNormalized(float value, int a)
        {
            if (m_Content == null) return;
            Rect view = ViewBounds, c = ContentBounds(view);
            float hidden = c.size[a] - view.size[a];
            float target = m_Content.anchoredPosition[a] + (view.min[a] - value * hidden) - c.min[a];
            Vector2 pos = m_Content.anchoredPosition;
            if (Mathf.Abs(pos[a] - target) > 0.01f) { pos[a] = target; m_Content.anchoredPosition = pos; }
        }

        // As Unity's: after content or view changed, the scrollbars show the size of the view over the content and
        // the position (a value set on a scrollbar moves the content). No dragging, inertia or elastic return.
        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            Rect view = ViewBounds, c = ContentBounds(view);
            if (view == m_PrevView && c == m_PrevContent && m_Content.anchoredPosition == m_PrevPosition) return;
            for (int a = 0; a < 2; a++)
            {
                Scrollbar bar = a == 0 ? m_HorizontalScrollbar : m_VerticalScrollbar;
                if (bar == null) continue;
                float offset = 0;
                if (c.max[a] < view.max[a] - 0.001f) offset = view.max[a] - c.max[a];
                else if (c.min[a] > view.min[a] + 0.001f) offset = view.min[a] - c.min[a];
                bar.size = c.size[a] > 0 ? Mathf.Clamp01((view.size[a] - Mathf.Abs(offset)) / c.size[a]) : 1;
                bar.value = GetNormalized(a);
            }
            m_PrevView = view; m_PrevContent = ContentBounds(view); m_PrevPosition = m_Content.anchoredPosition;
        }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }
}
