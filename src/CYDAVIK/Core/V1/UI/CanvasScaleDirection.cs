/*
 * Records which axis the UI canvases should match when scaling, taken from the bar_type parameter
 * of scene-load commands this component receives as a Synapse listener.
 * CanvasScaleDirectionModifier finds this component with Find and applies the stored direction to
 * its CanvasScaler.
 */
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI {
	public class CanvasScaleDirection : MonoBehaviour, ISynapseListener<LoadSceneSC> {

		private CanvasScaler m_scaler;
		private CanvasScaleDirectionEnum m_direction;

		public CanvasScaleDirectionEnum direction {
			get {
				return m_direction;
			}
		}
		
		public enum CanvasScaleDirectionEnum {
			DEFAULT,
			HORIZONTAL,
			VERTICAL,
		}
		
		public static CanvasScaleDirection Find() {
			var canvasScaleDirection = FindObjectOfType<CanvasScaleDirection>();
			return canvasScaleDirection; 
		}
		
		/// <summary>
		/// A null parameter dictionary or a missing bar_type keeps the previous direction. Any
		/// unrecognised bar_type value resets the direction to DEFAULT.
		/// </summary>
		public void HandleSC(LoadSceneSC command) {
			if (command.m_parameters != null) {
				Dictionary<string, string> dict = command.m_parameters;
				if (dict.ContainsKey("bar_type")) {
					switch(dict["bar_type"]) {
						case "vertical": {
							m_direction = CanvasScaleDirectionEnum.VERTICAL;
						} break;
						
						case "horizontal": {
							m_direction = CanvasScaleDirectionEnum.HORIZONTAL;
						} break;

						case "default":
						default: {
							m_direction = CanvasScaleDirectionEnum.DEFAULT;
						} break;
					}
				}
			}
		}
	}
}
