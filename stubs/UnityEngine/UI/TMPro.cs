// Stand-in for TextMesh Pro (not its code): TMP_FontAsset, TMP_Text/TextMeshProUGUI and TMP_InputField keep
// their text, font and events; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
        Material m_Material;
        public Material material
        {
            get { if (m_Material == null) m_Material = new Material(Shader.Find("TextMeshPro/Distance Field")) { name = name + " Material" }; return m_Material; }
            set { m_Material = value; }
        }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; if (value != null) m_sharedMaterial = value.material; } }
        public virtual Material fontSharedMaterial
        {
            get
            {
                if (m_sharedMaterial == null) m_sharedMaterial = m_fontAsset != null ? m_fontAsset.material : new Material(Shader.Find("TextMeshPro/Distance Field"));
                return m_sharedMaterial;
            }
            set { m_sharedMaterial = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = "";
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        bool m_Focused;

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int characterLimit { get; set; }

        public string text { get { return m_Text; } set { SetText(value, true); } }

        /// <summary>
        /// The stub has no keyboard input, so text changes only through the text setter. The real
        /// TMP_InputField also edits its text from typed characters while it has focus.
        /// </summary>
        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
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
        /// Here activation only sets a flag, which makes the next DeactivateInputField raise
        /// m_OnEndEdit. The real TMP_InputField also places a caret and can open a touch keyboard.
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
}
