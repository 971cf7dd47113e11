using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace BribeRex.Utility.V1
{
    /// <summary>
    /// Standard button behaviour used in the exercises.
    /// 
    /// Uses an EventTrigger component to manage Click, TouchDown, and TouchUp events.
    /// Depending on the activation type selected in the inspector window, users can assign
    /// one of these behaviours to their function so they will be activated at specified times.
    /// When configured with ActivationType == ClickType.Default, clicking one of these
    /// buttons will start a simple animation where the button animates into a focused state,
    /// followed by a slight rotate, scale up and scale down animation sequence before
    /// calling the click method events.
    /// 
    /// </summary>
    public class DefaultButton : MonoBehaviour, BackButtonManager.BackButtonListener
    {
        /// <summary>
        /// When the button is activated.
        /// </summary>
        public enum ActivationType
        {
            Default = 0,
            TouchDown = 1,
            TouchUp = 2,
            AfterAnimation = 3,
        }

        /// <summary>
        /// The default focused state scale.
        /// </summary>
        public const float             DefaultFocusScale = 1.15f;
        // True while the activation animation is playing, so the click is not invoked twice.
        private bool m_activate;

        // This is the event that will be called by this script. The activation type (defined below)
        // will determine when it is invoked.
        /// <summary>
        /// UnityEvent invoked when the GameObject is activated (like Button.Click())
        /// </summary>
        public UnityEvent              m_click;

        /// <summary>
        /// Optional voice over audio clip.
        /// </summary>
        public AudioClip               m_voiceOver;
        /// <summary>
        /// Optional sound effect audio clip.
        /// </summary>
        public AudioClip               m_soundEffect;
        /// <summary>
        /// Type of activation for button (TouchDown, TouchUp, AfterAnimation)
        /// </summary>
        public ActivationType          m_activationType;
        /// <summary>
        /// Focus scale.
        /// </summary>
        public float                   m_focusScale = DefaultFocusScale;
        /// <summary>
        /// Set to false to disable animation altogether
        /// </summary>
        public bool                    m_animate = true;
        /// <summary>
        /// Set to false to disable the popup animation, this is used for elements that need to animate with
        /// a hide/show animations and don't work well with the popup animation.
        /// </summary>
        public bool                    m_popUp = true;
        /// <summary>
        /// True if the item is focused.
        /// </summary>
        public bool                    m_focused;
        /// <summary>
        /// True if the item should handle back button events.
        /// </summary>
        public bool                    m_handleBack;
        // For animating the focus state
        protected Animation            m_animation;

        /// <summary>
        /// Set to true to prevent transient backbutton handling;
        /// </summary>
        public static bool m_backButtonHandled = false;

        // When the GameObject starts, gather the animation component, and register the event triggers with
        // the EventTrigger component
        void Start () {
            if ( m_activationType == ActivationType.Default ) {
                m_activationType = ActivationType.AfterAnimation;
            }

            // create the animation and put it in a new Animation component that we add to this GameObject
            AnimationClip animationClip = new AnimationClip();
            animationClip.legacy = true;
            m_animation = gameObject.AddComponent<Animation>();
            m_animation.AddClip( animationClip, "animation" );

            // Look for an existing EventTrigger component
            // Or add one if not available
            EventTrigger eventTrigger = GetComponentInParent<EventTrigger>();
            if (eventTrigger == null) {
                eventTrigger = gameObject.AddComponent<EventTrigger>();
            }

            // Map the event triggers so that we can avoid redundant code below by 
            // iterating the types and callbacks (below)
            EventTriggerType[] types = new EventTriggerType[] { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick };
            UnityAction<BaseEventData>[] calls = new UnityAction<BaseEventData>[] { TouchDown, TouchUp, TouchActivate};

            // For those three trigger types, register a handler with the EventTrigger that we
            // found or created above
            for (int i = 0; i < types.Length; i++)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = types[i];
                entry.callback.AddListener(calls[i]);
                eventTrigger.triggers.Add(entry);
            }
        }

        // Unity method - Gets called when the object is activated
        void OnEnable()
        {
            if (m_handleBack)
            {
                BackButtonManager.instance.AddListener(this);
            }
        }

        // Unity method - Gets called when the object is deactivated
        void OnDisable()
        {
            if (m_handleBack)
            {
                BackButtonManager.instance.RemoveListener(this);
            }
        }

        // Invokes the click event; also called as an Animation Event
        public void Activate() {
            m_activate = false;
            if ( m_activationType == ActivationType.AfterAnimation ) {
                m_click?.Invoke();
            }
        }


        // Will immediately transition to the focused or unfocused state
        public void SetFocused( bool focused ) {
            if ( m_focused != focused ) {
                m_focused = focused;
                float start = focused ? 1f : m_focusScale;
                float end = focused ? m_focusScale : 1f;

                // Compose the animation and apply it
                // This animation transitions to the focused state where the button
                // is larger "on top" of the page and adjacents pages & content
                AnimationClip focusAnim = m_animation.GetClip( "animation" );
                AnimationCurve focusAnimCurve = AnimationCurve.EaseInOut(0f, start, 0.2f, end );
                focusAnim.SetCurve("", typeof(RectTransform), "m_LocalScale.x", focusAnimCurve);
                focusAnim.SetCurve("", typeof(RectTransform), "m_LocalScale.y", focusAnimCurve);
                focusAnim.events = new AnimationEvent[0];
                m_animation.Rewind();
                m_animation.Play("animation");
            }
        }

        // This method handles the back button.
        private void BackButton(BaseEventData data)
        {
            Activate();
        }

        public void TouchDown( BaseEventData data ) {
            if ( m_focused ) {
                return;
            }
            if ( m_activationType == ActivationType.TouchDown ) {
                m_click?.Invoke();
            }
            else if ( !m_activate && m_animate ) {
                // Create an animation that will animate the scaling on X and Y axis, with a bit of easing
                // on the way in and out
                AnimationClip animationClip = m_animation.GetClip("animation");
                AnimationCurve scaleCurve = AnimationCurve.EaseInOut(0f, 1f, 0.1f, 0.9f);
                AnimationCurve rotationCurve = new AnimationCurve();
                animationClip.SetCurve("", typeof(RectTransform), "m_LocalScale.x", scaleCurve);
                animationClip.SetCurve("", typeof(RectTransform), "m_LocalScale.y", scaleCurve);
                animationClip.SetCurve("", typeof(RectTransform), "m_LocalRotation.z", rotationCurve );
                animationClip.events = new AnimationEvent[0];
                m_animation.Rewind();
                m_animation.Play("animation");
            }
        }

        public void TouchUp( BaseEventData data ) {
            if ( m_focused || m_activationType == ActivationType.TouchDown ) {
                return;
            }
            if ( !m_activate ) {
                PlaySounds();
                if ( m_activationType == ActivationType.TouchUp ) {
                    m_click?.Invoke();
                }
                if ( m_animate ) {
                    // Compose the animation and apply it
                    // This animation applies the same easing curve on the X and Y scale animation as above
                    // it starts with the same ease, but has a little more of a bounce to it this time
                    // It also resets and animation on the Z axis rotation animation resets the
                    // rotation if there were any transitions that applied a rotation
                    AnimationClip touchUpAnim = m_animation.GetClip( "animation" );
                    AnimationCurve touchupAnimCurve = AnimationCurve.EaseInOut(0f, 0.9f, 0.2f, 1f);
                    AnimationCurve touchupRotationCurve = AnimationCurve.EaseInOut(0f, 0f, 0f, 0f);
                    touchUpAnim.SetCurve("", typeof(RectTransform), "m_LocalScale.x", touchupAnimCurve);
                    touchUpAnim.SetCurve("", typeof(RectTransform), "m_LocalScale.y", touchupAnimCurve);
                    touchUpAnim.SetCurve("", typeof(RectTransform), "m_LocalRotation.z", touchupRotationCurve);
                    touchUpAnim.events = new AnimationEvent[0];
                    m_animation.Rewind();
                    m_animation.Play("animation");
                }
            }
        }

        public void TouchActivate( BaseEventData data ) {
            if ( m_focused || m_activationType == ActivationType.TouchDown ) {
                return;
            }
            if ( !m_activate ) {
                // Really simple if we're not animating
                if ( !m_animate ) {
                    Activate();
                }
                else {
                    // if we are animating, set the flag so if further touch up events
                    // come, we don't invoke this twice, generating double shows
                    m_activate = true;

                    // Randomizes the z axis rotation for the popup.
                    float rot = Utilities.RandomFloatAndSign( 2.5f, 5f ) * Mathf.Deg2Rad;

                    // Compose the animation and apply it
                    // We scale up fairly quickly to 110%... then back down to 100%
                    // Call completion (just like button.click) on as the animation ends
                    AnimationClip touchupAnim = m_animation.GetClip( "animation" );
                    AnimationCurve touchupAnimCurve;
                    float animTime;
                    if ( !m_popUp ) {
                        animTime = 0.15f;
                        touchupAnimCurve = AnimationCurve.EaseInOut(0f, 0.9f, animTime, 1f);
                    }
                    else {
                        animTime = 0.25f;
                        touchupAnimCurve = AnimationCurve.EaseInOut(0f, 0.9f, 0.15f, 1.1f);
                        touchupAnimCurve.AddKey(new Keyframe( animTime, 1f ) );
                    }
                    touchupAnim.SetCurve("", typeof(RectTransform), "m_LocalScale.x", touchupAnimCurve);
                    touchupAnim.SetCurve("", typeof(RectTransform), "m_LocalScale.y", touchupAnimCurve);
                    if ( m_popUp ) {
                        AnimationCurve touchupRotationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.15f, rot);
                        touchupRotationCurve.AddKey(new Keyframe( animTime, 0f ) );
                        touchupAnim.SetCurve("", typeof(RectTransform), "m_LocalRotation.z", touchupRotationCurve);
                    }
                    AnimationEvent animationEvent = new AnimationEvent();
                    animationEvent.time = animTime;
                    animationEvent.functionName = "Activate";
                    touchupAnim.events = new AnimationEvent[] { animationEvent };
                    m_animation.Rewind();
                    m_animation.Play("animation");
                }
            }
        }

        // Plays the sounds defined in the Unity editor for voice over and sound effect.
        protected void PlaySounds() {
            if ( m_voiceOver != null ) {
                TransitionManager.PlayVoiceOver( m_voiceOver );
            }
            if ( m_soundEffect != null ) {
                TransitionManager.PlaySoundEffect( m_soundEffect );
            }
        }

        /// <summary>
        /// Invoke click method on back button.
        /// </summary>
        /// <see cref="BackButtonManager.BackButtonListener"/>
        public void OnBackButtonPressed()
        {
            m_click?.Invoke();
        }
    }
}
