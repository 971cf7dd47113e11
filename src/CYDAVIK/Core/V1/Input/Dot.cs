/*
 * Lets the player trace a path through numbered dots by dragging from one dot to the next. Each
 * Dot joins a static list through Initialize, which sets its order and places its label. A drag
 * may start only on the dot whose index equals the shared currentIndex. Each drag event converts
 * the pointer to world space and asks PathGesture whether the pointer is still heading for the
 * next dot and whether it has arrived. Arrival fires DragSuccess and advances currentIndex, so one
 * drag can pass through several dots, while straying fires DragFail. ClearPoints resets the shared
 * list and index before a new set of dots is built.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


namespace CYDAVIK.Core.V1.Input{
	public class Dot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>
		/// DragStart passes the dot being dragged from, while DragSuccess passes the dot that was
		/// just reached, not the sender.
		/// </summary>
		public delegate void DragDelegate(Dot point);
		public event DragDelegate DragStart;
		/// <summary>
		/// Receives the raw screen pointer position, not the world position used for the accuracy
		/// check.
		/// </summary>
		public event DraggingDelegate Drag;
		public event DragDelegate DragSuccess;
		public event DragFailDelegate DragFail;

		public delegate void DraggingDelegate(Vector2 position);
		public delegate void DragFailDelegate();

		private const float TEXT_DISTANCE_FROM_DOT = 20;
		public static readonly string CONTAINER_NAME = "Dot";
		public static readonly string PREFAB_NAME = "Dot";
		/// <summary>
		/// Fractional slack passed to PathGesture, so 0.1 allows 10% beyond the straight-line
		/// distance.
		/// </summary>
		private static float accuracy = 0.1f;
		private static float scaleMultiplier = 1;
		/// <summary>
		/// Shared by every Dot instance, and the order of Initialize calls sets the order of the
		/// path.
		/// </summary>
		public static List<Dot> dots = new List<Dot>();
		/// <summary>
		/// Index of the last dot reached, and only the dot at this index accepts a new drag.
		/// </summary>
		public static int currentIndex = 0;

		[SerializeField]
		private Text m_text;

		private int m_index;
		public int index
		{
			get
			{
				return m_index;
			}
		}
		private bool m_validDrag;

		public static void ClearPoints()
		{
			dots.Clear();
			currentIndex = 0;
		}

		public static void SetAccuracy(float acc)
		{
			accuracy = acc;
		}

		public static void SetScale(float scale)
		{
			scaleMultiplier = scale;
		}

		public static Dot Create(Vector3 pos,  Transform parent = null)
		{
			// The prefab is loaded by name from a Resources folder and must carry a Dot component.
			// The returned dot is not part of the path until Initialize is called on it.
			GameObject newInstance = Instantiate(Resources.Load(PREFAB_NAME)) as GameObject;
    		newInstance.name = CONTAINER_NAME;
			// Parenting with worldPositionStays false and then assigning position means pos is
			// always read as world coordinates.
			newInstance.transform.SetParent(parent, false);
			newInstance.transform.position = pos;
			newInstance.transform.localScale = Vector3.one;
			return newInstance.GetComponent<Dot>();
		}

		public void OnBeginDrag(PointerEventData pointerEvent)
		{
			// A drag needs the current dot and a following dot. For example, with 3 dots and
			// currentIndex 2, nothing starts.
			if(currentIndex == m_index && m_index < dots.Count-1)
			{
				PathGesture.StartTrackingGesture(dots[currentIndex], dots[currentIndex+1], accuracy, scaleMultiplier);
				m_validDrag = true;
				if(DragStart != null)
				{
					DragStart(this);
				}
			} 
		}

		public void OnDrag(PointerEventData pointerEvent)
		{
			if(m_validDrag)
			{
				// Using the dot's z as depth puts the pointer in the same space as the dot
				// positions. Without a main camera the screen pixel position is used as is.
				var cam = Camera.main;
				Vector3 screenPos = pointerEvent.position;
				if(cam != null)
				{
					screenPos = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, transform.position.z));
				}
				// Element 0 is true while the pointer is still within tolerance, and element 1 is
				// true once it is inside the arrival radius.
				var validity = PathGesture.GestureAccuracy(screenPos);
				if(validity[0])
				{
					if(validity[1])
					{
						if(DragSuccess!= null)
						{
							DragSuccess(dots[currentIndex+1]);
						}
						// Within the same drag, tracking moves on to the next segment unless the
						// last dot has been reached.
						currentIndex++;
						if(currentIndex == dots.Count-1)
						{
							m_validDrag = false;
						} else
						{
							PathGesture.StartTrackingGesture(dots[currentIndex], dots[currentIndex+1], accuracy, scaleMultiplier);
						}
					} else
					{
						if(Drag != null)
						{
							Drag(pointerEvent.position);
						}
					}

				} else
				{
					// After a failure the rest of this drag is ignored until a new OnBeginDrag
					// starts on the current dot.
					m_validDrag = false;
					if(DragFail != null)
					{
						DragFail();
					}
				}
			}
		}

		public void OnEndDrag(PointerEventData pointerEvent)
		{
			if(m_validDrag)
			{
				var cam = Camera.main;
				Vector3 screenPos = pointerEvent.position;
				if(cam != null)
				{
					screenPos = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, transform.position.z));
				}
				var validity = PathGesture.GestureAccuracy(screenPos);
				// On release the segment counts only if the pointer is already at the target.
				// Still heading the right way is not enough.
				if(validity[0]&&validity[1])
				{
					if(DragSuccess!= null)
					{
						DragSuccess(dots[currentIndex+1]);
					}
					// Tracking is not restarted here because the drag is over. The next segment
					// begins when a drag starts on the new current dot.
					currentIndex++;
					m_validDrag = false;
				}
				else
				{
					m_validDrag = false;
					if(DragFail != null)
					{
						DragFail();
					}
				}
			}
		}

		public void Initialize()
		{
			dots.Add(this);
	        m_index = dots.IndexOf(this);
	        // Labels are 1-based, so the dot at index 0 shows "1".
	        m_text.text = (m_index+1).ToString();
	        // When the second dot joins, the first dot's label moves away from it. With dot0 at
	        // (0,0) and dot1 at (100,0), the direction is (-1,0) and the label goes to (-20,0).
	        if(m_index ==1)
	        {
	        	var test = (dots[m_index-1].transform.position - dots[m_index].transform.position).normalized;
				test*=TEXT_DISTANCE_FROM_DOT;
				test.z = transform.position.z;
	        	dots[0].SetTextPosition(test);
	        }
	        // Each later dot's label sits 20 units past the dot along the incoming segment, which
	        // keeps it off the line.
	        if(m_index >=1)
	        {
	        	var test = (dots[m_index].transform.position - dots[m_index-1].transform.position).normalized;
				test*=TEXT_DISTANCE_FROM_DOT;
				test.z = transform.position.z;
	        	SetTextPosition(test);
	        }
		}

		public void SetTextPosition(Vector3 pos)
		{
			m_text.transform.localPosition = pos;
		}

	}
}
