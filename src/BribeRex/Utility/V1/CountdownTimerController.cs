/*
 * Drives a countdown widget. After an optional initial delay, each unpaused frame adds elapsed
 * time to a timer clamped to the duration. Every frame the Progress child image drains from full
 * to empty while the Label child shows the rounded seconds left. ExecuteInEditMode makes it run in
 * the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BribeRex.Utility.V1
{
    [ExecuteInEditMode()]
    public class CountdownTimerController : MonoBehaviour
    {
        private float m_initialDelay = 0.0f;
        private float m_duration = 10.0f;
        private float m_timer = 0;
        public bool m_paused;
        private Text m_label;
        private Image m_progress;

		public float duration {
			get {
				return m_duration;
			}
			set {
				m_duration = value;
			}
		}

		public float initialDelay {
			get {
				return m_initialDelay;
			}
			set {
				m_initialDelay = value;
			}
		}


		// Use this for initialization
		void Start()
        {
            m_progress = transform.FindChild("Progress").GetComponent<Image>();
            m_label = transform.FindChild("Label").GetComponent<Text>();

            m_label.text = GetLabelText();
            m_paused = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (!m_paused)
            {
                if (m_initialDelay > 0)
                {
                    // The delay counts down to zero first, and the timer only advances on later
                    // frames.
                    m_initialDelay = Mathf.Max(m_initialDelay - Time.deltaTime, 0.0f);
                }
                else
                {
                    // We always clamp m_timer to the duration
                    m_timer = Mathf.Min(m_timer + Time.deltaTime, m_duration);
                }
            }
            
            // E.g. a duration of 10 with 2.5s elapsed gives a fill of 0.75 and a label of
            // Round(7.5), which is 8.
            m_progress.fillAmount = 1.0f - (m_timer / m_duration);
            m_label.text = GetLabelText();
        }

        private string GetLabelText()
        {
			return ((int)Mathf.Round(m_duration - m_timer)).ToString();
		}
    }
}
