/*
 * Scrolls an object across the camera view in a loop. In the first half of each m_duration cycle
 * it drifts one viewport width left; it then jumps one width right and drifts back to its start.
 */
using BribeRex.Scene.V1;
using UnityEngine;

public class MainMenuCloudController : MonoBehaviour
{
    Vector3 m_basePosition;
    float m_interpolation;
    Camera m_camera;

    public float m_duration = 10.0f;

    void Start()
    {
        m_basePosition = transform.position;

        m_camera = FindObjectOfType<Camera>();
    }

	void Update()
    {
        float rate = 1.0f / m_duration;

        // With m_duration 10, the phase advances 0.1 per second and wraps at 1.
        m_interpolation = Mathf.Repeat(m_interpolation + Time.deltaTime * rate, 1.0f);

        Vector3 viewport = m_camera.WorldToViewportPoint(m_basePosition);

        if (m_interpolation < 0.50f)
        {
            viewport.x += Mathf.Lerp(0.0f, -1.0f, m_interpolation / 0.50f);
        }
        else
        {
            viewport.x += Mathf.Lerp(1.0f, 0.0f, (m_interpolation - 0.50f) / 0.50f);
        }

        transform.position = m_camera.ViewportToWorldPoint(viewport);
    }
}
