/*
 * Plays a pop-in scale animation on a UI element and then invokes m_animationDone with its
 * GameObject. Start makes an empty legacy clip named "pop" and adds an Animation component if none
 * exists. BuildAndPlayClip fills that clip from the current m_delay and m_duration, so calling it
 * again after changing them replays the pop with the new timing. Because it looks the clip up by
 * name, Start must run before any external call to BuildAndPlayClip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainMenuAnimalPopIn : MonoBehaviour
{
    [System.Serializable]
    public class AnimationDoneEvent : UnityEvent<GameObject>
    {
        public AnimationDoneEvent() {}
    }

    public float m_delay;
    public float m_duration = 0.50f;
    public AnimationDoneEvent m_animationDone;

    Animation m_animation;

    void Start()
    {
        AnimationClip clip = new AnimationClip();
        // Clips played through the legacy Animation component must be marked legacy.
        clip.legacy = true;

        m_animation = gameObject.GetComponent<Animation>();

        if (m_animation == null)
        {
            m_animation = gameObject.AddComponent<Animation>();
        }

        m_animation.AddClip(clip, "pop");

        BuildAndPlayClip();
    }

    public void BuildAndPlayClip()
    {
        AnimationClip clip = m_animation.GetClip("pop");

        // For example, with m_delay 0 and m_duration 0.5, x goes 1.5 → 0.75 at 0.3 s → 1.0 at 0.5
        // s, while y goes from almost 0 → 1.25 at 0.3 s → 1.0. The element stays squashed flat and
        // wide during the delay, then overshoots tall before settling.
        AnimationCurve curveX = BuildCurve(new float[][] {
            new float[] { 0.0f, 1.5f },
            new float[] { m_delay, 1.5f }, 
            new float[] { m_delay + m_duration - 0.2f, 0.75f },
            new float[] { m_delay + m_duration, 1.0f }
        });

        AnimationCurve curveY = BuildCurve(new float[][] {
            new float[] { 0.0f, 0.001f },
            new float[] { m_delay, 0.0001f },
            new float[] { m_delay + m_duration - 0.2f, 1.25f },
            new float[] { m_delay + m_duration, 1.0f }
        });

        clip.SetCurve(string.Empty, typeof(RectTransform), "m_LocalScale.x", curveX);
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_LocalScale.y", curveY);

        AnimationEvent evt = new AnimationEvent();
        // Fires at the last keyframe. The Animation component calls OnAnimationDone by name on
        // this GameObject.
        evt.time = m_delay + m_duration;
        evt.functionName = "OnAnimationDone";

        clip.events = new AnimationEvent[] { evt };

        // Rewinding makes a replay start from time 0 even if the previous pop is still running.
        m_animation.Rewind();
        m_animation.Play("pop");
    }

    protected void OnAnimationDone()
    {
        if (m_animationDone != null)
        {
            m_animationDone.Invoke(gameObject);
        }
    }

    protected AnimationCurve BuildCurve(float[][] keys)
    {
        AnimationCurve curve = new AnimationCurve();

        foreach (float[] key in keys)
        {
            // key[0] is the time and key[1] the value. Keys use default tangents.
            curve.AddKey(new Keyframe(key[0], key[1]));
        }

        return curve;
    }
}
