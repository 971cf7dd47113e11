/*
 * Supplies TransitionManager with this scene's camera and the canvas settings as an
 * ITransitionListener, and hides the scene's root when a transition begins.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace BribeRex.Utility.V1
{
	public class TransitionSettings : MonoBehaviour, TransitionManager.ITransitionListener
	{
		public GameObject m_root;
		public GameObject m_rootCanvas;
		public Camera m_camera;
	
		private Canvas m_canvas;
		private CanvasScaler m_canvasScaler;

		public void Awake()
		{
			if (m_rootCanvas == null)
			{
				// Falls back to the Canvas on m_root when no root canvas is assigned.
				m_rootCanvas = m_root.GetComponent<Canvas>().gameObject;
			}

			if (m_rootCanvas != null)
			{
				m_canvas = m_rootCanvas.GetComponent<Canvas>();
				m_canvasScaler = m_rootCanvas.GetComponent<CanvasScaler>();
			}
		}

		public Canvas TransitionGetReferenceCanvas()
		{
			return m_canvas;
		}

		public CanvasScaler TransitionGetReferenceCanvasScaler()
		{
			return m_canvasScaler;
		}

		public Camera TransitionGetCamera()
		{
			return m_camera;
		}

		public void TransitionDidBegin()
		{
			// TransitionManager calls this after the placeholder has captured its snapshot, so the
			// frozen image stays on screen while the root is hidden.
			m_root.SetActive(false);
		}
	}
}
