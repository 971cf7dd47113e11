/*
 * Detects swipes from the pointer: a press that moves at least a quarter inch before it is released
 * raises OnSwipeDetected with its main direction. One sits in each scene that has a swipe gate.
 */
using System;
using UnityEngine;

namespace BribeRex.AgeGateSwipe.V1
{
	public class SwipeManager : MonoBehaviour
	{
		public static event Action<Swipe> OnSwipeDetected;

		public float m_minSwipeInches = 0.25f;

		private Vector2 m_start;
		private bool m_pressed = false;

		void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				m_start = Input.mousePosition;
				m_pressed = true;
			}
			else if (m_pressed && Input.GetMouseButtonUp(0))
			{
				m_pressed = false;
				Vector2 delta = (Vector2)Input.mousePosition - m_start;
				float dpi = Screen.dpi > 0f ? Screen.dpi : 160f;
				if (delta.magnitude < m_minSwipeInches * dpi || OnSwipeDetected == null)
				{
					return;
				}
				if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
				{
					OnSwipeDetected(delta.x > 0f ? Swipe.Right : Swipe.Left);
				}
				else
				{
					OnSwipeDetected(delta.y > 0f ? Swipe.Up : Swipe.Down);
				}
			}
		}
	}
}
