/*
 * Makes a UI element draggable onto one target drop zone, optionally inside a ScrollRect.
 * Initialize must run first: it caches the Image, hides the drag icon's CanvasGroup and picks the
 * parent the icon moves under while dragging. OnBeginDrag decides whether the gesture takes the
 * item or goes to the ScrollRect. OnDrag moves the icon, or the item itself, with the pointer plus
 * a stored offset. OnEndDrag raycasts at the offset point, raises DropSuccess or DropFail, and
 * returns the icon under this object. m_taken carries the take-or-scroll choice across these three
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.UI {
	public class DragItem : MonoBehaviour, IBeginDragHandler, IPointerDownHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {
		public delegate void DragDelegate(PointerEventData pointerEvent);
		public event DragDelegate DropSuccess;
		public event DragDelegate DropFail;
		public event DragDelegate Drag;
		public event DragDelegate StartDrag;
		public event DragDelegate Click;
		public event DragDelegate PointerDown;
		
		public enum TakeDirection {
			NONE,
			UP,
			RIGHT,
			DOWN,
			LEFT
		}

		public enum ItemType {
			NoOffset,
			Offset
		}
		
		private const string DRAG_ICON_NAME = "DragIcon";
			
		/// <summary>
		/// Optional separate visual that moves while dragging; when it is null, the item's own
		/// transform moves instead.
		/// </summary>
		public GameObject m_dragIcon;
		
		/// <summary>
		/// When set, drags that do not match the take direction are forwarded to the parent
		/// ScrollRect.
		/// </summary>
		public bool m_ScrollElement;
		
		public TakeDirection m_takeDirection;
		/// <summary>
		/// Offset places the item a fixed distance left of the pointer, while NoOffset keeps the
		/// original grab point under the pointer.
		/// </summary>
		public ItemType m_itemType;

		private CanvasGroup m_dragIconGroup;
		private Image m_image;
		private Transform m_originalParent;
		private Transform m_dragParent;
		private GameObject m_targetDropZone;
		private bool m_taken;
		private ScrollRect m_scrollRect;
		/// <summary>
		/// Added to the pointer position in OnDrag and to the raycast point in OnEndDrag.
		/// </summary>
		private Vector3 m_takeDeltaPosition;
		private bool m_useTakeDirection;
		
		#region setters_getters
		public Transform dragItemParent {
			set {
				m_dragParent = value;
			}
		}
		
		public Transform originalParent {
			get {
				return m_originalParent;
			}
		}
		
		public Image image {
			get {
				return m_image;
			}
		}
		
		public Vector3 takeDeltaPosition {
			get {
				return m_takeDeltaPosition;
			}
		}
		#endregion
		
		#region events
		public void OnPointerClick(PointerEventData pointerEvent) {
			if (Click != null)
				Click.Invoke(pointerEvent);
		}
		
		public void OnPointerDown(PointerEventData pointerEvent) {
			if (PointerDown != null)
				PointerDown.Invoke(pointerEvent);
		}
		
		/// <summary>
		/// Only a strictly dominant component counts: delta (3, 10) is UP, while (10, 10) matches
		/// no direction. Items that are not scroll elements always qualify.
		/// </summary>
		private bool isTakeDirection(Vector2 delta) {
			if (!m_ScrollElement)
				return true;
			
			switch (m_takeDirection) {
				case TakeDirection.NONE:
					return false;
					
				case TakeDirection.UP:
					return (delta.y > Mathf.Abs(delta.x));
					
				case TakeDirection.RIGHT:
					return (delta.x > Mathf.Abs(delta.y));
					
				case TakeDirection.DOWN:
					return (delta.y < 0 && Mathf.Abs(delta.y) > Mathf.Abs(delta.x));
					
				case TakeDirection.LEFT:
					return (delta.x < 0 && Mathf.Abs(delta.x) > Mathf.Abs(delta.y));
			}
			
			return false;
		}
		
		public void OnBeginDrag(PointerEventData pointerEvent) {
			// m_useTakeDirection is fixed by Initialize. When it is false, every drag takes the
			// item, even on a scroll element.
			if (!m_useTakeDirection || isTakeDirection(pointerEvent.delta)) {
				m_taken = true;
				
				//take our item
				if (m_dragIconGroup != null) {
					m_dragIconGroup.alpha = 1f;
					m_dragIconGroup.interactable = true;
					m_dragIconGroup.blocksRaycasts = true;
				}
				
				if (m_dragIcon != null) {
					m_dragIcon.transform.SetParent(m_dragParent, false);
					m_image.enabled = false;
				}
				
				// m_image must already be set by Initialize. With a world camera, the screen point
				// is projected to depth 1; without one, screen coordinates are used directly as
				// positions.
				Camera cameraRender = m_image.canvas.worldCamera;
				
				Vector3 position = pointerEvent.position;
				if (cameraRender != null) {
					position = cameraRender.ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
				}

				//from position
				if (m_dragIcon != null && m_itemType == ItemType.NoOffset)
				{
					// Stores the icon's offset from the grab point, so the icon does not snap its
					// pivot to the pointer.
					m_takeDeltaPosition = m_dragIcon.transform.position - position;
				}
                else if (m_dragIcon != null && m_itemType == ItemType.Offset)
                {
					m_takeDeltaPosition = new Vector3(0, 0, 0);
					RectTransform rectDrag = this.GetComponent<RectTransform>();
					Vector3 lastMouse = new Vector3((-0.5f), 0.5f, 0);
					// Example: an item 200 wide gives (200 * -0.5) - 50 = -150, so the item sits
					// 150 units left of the pointer.
					Vector3 positionToEvent = new Vector3((rectDrag.sizeDelta.x * lastMouse.x)-50, 0, 0);
					m_takeDeltaPosition = positionToEvent;
				}
				else if (m_dragIcon == null && m_itemType == ItemType.NoOffset)
				{
					m_takeDeltaPosition = transform.position - position;
				}
				else if (m_dragIcon == null && m_itemType == ItemType.Offset)
				{
					m_takeDeltaPosition = new Vector3(0, 0, 0);
					RectTransform rect = this.GetComponent<RectTransform>();
					Vector3 lastMouse = new Vector3((-0.5f), 0.5f, 0);
					Vector3 positionToEvent = new Vector3((rect.sizeDelta.x * lastMouse.x)-50, 0, 0);
					m_takeDeltaPosition = positionToEvent;
				}
				
				if (StartDrag != null)
					StartDrag.Invoke(pointerEvent);
			} else if (m_ScrollElement) {
				//scroll rect
				if (m_scrollRect == null) {
					m_scrollRect = GetComponentInParent<ScrollRect>();
				}
				if (m_scrollRect != null) {
					m_taken = false;
					m_scrollRect.OnBeginDrag(pointerEvent);
				} else {
					Debug.Log ("Can't find ScrollRect in parent. This is not scroll element anymore");
					m_ScrollElement = false;
				}
			}
		}
		
		public void OnDrag(PointerEventData pointerEvent) {
			// A scroll gesture goes to the ScrollRect for its whole length, because m_taken is
			// only set when the drag starts.
			if (m_ScrollElement && !m_taken && m_scrollRect != null) {
				m_scrollRect.OnDrag(pointerEvent);
			} else {
				Camera cameraRender = m_image.canvas.worldCamera;
				
				Vector3 position = pointerEvent.position;
				if (cameraRender != null) {
					position = cameraRender.ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
				}
				
				if (m_dragIcon != null) {
					m_dragIcon.transform.position = position + m_takeDeltaPosition;
				} else {
					transform.position = position + m_takeDeltaPosition;
				}
				
				if (Drag != null)
					Drag.Invoke(pointerEvent);
			}
		}

		public void OnEndDrag(PointerEventData pointerEvent) {
			// A drag that was not taken is finished on the ScrollRect.
			if (!m_taken) {
				m_scrollRect.OnEndDrag(pointerEvent);
				return;
			}
			
			m_taken = false;
			
			List<RaycastResult> raycastResultList = new List<RaycastResult>();
			
			//raycast
			Vector2 temp = pointerEvent.position;
			
			// The pointer is moved by the take offset, passing through world space when a camera
			// exists, so the raycast tests where the dragged item sits rather than the raw
			// pointer. Subscribers receive this shifted position.
			Camera cameraRender = m_image.canvas.worldCamera;
			Vector3 mousePos = new Vector3(pointerEvent.position.x, pointerEvent.position.y, 0);
			if (cameraRender != null) {
				mousePos = cameraRender.ScreenToWorldPoint(new Vector3(pointerEvent.position.x, pointerEvent.position.y, cameraRender.nearClipPlane));
			}
			mousePos += new Vector3(m_takeDeltaPosition.x, m_takeDeltaPosition.y, 0);
			Vector3 temp2 = (cameraRender != null) ? cameraRender.WorldToScreenPoint(mousePos) : mousePos;
			
			pointerEvent.position += new Vector2(temp2.x - temp.x, temp2.y - temp.y);

			EventSystem.current.RaycastAll(pointerEvent, raycastResultList);
			bool success = false;
			
			// Only the first hit on the target zone is considered. It counts as success only when
			// DropSuccess has a subscriber; otherwise the drop fails.
			foreach (RaycastResult raycast in raycastResultList) {
				if (raycast.gameObject == m_targetDropZone) {
					if (DropSuccess != null) {
						success = true;
						DropSuccess.Invoke(pointerEvent);
					}
					break;
				}
			}
			
			// On failure the item's image shows again. On success it stays hidden, and subscribers
			// decide what to show.
			if (!success) {
				m_image.enabled = true;
				if (DropFail != null)
					DropFail.Invoke(pointerEvent);
			}
			
			// The icon goes back under this object at its position, ready for the next drag.
			if (m_dragIcon != null) {
				m_dragIcon.transform.SetParent(transform, false);
				m_dragIcon.transform.position = transform.position;
			}

			if (m_dragIconGroup != null) {
				m_dragIconGroup.alpha = 0f;
				m_dragIconGroup.interactable = false;
				m_dragIconGroup.blocksRaycasts = false;
			}
		}
		#endregion
		
		/// <summary>
		/// Call this before any drag or pointer event, since those read m_image. A drag parent set
		/// through dragItemParent beforehand is kept; otherwise the icon's current parent is used.
		/// </summary>
		public void Initialize(GameObject targetDropZone, GameObject startDropZone) {
			m_targetDropZone = targetDropZone;
			
			// Get main image
			if (m_image == null) {
				m_image = gameObject.GetComponent<Image>();
			}
			
			// Get drag icon group and hide icon
			if (m_dragIconGroup == null && m_dragIcon != null) {
				m_dragIconGroup = m_dragIcon.GetComponent<CanvasGroup>();
				
				if (m_dragIconGroup != null) {
					m_dragIconGroup.alpha = 0f;
					m_dragIconGroup.interactable = false;
					m_dragIconGroup.blocksRaycasts = false;
				}
			}
			
			if (m_dragIcon != null) {
				m_dragParent = (m_dragParent == null) ? m_dragIcon.transform.parent : m_dragParent;
			}
			
			m_useTakeDirection = m_ScrollElement && m_takeDirection != TakeDirection.NONE;
			
			if (m_ScrollElement) {
				m_taken = false;
				m_scrollRect = GetComponentInParent<ScrollRect>(); //find in parent
			}
		}
		
		public void ScaleDragImage (Vector2 scale) {
			Image img = m_dragIcon.GetComponent<Image>();
			if (img != null) {
				img.rectTransform.sizeDelta = scale;
			}
		}
		
		public void SetNormalImage(Sprite sprite, Material material = null) {
			m_image.sprite = sprite;
			
			if (material != null)
				m_image.material = material;
		}
		
		/// <summary>
		/// Rotates the item and its icon to the same local angle about the z axis.
		/// </summary>
		public void SetAngle(float angle) {
			transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
			
			if (m_dragIcon != null)
				m_dragIcon.transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
		}
		
		/// <summary>
		/// m_dragIcon must be set and must carry an Image.
		/// </summary>
		public void SetDragImage(Sprite sprite, Material material = null) {
			Image img = m_dragIcon.GetComponent<Image>();
			img.sprite = sprite;
			
			if (material != null)
				img.material = material;
		}
	}
}
