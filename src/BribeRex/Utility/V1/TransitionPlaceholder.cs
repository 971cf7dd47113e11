/*
 * Freezes the current camera view as a still image for a transition. StartTransition renders the
 * first camera found into m_renderTarget and shows it on the attached RawImage. Update then adds
 * frame time to m_interpolation until it reaches 1 and clears m_started. EndTransition hides and
 * detaches the image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BribeRex.Utility.V1
{
	public class TransitionPlaceholder : MonoBehaviour
	{
		public RenderTexture	m_renderTarget;

		private RawImage		m_image;
		private float			m_interpolation;

		private bool m_started;

		public void StartTransition()
		{
			// Calls made while a transition is running are ignored.
			if (m_started == true)
			{
				return;
			}

			Camera currentCamera = FindObjectOfType<Camera>();
			if (currentCamera != null)
			{
				m_started = true;

				// Passed by ref so the render target is created, or replaced after a size change,
				// and kept for reuse.
				Utilities.RenderCameraToTexture(currentCamera, ref m_renderTarget);
				m_image.texture = m_renderTarget;

				m_image.enabled = true;
			}
		}

		public void EndTransition()
		{
			m_image.enabled = false;
			m_image.texture = null;
		}

		public void HidePlaceholder()
		{
			m_image.enabled = false;
		}

		public void ShowPlaceholder()
		{
			m_image.enabled = true;
		}

		private void Start()
		{
			m_image = GetComponent<RawImage>();
		}

		private void Update()
		{
			if (m_started)
			{
				// Capped at 1 so the equality test below can match.
				m_interpolation = Mathf.Min(1.0f, m_interpolation + Time.deltaTime);

				if (m_interpolation == 1.0f)
				{
					m_started = false;
				}
			}
		}
	}
}
