/*
 * A dot on screen that forwards pointer down, drag and up events, with itself as the argument, to
 * its DotToDotDrawingController. The controller must be assigned before any event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        Image m_myImage = null;

        public DotToDotDrawingController dotToDotDrawingController
        {
            get;
            set;
        }

        /// <summary>
        /// Filled by the controller's FindDot on its first lookup, along with
        /// positionInScreenCoord.
        /// </summary>
        public Vector2 positionInTextureCoord
        {
            get;
            set;
        }

        public Vector2 positionInScreenCoord
        {
            get;
            set;
        }

        /// <summary>
        /// Equals the DotInfo id, so it is the position in the connection order.
        /// </summary>
        public int index
        {
            get;
            set;
        }

        public void OnPointerDown(PointerEventData data)
        {
            dotToDotDrawingController.OnDownDotView(this, data);
        }

        public void OnDrag(PointerEventData data)
        {
            dotToDotDrawingController.OnDragDotView(this, data);
        }

        public void OnPointerUp(PointerEventData data)
        {
            dotToDotDrawingController.OnUpOnDotView(this, data);
        }

    }
}
