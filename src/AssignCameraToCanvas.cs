/*
 * On Awake, finds a scene object by the configured name and, if it has a Camera, makes that camera
 * the world camera of this object's Canvas. An empty name or any missing piece leaves the canvas
 * unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class AssignCameraToCanvas : MonoBehaviour
{
    [SerializeField]
    private string m_cameraName;
    private void Awake()
    {
        if (!string.IsNullOrEmpty(m_cameraName))
        {
            // GameObject.Find matches only active objects, so an inactive camera object is not
            // found.
            GameObject cameraObject = GameObject.Find(m_cameraName);
            if (cameraObject != null)
            {
                Camera camera = cameraObject.GetComponent<Camera>();
                if (camera != null)
                {
                    Canvas canvas = GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        canvas.worldCamera = camera;
                    }
                }
            }
        }
    }
}
