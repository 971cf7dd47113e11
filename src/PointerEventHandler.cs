/*
 * Turns pointer events on an object into tap, hold, hover, release and stop-interacting callbacks.
 * Pointer down records the time and starts a coroutine that fires OnHoldAction if the press lasts
 * 0.5 s. Pointer up within 0.5 s counts as a tap, optionally limited by a tap rate. Entering
 * starts a hover coroutine that fires OnHoverAction if this handler stays the last touched one for
 * 0.5 s. A static reference shared by all handlers tracks the active one, so entering another
 * handler sends OnStopInteractingAction to the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerEventHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
	
	/// <summary>
	/// Used as the tap cutoff and also as the delay before hold and hover fire.
	/// </summary>
	const float CLICK_THRESHOLD = 0.5f;
	/// <summary>
	/// When useTapRate is set, a tap within 0.5 s of the previous one is rejected.
	/// </summary>
	const float TAP_RATE = 0.5f;
	
	public System.Action OnHoldAction;
	public System.Action OnHoverAction;
	public System.Action OnTapAction;
	public System.Action OnReleaseAction;
	public System.Action OnPointerEnterAction;
	public System.Action OnPointerExitAction;
	public System.Action OnPointerDownAction;
	public System.Action OnPointerUpAction;
	public System.Action OnStopInteractingAction;
	public System.Action OnStartDragAction;

	private bool m_useTapRate = false;
	public bool useTapRate {
		set {
			m_useTapRate = value;
		}
	}

	private bool m_isHolding = false;
	/// <summary>
	/// Static, so all handlers share one active object.
	/// </summary>
	static PointerEventHandler m_lastTouchedObject = null;
	private float m_lastTapTime;
	private float m_startClickTime;

	private PointerEventData m_lastEventData;
	public PointerEventData LastEventData{
		get{
			return m_lastEventData;
		}
	}


	#region IPointerEnterHandler implementation
	public void OnPointerEnter (PointerEventData eventData)
	{
		// The previous handler is told to stop before it is replaced.
		if(m_lastTouchedObject != null) {
			if(m_lastTouchedObject.OnStopInteractingAction != null) {
				m_lastTouchedObject.OnStopInteractingAction();
			}
		}

		m_lastEventData = eventData;
		m_lastTouchedObject = this;

		if(OnPointerEnterAction != null) {
			OnPointerEnterAction();
		}

		StartCoroutine(WaitForHover(m_lastTouchedObject));
	}
	#endregion
	#region IPointerExitHandler implementation
	public void OnPointerExit (PointerEventData eventData)
	{
		m_lastEventData = eventData;
		// Clearing the shared reference cancels a pending hover and stops a later pointer up from
		// producing a tap.
		m_lastTouchedObject = null;
		
		if(OnPointerExitAction != null) {
			OnPointerExitAction();
		}

		if(OnReleaseAction != null) {
			OnReleaseAction();
		}

		if(OnStopInteractingAction != null) {
			OnStopInteractingAction();
		}
	}
	#endregion

	#region IPointerDownHandler implementation
	public void OnPointerDown (PointerEventData eventData)
	{
		m_lastEventData = eventData;
		m_lastTouchedObject = this;

		m_isHolding = true;
		m_startClickTime = Time.time;

		if(OnPointerDownAction != null) {
			OnPointerDownAction();
		}

		StartCoroutine(WaitForHold(m_lastTouchedObject));
	}
	#endregion

	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData)
	{
		m_lastEventData = eventData;

		m_isHolding = false;

		// For example, down at 2.0 and up at 2.3 is a tap. With the tap rate on and the last tap
		// at 1.9, the 0.4 s gap fails and is only logged. m_lastTapTime updates even when the drag
		// or null check skips OnTapAction.
		if(Time.time - m_startClickTime < CLICK_THRESHOLD) {
			var canTap = !m_useTapRate || Time.time - m_lastTapTime > TAP_RATE;
			if(canTap){
				if(m_lastTouchedObject != null && !eventData.dragging && OnTapAction != null) {
					OnTapAction();
				}
				m_lastTapTime = Time.time;
			} else {
				Debug.Log("Tapped too fast");
			}
		}

		// Fires on release, and only if a drag was in progress.
		if(eventData.dragging && OnStartDragAction != null) {
			OnStartDragAction();
		}
		
		if(OnPointerUpAction != null) {
			OnPointerUpAction();
		}

		if(OnReleaseAction != null) {
			OnReleaseAction();
		}

		if(OnStopInteractingAction != null) {
			OnStopInteractingAction();
		}

	}

	/// <summary>
	/// Clears the shared reference so other handlers do not call into a destroyed object.
	/// </summary>
	protected virtual void OnDestroy() {
		if(m_lastTouchedObject == this) {
			m_lastTouchedObject = null;
		}
	}

	#endregion
	#region some coroutines
	/// <summary>
	/// Checks once per frame end and quits as soon as pointer up clears m_isHolding.
	/// </summary>
	IEnumerator WaitForHold(PointerEventHandler currentObject) {
		float startTime = Time.time;
		while((Time.time - startTime) < CLICK_THRESHOLD) {
			yield return new WaitForEndOfFrame();
			if(!m_isHolding) {
				yield break;
			}
		}

		if(OnHoldAction != null) {
			OnHoldAction();
		}
	}

	/// <summary>
	/// Quits if another handler becomes the last touched one or the pointer leaves.
	/// </summary>
	IEnumerator WaitForHover(PointerEventHandler currentObject) {
		float startTime = Time.time;
		while((Time.time - startTime) < CLICK_THRESHOLD) {
			yield return new WaitForEndOfFrame();
			if(m_lastTouchedObject != currentObject) {
				yield break;
			}
		}
		
		if(m_lastTouchedObject != currentObject) {
			yield break;
		}

		if(OnHoverAction != null) {
			OnHoverAction();
		}

	}
	#endregion
}
