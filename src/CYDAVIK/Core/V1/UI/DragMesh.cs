/*
 * Drags a mesh object by way of a separate drag icon and reports whether the drop landed on one
 * chosen zone. Initialize must run first: it stores the target zone, caches the renderer, filter
 * and collider, hides the icon's CanvasGroup, and defaults the drag parent to the icon's current
 * parent. Dragging shows the icon under the drag parent and hides the mesh. Ending the drag
 * raycasts under the pointer, raises DropSuccess or DropFail, and returns the icon, hidden again,
 * under this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.UI{
	/// <summary>
	/// Handles drag and drop on MeshRenderer assets.
	/// </summary>
	public class DragMesh : MonoBehaviour, 	IBeginDragHandler, 
											IEventSystemHandler, 														
											IDragHandler, 
											IEndDragHandler,
											IPointerClickHandler
											{
		private const string DRAG_ICON_NAME = "DragIcon";
		private CanvasGroup m_dragIconGroup;

		private MeshRenderer m_mesh;
		private MeshFilter m_meshFilter;
		private MeshCollider m_meshCollider;

		private Transform m_originalParent;

		private Transform m_dragParent; // Parent drag icon will be added to
		
		private GameObject m_targetDropZone; // If we drag onto this gameobject, then success, otherwise it will just snap back (fail)

		public GameObject m_dragIcon; // GameObject that the dragtrigger monitors via a raycast. It doesn't have to actually be the drag icon

		public delegate void DragDelegate(PointerEventData pointerEvent);

		public event DragDelegate DropSuccess;

		public event DragDelegate DropFail;

		public event DragDelegate Drag;

		public event DragDelegate Click;

		public Transform dragItemParent { set { m_dragParent = value; } }

		public Transform originalParent { get{ return m_originalParent; } }

		public MeshRenderer mesh{ get { return m_mesh; } }

		public void OnPointerClick(PointerEventData pointerEvent)
		{
			if(Click != null)
			{
				Click(pointerEvent);
			}
		}

		public void OnBeginDrag(PointerEventData pointerEvent)
		{
			print("Begin drag");

			if(m_dragIconGroup != null)
			{
				m_dragIconGroup.alpha = 1;
				m_dragIconGroup.interactable = true;
				m_dragIconGroup.blocksRaycasts = true;
			}

			if(m_dragIcon != null)
			{
				m_dragIcon.transform.SetParent(m_dragParent);

				m_mesh.enabled = false;
			}	
		}

		public void OnDrag(PointerEventData pointerEvent)
		{
			if(m_dragIcon != null)
			{
				// The pointer's screen-pixel position is written directly as the transform's world
				// position.
				m_dragIcon.transform.position = pointerEvent.position;
			}
			else
			{
				transform.position = pointerEvent.position; 
			}

			if(Drag != null)
			{
				Drag(pointerEvent);
			}
		}

		public void OnEndDrag(PointerEventData pointerEvent)
		{
			var results = new List<RaycastResult>();

			// RaycastAll gathers hits from every raycaster under the pointer, sorted nearest
			// first.
			EventSystem.current.RaycastAll(pointerEvent, results); // Do a raycast to see what object the pointer is currently over

			var success = false;

			foreach(var r in results)
			{
				if(r.gameObject == m_targetDropZone)
				{
					// A hit on the target zone counts as success only when DropSuccess has a
					// subscriber; otherwise the drop takes the fail path.
					if(DropSuccess != null)
					{
						success = true;

						DropSuccess(pointerEvent);						
					}

					break;
				}
			}

			if(!success)
			{
				// The mesh is shown again only on failure; after a success it stays disabled.
				m_mesh.enabled = true;

				if(DropFail != null)
				{
					DropFail(pointerEvent);
				}
			}

			if(m_dragIcon != null)
			{ 
				// The icon keeps its world position while reparenting, then is snapped onto this
				// object so it sits back on the mesh.
				m_dragIcon.transform.SetParent(transform, true);

				m_dragIcon.transform.position = transform.position;
			}

			if(m_dragIconGroup != null)
			{
				m_dragIconGroup.alpha = 0;
				m_dragIconGroup.interactable = false;
				m_dragIconGroup.blocksRaycasts = false;
			}
		}

		public void Initialize(GameObject targetDropZone, GameObject startDropZone)
		{
			m_targetDropZone = targetDropZone;

			if(m_mesh == null)
			{
				m_mesh = gameObject.GetComponent<MeshRenderer>();
			}

			if(m_meshFilter == null)
			{
				m_meshFilter = gameObject.GetComponent<MeshFilter>();
			}

			if(m_meshCollider == null)
			{
				m_meshCollider = gameObject.GetComponent<MeshCollider>();
			}			

			if(m_dragIconGroup == null && m_dragIcon != null)
			{
				m_dragIconGroup = m_dragIcon.GetComponent<CanvasGroup>();

				if(m_dragIconGroup != null)
				{
					m_dragIconGroup.alpha = 0;
					m_dragIconGroup.interactable = false;
					m_dragIconGroup.blocksRaycasts = false;
				}
			}

			if(m_dragIcon != null)
			{
				// Keeps a parent already set through dragItemParent and falls back to the icon's
				// own parent only when none was set.
				m_dragParent = m_dragParent == null ? m_dragIcon.transform.parent : m_dragParent;
			}		
		}

		public void ScaleNormalMesh(Vector3 scale)
		{
			// m_mesh is the renderer on this GameObject, so this scales this object's own
			// transform, including the icon while it is a child.
			m_mesh.transform.localScale = scale;
		}

		public void ScaleDragMesh(Vector3 scale)
		{
			m_dragIcon.transform.localScale = scale;
		}

		public void SetNormalMesh(Material mat, Mesh mesh)
		{
			m_meshFilter.mesh = mesh;
			
			// Giving the collider the same mesh keeps physics raycasts matching the drawn shape.
			m_meshCollider.sharedMesh = mesh;

			m_mesh.material = mat;
		}

		public void SetDragMesh(Material mat, Mesh mesh)
		{
			// Needs a drag icon that has a MeshFilter, a Renderer and a MeshCollider.
			var dragFilter = m_dragIcon.GetComponent<MeshFilter>();

			dragFilter.mesh = mesh;

			m_dragIcon.GetComponent<Renderer>().material = mat;

			m_dragIcon.GetComponent<MeshCollider>().sharedMesh = mesh;
		}
	}
}
