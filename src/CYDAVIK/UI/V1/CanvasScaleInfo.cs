/*
 * Sorts the screen aspect ratio reported by QualityManager into bands around 4:3 and 16:9 for
 * CanvasScaleAutoResizer.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Settings;


namespace CYDAVIK.UI.V1 {
	public static class CanvasScaleInfo {
		public const float RATIO_4_3 = 1.333f;
		public const float RATIO_16_9 = 1.7778f;
		
		public enum Ratio {
			LT_4_3,
			APPROX_4_3,
			LT_16_9,
			GT_16_9,
		}
		
		public static Ratio GetAspectRatio() {
			float screenRatio = QualityManager.GetAspectRatio();

			// The checks run in order. A ratio within 0.02 of 1.333 is APPROX_4_3. Anything else
			// below about 1.7978 is LT_16_9, including ratios under 4:3 such as 1.25. Anything
			// above that is GT_16_9. A value that fails every check, such as NaN, reaches the last
			// branch.
			if (RoughlyApproximate(screenRatio, RATIO_4_3)) {
				return Ratio.APPROX_4_3;
			} else if (screenRatio <= RATIO_16_9 || RoughlyApproximate(screenRatio, RATIO_16_9)) {
				return Ratio.LT_16_9;
			} else if (screenRatio > RATIO_16_9) {
				return Ratio.GT_16_9;
			} else {
				Debug.LogWarning("Unsupported device resolution");
				return Ratio.LT_4_3;
			}
		}
		
		private static bool RoughlyApproximate(float a, float b) {
			const float ACCURACY = 0.02f;
			return (Mathf.Abs(a - b) < ACCURACY);
		}
	}
}
