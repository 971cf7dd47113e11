// Stand-in for Unity's UI Dropdown, InputField and ScrollRect (not Unity's code). A tapped Dropdown opens a
// "Dropdown List" child with one toggle per option ("Item i: text"); tapping one picks it and closes the list.
// An InputField takes the whole text the host types. A ScrollRect moves its content with the drag.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        GameObject m_List;

        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public Image captionImage { get; set; }
        public Text itemText { get; set; }
        public Image itemImage { get; set; }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int value { get { return m_Value; } set { Set(value, true); } }

        void Set(int input, bool sendCallback)
        {
            if (Application.isPlaying && (input == m_Value || m_Options.Count == 0)) return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            OptionData d = m_Options.Count > 0 && m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (captionText != null) captionText.text = d != null && d.text != null ? d.text : "";
            if (captionImage != null) { captionImage.sprite = d != null ? d.image : null; captionImage.enabled = captionImage.sprite != null; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (template != null) template.gameObject.SetActive(false);
        }

        /// <summary>Opens the list: a copy of the template (or a plain list) with one toggle per option.</summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_List != null) return;
            Toggle itemTemplate = template != null ? template.GetComponentInChildren<Toggle>(true) : null;
            // Unity's Dropdown logs an error and opens nothing when no template is set; this stub
            // builds a plain Viewport/Content list instead, with an Image, a Toggle and a Text
            // label per option.
            if (template != null)
            {
                m_List = Instantiate(template.gameObject, transform, false);
                m_List.SetActive(true);
            }
            else
            {
                m_List = new GameObject("Dropdown List", typeof(RectTransform));
                m_List.transform.SetParent(transform, false);
                new GameObject("Viewport", typeof(RectTransform)).transform.SetParent(m_List.transform, false);
                new GameObject("Content", typeof(RectTransform)).transform.SetParent(m_List.transform.Find("Viewport"), false);
            }
            m_List.name = "Dropdown List";
            Transform content = m_List.transform.Find("Viewport/Content") ?? m_List.transform;
            Toggle listTemplate = itemTemplate != null ? m_List.GetComponentInChildren<Toggle>(true) : null;
            Transform parent = listTemplate != null ? listTemplate.transform.parent : content;
            for (int i = 0; i < m_Options.Count; i++)
            {
                GameObject item;
                if (listTemplate != null)
                {
                    item = Instantiate(listTemplate.gameObject, parent, false);
                    item.SetActive(true);
                    Text label = itemText != null ? item.transform.Find(RelativePath(itemTemplate.transform, itemText.transform))?.GetComponent<Text>() : null;
                    if (label != null) label.text = m_Options[i].text;
                    Image img = itemImage != null ? item.transform.Find(RelativePath(itemTemplate.transform, itemImage.transform))?.GetComponent<Image>() : null;
                    if (img != null) img.sprite = m_Options[i].image;
                }
                else
                {
                    item = new GameObject("Item", typeof(RectTransform));
                    item.transform.SetParent(parent, false);
                    item.AddComponent<Image>();
                    item.AddComponent<Toggle>();
                    GameObject label = new GameObject("Item Label", typeof(RectTransform));
                    label.transform.SetParent(item.transform, false);
                    label.AddComponent<Text>().text = m_Options[i].text;
                }
                item.name = "Item " + i + ": " + (m_Options[i].text ?? "");
                Toggle toggle = item.GetComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(i == m_Value);
                int index = i;
                toggle.onValueChanged.AddListener(on => { if (on || index == m_Value) { value = index; Hide(); } });
            }
            // Unity also puts a full-screen Blocker under the root canvas that closes the list on
            // a tap outside it; none is made here, so the list stays open until an item is picked,
            // Hide is called or the dropdown is cancelled.
            if (listTemplate != null) Destroy(listTemplate.gameObject);
        }

        static string RelativePath(Transform root, Transform t)
        {
            string path = null;
            for (; t != null && t != root; t = t.parent) path = path == null ? t.name : t.name + "/" + path;
            return path ?? "";
        }

        public void Hide()
        {
            if (m_List != null) Destroy(m_List);
            m_List = null;
            Select();
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
        public virtual void OnSubmit(BaseEventData eventData) { Show(); }
        public virtual void OnCancel(BaseEventData eventData) { Hide(); }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        bool m_Focused;

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int characterLimit { get; set; }

        public string text { get { return m_Text; } set { SetText(value, true); } }

        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            value = value.Replace("\n", "").Replace("\r", "");
            if (m_Text == value) return;
            m_Text = value;
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        void UpdateLabel()
        {
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }

        /// <summary>
        /// Unity starts editing here (caret, on-screen keyboard); this stub only marks the field as
        /// focused, so that the next deselect raises the end-edit event.
        /// </summary>
        public void ActivateInputField() { if (IsActive() && IsInteractable()) m_Focused = true; }

        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { ActivateInputField(); }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler, ICanvasElement, ILayoutGroup
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_PointerStart, m_ContentStart;
        bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        /// <summary>The content's box in the view's local space.</summary>
        Bounds ContentBounds()
        {
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            foreach (Vector3 c in corners) { Vector3 l = ViewRect.InverseTransformPoint(c); min = Vector3.Min(min, l); max = Vector3.Max(max, l); }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        Bounds ViewBounds() { Rect r = ViewRect.rect; return new Bounds(r.center, r.size); }

        public Vector2 normalizedPosition { get { return new Vector2(GetNormalized(0), GetNormalized(1)); } }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0f;
            Bounds c = ContentBounds(), v = ViewBounds();
            if (c.size[axis] <= v.size[axis]) return v.min[axis] > c.min[axis] ? 1f : 0f;
            return (v.min[axis] - c.min[axis]) / (c.size[axis] - v.size[axis]);
        }

        /// <summary>How far the content must move to lie within the view (elastic), in view units.</summary>
        Vector2 Offset(Vector2 delta)
        {
            Bounds c = ContentBounds(), v = ViewBounds();
            Vector2 o = Vector2.zero;
            for (int a = 0; a < 2; a++)
            {
                float min = c.min[a] + delta[a], max = c.max[a] + delta[a];
                // Content smaller than the view is pinned to the view's left and top edges,
                // whatever its pivot. Unity grows such content's bounds to the view's size around
                // the content's pivot, so content pivoted at the bottom or centre rests there
                // instead.
                if (c.size[a] <= v.size[a]) { if (a == 1) o[a] = v.max[a] - max; else o[a] = v.min[a] - min; }
                else if (min > v.min[a]) o[a] = v.min[a] - min;
                else if (max < v.max[a]) o[a] = v.max[a] - max;
            }
            return o;
        }

        void Move(Vector2 anchored)
        {
            if (!horizontal) anchored.x = m_Content.anchoredPosition.x;
            if (!vertical) anchored.y = m_Content.anchoredPosition.y;
            if (anchored == m_Content.anchoredPosition) return;
            m_Content.anchoredPosition = anchored;
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out m_PointerStart);
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out local)) return;
            Vector2 before = m_Content.anchoredPosition;
            // Unity slows a drag past the content's edges with a rubber-band effect; this stub
            // follows the pointer one to one, and LateUpdate pulls the content back once the drag
            // ends.
            Move(m_ContentStart + (local - m_PointerStart));
            // Unity measures the drag velocity in LateUpdate with unscaled time and eases toward
            // the new value. Here it is the raw step of this event over the scaled frame time, so
            // it is left unchanged while the time scale is zero.
            if (Time.deltaTime > 0f) velocity = (m_Content.anchoredPosition - before) / Time.deltaTime;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false; }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 d = data.scrollDelta; d.y *= -1f;
            if (vertical && !horizontal && Mathf.Abs(d.x) > Mathf.Abs(d.y)) d.y = d.x;
            if (horizontal && !vertical && Mathf.Abs(d.y) > Mathf.Abs(d.x)) d.x = d.y;
            Move(m_Content.anchoredPosition + d);
        }

        // After a drag the content glides on (inertia, at Unity's default deceleration rate) and springs back inside the view.
        protected virtual void LateUpdate()
        {
            if (m_Content == null || m_Dragging) return;
            float dt = Time.unscaledDeltaTime;
            Vector2 p = m_Content.anchoredPosition;
            if (inertia && velocity.sqrMagnitude > 1f) { velocity *= Mathf.Pow(0.135f, dt); p += velocity * dt; }
            else velocity = Vector2.zero;
            Vector2 o = Offset(p - m_Content.anchoredPosition);
            // Unity's default Elastic movement eases the content back over a short time; here the
            // whole offset is applied in one frame.
            if (o != Vector2.zero) { p += o; velocity = Vector2.zero; }
            Move(p);
        }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
        Transform ICanvasElement.transform { get { return transform; } }
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }
    }
}
