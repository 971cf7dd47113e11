/*
 * Plays a one-shot circular reveal on this GameObject: Start ensures a Mask, shows the Image, and
 * builds a legacy animation clip at runtime that grows the RectTransform's anchors outward from
 * the parent's center. When the clip reaches m_duration, an animation event calls Complete, which
 * raises m_animationComplete for listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleWipe : MonoBehaviour
{
    public UnityEngine.Events.UnityEvent m_animationComplete;

    public float m_duration = 0.5f;
    private Mask m_mask;
    private Image m_image;
    private Animation m_animation;

    void Start()
    {
        m_mask = GetComponent<Mask>();
        m_image = GetComponent<Image>();
        m_animation = gameObject.AddComponent<Animation>();

        if (m_mask == null)
        {
            m_mask = gameObject.AddComponent<Mask>();
        }

        m_mask.enabled = true;
        m_image.enabled = true;
        m_image.preserveAspect = true;
        BuildMaskAnimation();
    }

    protected void BuildMaskAnimation()
    {
        // Set Animation values here.
        const float endPositionX = 0;
        const float endPositionY = 0;
        // Each anchor curve starts at 0.5, a zero-size point at the parent's center, and ends at
        // -1.5 to 3, a span of 4.5 times the parent on each axis, so the masked image expands from
        // the center.
        const float endAnchorMinX = -1.5f;
        const float endAnchorMinY = -1.5f;
        const float endAnchorMaxX = 3f;
        const float endAnchorMaxY = 3f;

        AnimationClip clip = new AnimationClip();
        // The clip is played through the legacy Animation component, which only plays clips marked
        // legacy.
        clip.legacy = true;

        // Position
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_AnchoredPosition.x", AnimationCurve.EaseInOut(0.0f, endPositionX, m_duration, endPositionX));
        // Both position curves start and end at 0, holding anchoredPosition at 0 for the whole
        // clip while the anchors move.
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_AnchoredPosition.y", AnimationCurve.EaseInOut(0.0f, endPositionY, m_duration, endPositionY));

        // Scale
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_AnchorMin.x", AnimationCurve.EaseInOut(0.0f, 0.5f, m_duration, endAnchorMinX));
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_AnchorMin.y", AnimationCurve.EaseInOut(0.0f, 0.5f, m_duration, endAnchorMinY));
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_AnchorMax.x", AnimationCurve.EaseInOut(0.0f, 0.5f, m_duration, endAnchorMaxX));
        clip.SetCurve(string.Empty, typeof(RectTransform), "m_AnchorMax.y", AnimationCurve.EaseInOut(0.0f, 0.5f, m_duration, endAnchorMaxY));

        // Add an event at the end to let the view know that the transition is complete and it can clean up.
        AnimationEvent completedEvent = new AnimationEvent();
        completedEvent.time = m_duration;
        // The event finds its method by name on this GameObject, so renaming Complete would stop
        // it firing; time m_duration puts it at the clip's last frame.
        completedEvent.functionName = "Complete";
        clip.events = new AnimationEvent[] { completedEvent };

        m_animation.AddClip(clip, "translation");
        m_animation.Play("translation");
    }

    protected void Complete()
    {
        if(m_animationComplete != null)
        {
            m_animationComplete.Invoke();
        }
    }
}
