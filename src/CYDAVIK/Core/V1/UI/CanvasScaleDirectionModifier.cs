/*
 * Applies the direction stored by CanvasScaleDirection to the CanvasScaler on the same object.
 * HORIZONTAL matches width, VERTICAL matches height, and DEFAULT leaves the scaler's current
 * setting alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI {
	public class CanvasScaleDirectionModifier : MonoBehaviour {
		private CanvasScaleDirection m_scaleDirection;
		private CanvasScaler m_canvasScaler;
		
		private void Awake() {
			m_canvasScaler = GetComponent<CanvasScaler>();
			if (m_canvasScaler == null) {
				Debug.LogError("No canvas scaler found on this game object. It's either missing, or this component is not on the canvas root.");
			}
		}
		
		private void Start() {
			Refresh();
		}

		/// <summary>
		/// OnEnable runs before Start on the first activation, so Refresh runs twice at startup and
		/// again each time the object is re-enabled.
		/// </summary>
		private void OnEnable() {
			Refresh();
		}
		
		/// <summary>
		/// The direction object is looked up again on every call, so one created or replaced after
		/// scene load is picked up.
		/// </summary>
		public void Refresh() {
			m_scaleDirection = CanvasScaleDirection.Find();
			
			if (m_scaleDirection != null) {
				if (m_canvasScaler == null) {
					Debug.LogError("No canvas scaler found on this game object. It's either missing, or this component is not on the canvas root.");
					return;
				}
				
				switch(m_scaleDirection.direction) {
					case CanvasScaleDirection.CanvasScaleDirectionEnum.HORIZONTAL: {
						m_canvasScaler.matchWidthOrHeight = 0f;
					} break;
					
					case CanvasScaleDirection.CanvasScaleDirectionEnum.VERTICAL: {
						m_canvasScaler.matchWidthOrHeight = 1f;
					} break;
				
					default: {
						
					} break;
				}
			} else {
				Debug.LogError("CanvasScaleDirection.Find() returned null. Check that it exists during AppInit!");
			}
		}
	}
}
