/*
 * Sets the CanvasScaler on the same object to a reference resolution and match axis chosen from
 * the screen's aspect-ratio band. This happens once at Start and again whenever Resize is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.UI.V1 {
	public class CanvasScaleAutoResizer : MonoBehaviour {
		private CanvasScaler m_canvasScaler;
		
		private void Awake() {
			m_canvasScaler = GetComponent<CanvasScaler>();
			
			if (m_canvasScaler == null) {
				Debug.LogError("No canvas scaler found on this game object. It's either missing, or this component is not on the canvas root.");
			}
		}
		
		private void Start() {
			if (m_canvasScaler != null) {
				Resize();
			}
		}
		
		public void Resize() {
			CanvasScaleInfo.Ratio ratio = CanvasScaleInfo.GetAspectRatio();
			
			// Example: a screen with ratio 2.0 is GT_16_9 and gets 1024x540 matched on height.
			// LT_4_3 has no case, so the scaler keeps its values apart from the toggle below.
			switch(ratio) {
				//4:3
				case CanvasScaleInfo.Ratio.APPROX_4_3: {
					m_canvasScaler.referenceResolution = new Vector2(1024, 768);
					m_canvasScaler.matchWidthOrHeight = 0f;
				} break;

				//<16:9
				case CanvasScaleInfo.Ratio.LT_16_9: {
					m_canvasScaler.referenceResolution = new Vector2(960, 768);
					m_canvasScaler.matchWidthOrHeight = 0f;
				} break;

				//>16:9
				case CanvasScaleInfo.Ratio.GT_16_9: {
					m_canvasScaler.referenceResolution = new Vector2(1024, 540);
					m_canvasScaler.matchWidthOrHeight = 1f;
				} break;
			}
			
			// Turning the scaler off and on makes it run its disable and enable callbacks again
			// with the new values.
			m_canvasScaler.enabled = false;
			m_canvasScaler.enabled = true;
		}
	}
}
