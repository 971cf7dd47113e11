/*
 * A drop slot that holds at most one item, its first child, and accepts a dragged DraggableItem
 * only while empty. On accepting, it raises onDrop with true and the dragged transform, then
 * reparents the item under itself and keeps its world position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC {
    public class DroppableItem : Selectable, IDropHandler {
        [System.Serializable]
        public class DroppedEvent : UnityEvent<bool, Transform> {}

        /// <summary>
        /// FormerlySerializedAs keeps event wiring that was saved under the earlier field name.
        /// </summary>
        [SerializeField, FormerlySerializedAs("onDrop")]
        public DroppedEvent m_OnDrop = new  DroppedEvent();

        public DroppedEvent onDrop { 
			get { return m_OnDrop; }
			set { m_OnDrop = value; }
		}

        public GameObject item {
            get { 
                if (transform.childCount > 0) {
                    return transform.GetChild(0).gameObject;
                }
                return null;
            }
        }

        public virtual void OnDrop(PointerEventData eventData) {
			if (!item)
			{
				if (m_OnDrop != null)
				{
                    onDrop.Invoke(true, DraggableItem.itemBeingDragged.transform);					
				}
				// This reparenting is what DraggableItem.OnEndDrag detects as a move to a new
				// container.
				DraggableItem.itemBeingDragged.transform.SetParent(transform, true);				
			}
        }
    }
}
