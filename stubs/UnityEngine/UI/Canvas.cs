// Stand-in for Unity's Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility (not Unity's code).
// A root screen-space canvas sizes its RectTransform to the screen (for Screen Space Overlay, world
// units are screen pixels); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandIn;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        static readonly List<Canvas> s_canvases = new List<Canvas>();

        static Canvas()
        {
            Host.OnFrameEnd(ForceUpdateCanvases);
            Host.OnReset(() => s_canvases.Clear());
        }

        RenderMode m_renderMode = RenderMode.ScreenSpaceOverlay;

        public RenderMode renderMode { get { return m_renderMode; } set { m_renderMode = value; FitToScreen(); } }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool isRootCanvas { get { Transform p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        /// <summary>The order the canvas is drawn in (higher is drawn later, on top).</summary>
        internal int DrawOrder { get { Canvas r = overrideSorting || isRootCanvas ? this : rootCanvas; return r.m_renderMode == RenderMode.ScreenSpaceOverlay ? r.sortingOrder + 100000 : r.sortingOrder; } }

        void Awake() { if (!s_canvases.Contains(this)) s_canvases.Add(this); FitToScreen(); }
        void OnEnable() { FitToScreen(); }
        void OnDestroy() { s_canvases.Remove(this); }

        /// <summary>A root screen-space canvas covers the screen at a scale of one pixel a unit.</summary>
        internal void FitToScreen()
        {
            if (m_destroyed || m_gameObject == null || m_renderMode == RenderMode.WorldSpace || !isRootCanvas) return;
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            Camera cam = m_renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null)
            {
                rt.localScale = Vector3.one;
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                rt.rotation = Quaternion.identity;
                return;
            }
            Vector3 c = cam.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f, planeDistance));
            float unit = (cam.ScreenToWorldPoint(new Vector3(Screen.width / 2f + 1f, Screen.height / 2f, planeDistance)) - c).magnitude;
            rt.position = c;
            rt.rotation = cam.transform.rotation;
            rt.localScale = Vector3.one * unit;
        }

        /// <summary>Sizes the root canvases and runs the pending layout and graphic rebuilds.</summary>
        public static void ForceUpdateCanvases()
        {
            foreach (Canvas c in s_canvases.ToArray())
            {
                if (c == null) { s_canvases.Remove(c); continue; }
                c.FitToScreen();
            }
            CanvasUpdateRegistry.PerformUpdate();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        /// <summary>
        /// Unity stores this alpha and applies it when the element is drawn; here the call does
        /// nothing and no alpha is kept.
        /// </summary>
        public void SetAlpha(float alpha) { }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }

        /// <summary>The world point on the rect's plane under the screen point (no camera: screen pixels are world units).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
                return true;
            }
            // Unity casts a ray from the camera onto the rect's plane and returns false when the
            // ray misses it; this stub takes the depth of the rect's pivot and always returns
            // true, so it gives other points for a rect tilted toward the camera.
            float depth = cam.WorldToScreenPoint(rect.position).z;
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }


        /// <summary>The screen-space box around the rect's corners (host side: where a tap on it lands).</summary>
        internal static Rect ScreenRect(RectTransform rt)
        {
            Canvas canvas = rt.GetComponentInParent<Canvas>();
            Camera cam = null;
            if (canvas != null) { canvas = canvas.rootCanvas; if (canvas.renderMode != RenderMode.ScreenSpaceOverlay) cam = canvas.worldCamera; }
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            foreach (Vector3 c in corners)
            {
                Vector2 s = WorldToScreenPoint(cam, c);
                x0 = Mathf.Min(x0, s.x); y0 = Mathf.Min(y0, s.y); x1 = Mathf.Max(x1, s.x); y1 = Mathf.Max(y1, s.y);
            }
            return Rect.MinMaxRect(x0, y0, x1, y1);
        }
    }
}
