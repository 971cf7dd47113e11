/*
 * Wraps a Button with a child Text label, exposing the button's click event and a SetText method.
 * Awake fills in unassigned references from this object and its children. If no Text is found, it
 * logs a warning and leaves the component uninitialized, after which SetText does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
    public class TextButton : MonoBehaviour
    {
        [SerializeField]
        private Button m_baseButton;
        [SerializeField]
        private Text m_text;

        private bool m_initialized = false;
        
        public Button.ButtonClickedEvent onClick
        {
            get
            {
                return m_baseButton.onClick;
            }
            // Assigning replaces the button's whole event object, so listeners added to the
            // previous one stop firing.
            set
            {
                m_baseButton.onClick = value;   
            }
        }

        public Button baseButton
        {
            get
            {
                return m_baseButton;
            }
            set
            {
                m_baseButton = value;
            }
        }
        
        private void Awake()
        {
            if (m_baseButton == null)
            {
                m_baseButton = GetComponent<Button>();
            }

            if (m_text == null)
            {
                m_text = gameObject.GetComponentInChildren<Text>();

                if (m_text == null)
                {
                    Debug.LogWarning("ERROR: No UnityEngine.UI.Text component found as a child of this button!");
                    return;
                }
            }
            
            m_initialized = true;
        }
        
        /// <summary>
        /// Calls made before Awake, or after Awake failed to find a label, are silently ignored.
        /// </summary>
        public void SetText(string text)
        {
            if (!m_initialized)
            {
                return;
            }

            m_text.text = text;
        }
    }
}
