using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BribeRex.Utility.V1;

/// <summary>
/// Anmation to show/hide simple dialogs.
/// </summary>
public class DialogAnimator : MonoBehaviour
{
    /// <summary>
    /// Panel GameObject.
    /// </summary>
    public GameObject m_panel;
    /// <summary>
    /// Fade GameOject.
    /// </summary>    
    public GameObject m_fade;
    /// <summary>
    /// Animation duration.
    /// </summary>    
    public float m_duration = 0.3f;
    /// <summary>
    /// Alpha level for fade GameObject.
    /// </summary>    
    public float m_fadeAlpha = 0.33f;
    /// <summary>
    /// Set to false to prevent animation on GameObject activate.
    /// </summary>
    public bool m_autoShow = true;
    /// <summary>
    /// Invoked when animation is done.
    /// </summary>
    public UnityEvent m_done = new UnityEvent();
    // Animation component.
    private Animation m_animation;

    private void Awake()
    {
        // create the animation and put it in a new Animation component that we add to this GameObject
        AnimationClip animationClip = new AnimationClip();
        animationClip.legacy = true;
        m_animation = gameObject.AddComponent<Animation>();
        m_animation.AddClip(animationClip, "animation");
    }

    // This method will be called if the GameObject receives an OnEnable message.
    // This gets called if this object is activated and it will animate the transition
    // to the model (if configured to).
    private void OnEnable()
    {
        if (m_autoShow)
        {
            PlayShowAnimation();
        }
    }

    // This method creates an animation curve based on the low level data passed in.
    // Scripting API > AnimationCurve.Evaluate
    private AnimationCurve BuildCurve(float[][] keys)
    {
        AnimationCurve animationCurve = new AnimationCurve();
        foreach (float[] key in keys)
        {
            animationCurve.AddKey(new Keyframe(key[0], key[1]));
        }
        return animationCurve;
    }

    /// <summary>
    /// Plays the animation for the panel and fade.
    /// </summary>
    public void PlayShowAnimation()
    {
        m_hiding = false;
        AnimationClip animationClip = m_animation.GetClip("animation");

        // If there is a panel to animate...
        if (m_panel != null)
        {
            // Apply the animation curve to the panel
            AnimationCurve panelY = BuildCurve(new float[][]{
                new float [] {0, Screen.height * -1}, // Start below the screen
                new float [] {m_duration / 3f, Screen.height * 0.05f}, // Then come up over, bouncing... just a bit
                new float [] {m_duration, 0} // Reset to middle
            });
#pragma warning disable
            animationClip.SetCurve(m_panel.name, typeof(RectTransform), "m_AnchoredPosition.y", panelY);
#pragma warning restore
        }

        // If there is a backdrop to fade
        if (m_fade != null)
        {
            // Fade it in nice and easy
            AnimationCurve fadeAlpha = BuildCurve(new float[][]{
                new float [] {0f, 0},
                new float [] {m_duration - 0.1f, m_fadeAlpha}
            });
#pragma warning disable
            animationClip.SetCurve(m_fade.name, typeof(Image), "m_Color.a", fadeAlpha);
#pragma warning restore
        }
        animationClip.events = new AnimationEvent[0];
        m_animation.Rewind();
        m_animation.Play("animation");
    }

    // Used to ensure the hide animation plays only once.
    private bool m_hiding;


    /// <summary>
    /// Plays the animation to hide the dialog.
    /// </summary>
    public void PlayHideAnimation()
    {
        // No sense in doubling up on hide calls
        if (!m_hiding)
        {
            m_hiding = true;
            AnimationClip animationClip = m_animation.GetClip("animation");

            // Similar to the Show animation
            if (m_panel != null)
            {
                AnimationCurve panelY = BuildCurve(new float[][]{
                    new float [] {0, 0},
                    new float [] {m_duration / 3f, Screen.height * -1} // Only need to be concerned with getting off the screen
                });

#pragma warning disable
                animationClip.SetCurve(m_panel.name, typeof(RectTransform), "m_AnchoredPosition.y", panelY);
#pragma warning restore
            }

            if (m_fade != null)
            {
                AnimationCurve fadeAlpha = BuildCurve(new float[][]{
                    new float [] {0f, m_fadeAlpha},
                    new float [] {m_duration, 0}
                });

#pragma warning disable
                animationClip.SetCurve(m_fade.name, typeof(Image), "m_Color.a", fadeAlpha);
#pragma warning restore
            }

            // Special sinse the hiding animation is deactivating the GameObject...
            // All well and good, but make sure the caller of this has a chance to do something
            // when the animation is done... If so, invoked the optional UnityEvent when the animation
            // is done.
            AnimationEvent animationEvent = new AnimationEvent();
            animationEvent.time = m_duration;
            animationEvent.functionName = "OnAnimationDone";
            animationClip.events = new AnimationEvent[] { animationEvent };
            m_animation.Rewind();
            m_animation.Play("animation");
        }
    }

    // Deactivate the game object and invoke the delegate.
    private void OnAnimationDone()
    {
        m_hiding = false;
        gameObject.SetActive(false);
        m_done?.Invoke();
    }
}
