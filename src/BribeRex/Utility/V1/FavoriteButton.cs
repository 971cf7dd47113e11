/*
 * Implements a favorite toggle that flips on pointer-down rather than on click and mirrors its
 * state to the animator's IsActive bool. When turned on it bursts particles for one second; each
 * touch notifies listeners through m_toggled and plays its voice-over. Setting the selected
 * property changes the state without the event, particles or voice-over. OnEnable reapplies the
 * state so the animator shows the current value after reactivation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BribeRex.Utility.V1
{
    public class FavoriteButton : MonoBehaviour
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent m_toggled;

        public bool selected
        {
            get
            {
                return m_selected;
            }

            set
            {
                if (m_selected != value)
                {
                    m_selected = value;

                    // Before Start the animator is null; Start then applies the stored value.
                    if (m_animator != null)
                    {
                        m_animator.SetBool("IsActive", m_selected);
                    }
                }
            }
        }

        public AudioClip m_voiceOver;

        private bool m_selected = false;
        private Animator m_animator;
        private ParticleAnimation m_particleAnimation;

        void Start()
        {
            m_animator = GetComponent<Animator>();

            m_animator.SetBool("IsActive", m_selected);

            m_particleAnimation = GetComponent<ParticleAnimation>();

            // The component is added at runtime, and the parallel arrays pair each event type with
            // its handler by index.
            EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
            EventTriggerType[] types = { EventTriggerType.PointerDown };
            UnityAction<BaseEventData>[] actions = { OnTouchDown };

            for (int i = 0; i < types.Length; ++i)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = types[i];
                entry.callback.AddListener(actions[i]);
                trigger.triggers.Add(entry);
            }
        }

        protected void OnTouchDown(BaseEventData data)
        {
            m_selected = !m_selected;

            m_animator.SetBool("IsActive", m_selected);

			if (m_selected && m_particleAnimation != null)
			{
            	m_particleAnimation.StartParticles(1.0f);
			}

            if (m_toggled != null)
            {
                m_toggled.Invoke(m_selected);
            }

            // Played on every touch, whether the toggle turned on or off.
            TransitionManager.PlayVoiceOver(m_voiceOver);       
        }

        void OnEnable()
        {
            if (m_animator != null)
            {
                m_animator.SetBool("IsActive", m_selected);
            }
        }

        // Update is called once per frame
        void Update() 
        {
        }
    }
}
