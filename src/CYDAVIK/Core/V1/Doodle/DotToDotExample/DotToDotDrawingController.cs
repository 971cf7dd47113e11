/*
 * Turns pointer input on DotView objects into dot-to-dot moves. In manual mode the player drags
 * from one dot and releases on another, and OnUpOnDotView draws a straight line between their
 * centres and sends a DotToDotEndDrawingIC. In auto mode (isAutoDrawing, set from the level's
 * isClickNeeded) drag drawing is suppressed. Each press instead draws the line from the previous
 * dot and sends a DotToDotStartDrawingIC. FindDot caches the dot views and their coordinates on
 * first use, and both modes end by clearing the temporary drawing surface.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotDrawingController : DrawingController
    {
        [SerializeField]
        GameObject m_dotViewContainer;
        DotView[] m_dotViews = null;
        /// <summary>
        /// FindDot compares squared distances, so 30 becomes 900: a pointer within 30 units of a
        /// dot's centre hits it.
        /// </summary>
        float m_colliderDotRadiusInSreenPixel = 30f;

        DotView m_lastDotViewDown;

        private bool isAutoDrawing = false;

        /// <summary>
        /// Counts accepted presses in auto mode. Until dot 0 has been pressed, presses on other
        /// dots draw nothing.
        /// </summary>
        private int dotsCounter = 0;

        void Start()
        {
            m_dotViewContainer.transform.SetAsLastSibling();
        }

        void Update()
        {
            // Moving the container to the last sibling every frame keeps the dots drawn above the
            // other children of the same parent.
            m_dotViewContainer.transform.SetAsLastSibling();
        }

        public void OnDownDotView(DotView dotView, PointerEventData data)
        {
            if (isBlocked)
                return;

            if (isAutoDrawing)
            {
                // Also fills the m_dotViews cache on first use, which the index lookups below
                // depend on.
                DotView finddedDotView = FindDot(data);
                if (finddedDotView == null)
                {
                    finddedDotView = dotView;
                    Debug.LogError("Dot not found but expected! in posiotn data.position" + data.position);
                }

                if (dotView.index != 0 && dotsCounter > 0)
                {
                    // Starts the line at the previous dot (index - 1). This assumes the cached
                    // child order matches the dot ids.
                    activeTool.startPixel = m_dotViews[dotView.index - 1].positionInTextureCoord;
                    activeTool.OnDraw(ConvertScreenToTextureCoord(m_dotViews[finddedDotView.index].positionInScreenCoord));

                    Texture2D newLayerTexture = activeTool.OnDrawingEnd(ConvertScreenToTextureCoord(finddedDotView.positionInScreenCoord));

                    if (newLayerTexture != null)
                    {
                        var layerRect = new Rect(0, 0, newLayerTexture.width, newLayerTexture.height);
                        // The texture's full rectangle is passed as both the layer rect and the
                        // texture rect.
                        Facade.instance.Run(new DotToDotStartDrawingIC(dotView.index, newLayerTexture, activeTool.origLayerId, layerRect, layerRect));
                    }
                    dotsCounter++;
                    ClearDrawingSurface();
                }
                else if (dotView.index == 0)
                {
                    Facade.instance.Run(new DotToDotStartDrawingIC(dotView.index));
                    dotsCounter++;
                }

            }

            // Recorded in both modes, so a later release can check that a press on a dot happened
            // first.
            m_lastDotViewDown = dotView;

            OnPointerDown(data);
        }

        public void OnDragDotView(DotView unknowDotView, PointerEventData data)
        {
            if (isBlocked)
                return;

            OnDrag(data);
        }

        /// <summary>
        /// In auto mode a drag leaves no stroke, because lines come only from dot presses.
        /// </summary>
        protected override void DrawWhenDrag(PointerEventData data)
        {
            if (!isAutoDrawing)
                base.DrawWhenDrag(data);
        }

        DotView FindDot(PointerEventData data)
        {
            float sqrDotRadius = m_colliderDotRadiusInSreenPixel * m_colliderDotRadiusInSreenPixel;
            if (null == m_dotViews)
            {
                // Built once. Screen and texture positions are computed at that moment and not
                // recomputed later.
                m_dotViews = m_dotViewContainer.GetComponentsInChildren<DotView>();
                foreach (var item in m_dotViews)
                {
                    item.positionInScreenCoord = ConvertDotPositionToScreen(item.transform.position);
                    item.positionInTextureCoord = ConvertScreenToTextureCoord(item.positionInScreenCoord);
                }
            }

            // The hit test is done in texture coordinates, and the first dot within the radius
            // wins.
            Vector2 currentPointPosition = ConvertScreenToTextureCoord(data.position);
            foreach (var item in m_dotViews)
            {
                if ((currentPointPosition - item.positionInTextureCoord).sqrMagnitude < sqrDotRadius)
                {
                    return item;
                }
            }

            return null;
        }

        void OnPointerUpEmpty(PointerEventData data)
        {
            ClearDrawingSurface();
        }

        public void OnUpOnDotView(DotView dotViewDown, PointerEventData data)
        {
            if (isBlocked || isAutoDrawing)
                return;

            if (m_lastDotViewDown == null)
            {
                Debug.Log("2 DTD NOT CONNECT OnDragDotView  unknowDotView= " + dotViewDown.index);
                return;
            }

            // The release point is tested against dots separately, because the pointer-up event is
            // delivered to the dot where the press began.
            var dotViewUp = FindDot(data);
            if (dotViewUp == null || dotViewDown == dotViewUp)
            {
                // Releasing away from any dot, or on the same dot, discards the stroke.
                OnPointerUpEmpty(data);
                return;
            }

            Debug.Log("4 DTD " + dotViewUp.index + "draw line (from center to center) because Up is on dot");
            Vector2 startPoint = dotViewDown.positionInTextureCoord;
            // Stored in screen coordinates and converted at each use below.
            Vector2 endPoint = dotViewUp.positionInScreenCoord;

            activeTool.startPixel = startPoint;
            activeTool.OnDraw(ConvertScreenToTextureCoord(endPoint));

            {
                var newLayerTexture = activeTool.OnDrawingEnd(ConvertScreenToTextureCoord(endPoint));

                if (newLayerTexture != null)
                {
                    var layerRect = new Rect(0, 0, newLayerTexture.width, newLayerTexture.height);
                    // The line is always submitted. DotToDotEndDrawingIC decides whether the pair
                    // is the expected next connection.
                    Facade.instance.Run(new DotToDotEndDrawingIC(dotViewDown.index, dotViewUp.index, newLayerTexture, activeTool.origLayerId, layerRect, layerRect));
                }
            }

            ClearDrawingSurface();
        }

        protected override void EndDraw(PointerEventData data)
        {
            // A freehand drag that does not end on a dot leaves nothing on the canvas.
            ClearDrawingSurface();
        }

        public void ChangeAutoDrawingState(bool state)
        {
            // Called with the current level's isClickNeeded when a document is built or the
            // difficulty changes.
            isAutoDrawing = state;
        }

    }
}
