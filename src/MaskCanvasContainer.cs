/*
 * Keeps this RectTransform at the size of m_canvas, which must be assigned before Start runs.
 * LateUpdate re-copies the size only when the canvas rect changes. Every frame it also cancels the
 * parent's local offset.
 */
using UnityEngine;

public class MaskCanvasContainer : MonoBehaviour
{
    public Canvas m_canvas;

    private float m_width0;
    private float m_height0;


    void Start()
    {
        RectTransform thisTransform = (transform as RectTransform);
        RectTransform parentCanvas = (m_canvas.transform as RectTransform);

        // With both anchors at the centre, sizeDelta equals the full rect size, so copying the
        // canvas width and height makes the sizes match exactly.
        thisTransform.anchorMax = new Vector2(0.5f, 0.5f);
        thisTransform.anchorMin = new Vector2(0.5f, 0.5f);
        thisTransform.sizeDelta = new Vector2(parentCanvas.rect.width, parentCanvas.rect.height);

        m_width0 = parentCanvas.rect.width;
        m_height0 = parentCanvas.rect.height;
    }

    void LateUpdate()
    {
        RectTransform parentCanvas = (m_canvas.transform as RectTransform);

        // The cached size means sizeDelta is written only on frames where the canvas has actually
        // been resized.
        if (m_width0 != parentCanvas.rect.width || m_height0 != parentCanvas.rect.height)
        {
            RectTransform thisTransform = (transform as RectTransform);
            thisTransform.sizeDelta = new Vector2(parentCanvas.rect.width, parentCanvas.rect.height);

            m_width0 = parentCanvas.rect.width;
            m_height0 = parentCanvas.rect.height;
        }

        // Negating the parent's local position cancels that offset, so while the parent has no
        // scale or rotation, this container stays still as the parent moves.
        transform.localPosition = -transform.parent.localPosition;
    }
}
