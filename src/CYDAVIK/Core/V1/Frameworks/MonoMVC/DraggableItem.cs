/*
 * Lets a UI element be dragged under the pointer and dropped into a container. OnBeginDrag
 * publishes the element through the shared static field and records its parent, OnDrag makes it
 * follow the pointer, and OnEndDrag compares parents to see whether a drop target took it. It then
 * snaps the element to its container's origin. The element needs a CanvasGroup, and subclasses
 * react through the two drop hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC {
    public class DraggableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        /// <summary>
        /// Shared by every instance, so only one drag is tracked at a time; DroppableItem reads it
        /// when a drop lands.
        /// </summary>
        public static GameObject itemBeingDragged = null;
        public Vector3 startDragPosition;
		public Transform itemParent;

        public void Start() {

        }

		public virtual void OnBeginDrag(PointerEventData eventData) { 
            itemBeingDragged = gameObject;
			itemParent = transform.parent;
			transform.SetParent(itemParent, false);
            // With raycast blocking off, the pointer reaches the drop target under the dragged
            // element, so that target receives OnDrop.
            transform.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

        public virtual void OnDrag(PointerEventData eventData) {

            // Get Camera from which points are projected on to the canvas
            Camera cameraForProjection = CYDAVIK.Core.V1.UI.UILayer.Find().transform.GetComponent<Canvas>().worldCamera;
        
            // Figure out position in world to set item's position
            Vector3 globalMousePosition = (Vector3)eventData.position;
            globalMousePosition = cameraForProjection.ScreenToWorldPoint(
                new Vector3(globalMousePosition.x, globalMousePosition.y, 1f)
            );

            // Set the position of the item dragged
            transform.position = globalMousePosition;
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
			// The EventSystem runs the target's OnDrop before OnEndDrag, so a changed parent means
			// a container accepted the element.
			if (transform.parent != itemParent) {
                DropOnNewContainer();
			} else {
				transform.SetParent(itemParent, true);
                DropBackToOldContainer();
			}

			transform.localScale = Vector3.one;
			// A zero local position centres the element on whichever parent it now has.
			transform.localPosition = new Vector3(0, 0, 0);		
			transform.GetComponent<CanvasGroup>().blocksRaycasts = true;
			itemBeingDragged = null;
        }

        public virtual void DropOnNewContainer() {
            
        }

        public virtual void DropBackToOldContainer() {
            
        }

    }
}
