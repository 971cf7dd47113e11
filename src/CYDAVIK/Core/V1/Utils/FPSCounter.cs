/*
 * Shows a smoothed frame rate and frame time in a UI Text, refreshed every m_updateInterval
 * seconds. The text is red below 10 FPS, yellow below 30 and green otherwise.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Utils
{
	public class FPSCounter : MonoBehaviour
	{
		[SerializeField]
		private Text m_fpsLabel;

		[SerializeField]
		private float m_updateInterval = 0.5f;

		private float m_deltaTime;
		private float m_timeLeft;


		private void Awake()
		{
			OnAwake();
		}

		private void OnAwake()
		{
			if (m_fpsLabel == null)
			{
				Debug.LogError("FPS Label reference not set! GameObject: " + name);
			}
			m_deltaTime = 0.0f;
		}

		private void Update()
		{
			// Moves the average a tenth of the way toward each new frame time. Because it starts
			// at zero, early readings run high until it settles.
			m_deltaTime += (Time.deltaTime - m_deltaTime) * 0.1f;
			m_timeLeft -= Time.deltaTime;

			// m_timeLeft starts at zero, so the label is filled on the first frame.
			if (m_fpsLabel != null && m_timeLeft <= 0.0)
			{
				var sb = new StringBuilder("FPS: ");
				// Steady 60 fps frames settle near 0.0167 s, shown as FPS 60.00 and MS 16.67.
				var fps = 1.0f / m_deltaTime;
				var ms = m_deltaTime * 1000.0f;

				sb.AppendLine(fps.ToString("F2"));
				sb.Append("MS: " + ms.ToString("F2"));

				m_fpsLabel.text = sb.ToString();

				if (fps < 10)
					m_fpsLabel.color = Color.red;
				else if (fps < 30)
					m_fpsLabel.color = Color.yellow;
				else
					m_fpsLabel.color = Color.green;

				m_timeLeft = m_updateInterval;
			}
		}
	}
}
