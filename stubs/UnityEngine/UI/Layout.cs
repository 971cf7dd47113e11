// Stand-in for Unity's UI canvas update and layout types (not Unity's code): CanvasScaler (its settings only),
// CanvasUpdateRegistry with ICanvasElement, the layout interfaces and GridLayoutGroup (state only; no layout is computed).
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityStandIn;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
    }

    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    /// <summary>Elements queued for a rebuild are rebuilt by Canvas.ForceUpdateCanvases, which runs at every frame's end.</summary>
    public class CanvasUpdateRegistry
    {
        static readonly List<ICanvasElement> s_layout = new List<ICanvasElement>();
        static bool s_layouting;

        static CanvasUpdateRegistry() { Host.OnReset(() => { s_layout.Clear(); s_layouting = false; }); }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) { TryRegisterCanvasElementForLayoutRebuild(element); }
        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (element == null || s_layouting || s_layout.Contains(element)) return false;
            s_layout.Add(element);
            return true;
        }
        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            if (s_layouting) return;
            s_layout.Remove(element);
        }
        public static bool IsRebuildingLayout() { return s_layouting; }

        static bool Valid(ICanvasElement e) { Object o = e as Object; return o != null ? (bool)o : !e.IsDestroyed(); }

        internal static void PerformUpdate()
        {
            if (s_layouting) return;
            // Unity sorts the queued layout elements by how many parents each has, so elements
            // nearer the root rebuild first; this stub keeps the order in which they were
            // registered.
            ICanvasElement[] layout = s_layout.ToArray();
            s_layouting = true;
            try
            {
                for (int u = (int)CanvasUpdate.Prelayout; u <= (int)CanvasUpdate.PostLayout; u++)
                    foreach (ICanvasElement e in layout) if (Valid(e)) Guard(() => e.Rebuild((CanvasUpdate)u));
                foreach (ICanvasElement e in layout) if (Valid(e)) Guard(e.LayoutComplete);
            }
            finally { s_layouting = false; s_layout.Clear(); }
        }

        static void Guard(System.Action a) { try { a(); } catch (System.Exception ex) { Debug.LogException(ex); } }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour, ILayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// Both layout methods are empty, so no cell is ever placed, unlike Unity, where the grid
        /// positions and sizes its children here.
        /// </summary>
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public struct DrivenRectTransformTracker
    {
        public void Clear() { }
    }
}
