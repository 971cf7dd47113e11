using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Settings;

namespace BribeRex.Utility.V1 {
	public class CanvasScaleResizer : MonoBehaviour {
		[System.Serializable]
		public class ResolutionHandler {
			public float m_aspectRatio;			// AspectRatio of this resolution
			public Vector2 m_referenceSize;		// Reference resolution
			public float m_matchWidthOrHeight;	// CanvasScaler match
			// Constructor
			public ResolutionHandler(float aspectRatio, float width, float height, float match) {
				m_aspectRatio = aspectRatio;
				m_referenceSize = new Vector2(width, height);
				m_matchWidthOrHeight = match;
			}
		}

		// Component to handle
		UnityEngine.UI.CanvasScaler m_canvasScaler = null;

		int m_width0 = 0;							// Original screen width
		int m_height0 = 0;							// Original screen height

		public ResolutionHandler[] m_customResolutionHandlers;		// Optional customizable resolutions

		// Default screen resolutions & reference resolutions as defined by the PRD
		static readonly ResolutionHandler[] m_defaultResolutionHandlers = new ResolutionHandler[]{
			new ResolutionHandler(1.6f, 			1024f, 768f, 	0.5f), 	// 4:3 	= 1.60f
			new ResolutionHandler(1.6666666f, 		1200f, 768f, 	0.0f), 	// 15:9 = 1.66666667f
			new ResolutionHandler(1.7066667f, 		1100f, 750f, 	0.5f), 	// 17:9 = 1.70666667f
			new ResolutionHandler(1.775f, 			1200f, 640f, 	0.0f), 	// 16:9 = 1.775f
		};

		void Awake() {
			// Get component
			m_canvasScaler = GetComponent<UnityEngine.UI.CanvasScaler>();
			if(m_canvasScaler == null)
				Debug.LogError("No canvas scaler found on this game object. It's either missing, or this component is not on the canvas root.");

			// Adjust to resolution and get settings
			Resize();
		}

		void OnEnable() {
			Resize();
		}

		void Start() {
			Resize();
		}

		// Update is called once per frame
		public void Update () {
			// If resolution change...adjust
			if((m_width0 != Screen.width) || (m_height0 != Screen.height))
				Resize();
		}

		// Adjust resolution & settings
		public void Resize() {
			if(m_canvasScaler != null) {
				float aspectRatio = QualityManager.GetAspectRatio();

				m_width0 = Screen.width;
				m_height0 = Screen.height;

				// Find the closest screen resolution configuration to the current aspect ratio
				if(m_customResolutionHandlers != null) {
					foreach(ResolutionHandler handler in m_customResolutionHandlers) {
						if(approximate(handler.m_aspectRatio, aspectRatio)) {
							applyCanvasScale(handler);
							return;
						}
					}
				}

				// No custom configurations? Default to standard config
				foreach(ResolutionHandler handler in m_defaultResolutionHandlers) {
					if(approximate(handler.m_aspectRatio, aspectRatio)) {
						applyCanvasScale(handler);
						return;
					}
				}

				// No matching configuration? Fall back to basic aspect ratio scaling
				applyBasicScaling();
			}
		}

		void applyBasicScaling() {
			switch(CYDAVIK.UI.V1.CanvasScaleInfo.GetAspectRatio()) {
				// Standard 4:3 view
				case CYDAVIK.UI.V1.CanvasScaleInfo.Ratio.APPROX_4_3:
					m_canvasScaler.referenceResolution = new Vector2(1024, 768);
					m_canvasScaler.matchWidthOrHeight = 0;
					break;

				// Everything less than 16:9 view (basically >3:2)
				case CYDAVIK.UI.V1.CanvasScaleInfo.Ratio.LT_16_9:
					m_canvasScaler.referenceResolution = new Vector2(960, 768);
					m_canvasScaler.matchWidthOrHeight = 0;
					break;

				// Anything greater than 16:9 view (basically >16:9)
				case CYDAVIK.UI.V1.CanvasScaleInfo.Ratio.GT_16_9:
					m_canvasScaler.referenceResolution = new Vector2(1024, 540);
					m_canvasScaler.matchWidthOrHeight = 1f;
					break;
			}

			// By toggling this, it sets the resolution properly.
			m_canvasScaler.enabled = false;
			m_canvasScaler.enabled = true;
		}

		/// <summary>
		/// Apply the canvas scaling resolution based on the resolution handler.
		/// 
		/// NOTE: For some reason, without setting the enablement state, this doesn't work.
		/// Don't think it's intuitive but this just works.
		/// </summary>
		/// <param name="resolutionHandler">Resolution handler.</param>
		void applyCanvasScale(ResolutionHandler resolutionHandler) {
			m_canvasScaler.referenceResolution = resolutionHandler.m_referenceSize;
			m_canvasScaler.matchWidthOrHeight = resolutionHandler.m_matchWidthOrHeight;

			// By toggling this, it sets the resolution properly.
			m_canvasScaler.enabled = false;
			m_canvasScaler.enabled = true;
		}

		// Quick aspect ratio compare, nothing too exact needed.
		static bool approximate(float a, float b) {
			float threshold = 0.02f;
			return Mathf.Abs(a - b) < threshold;
		}
	}
}
