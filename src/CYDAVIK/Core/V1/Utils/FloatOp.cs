using UnityEngine;

namespace CYDAVIK.Core.V1.Utils
{
	/// <summary>
	/// Operator "==" and "<=" have some inprecisions, so i had to create this class
	/// since we cannot modify these operators
	/// </summary>
	public class FloatOp
	{
		/// <summary>
		/// Several floats are different by some reaaally little digit, and a espilon too 
		/// small cannot proper assert the difference.. try this epsilon, if it fails, i have a even lower in mind
		/// </summary>
		public const float EPSILON = 0.01f;

		public const float EPSILON2 = 0.0099f;

		public static bool IsEqual(float value, float evaluate)
		{
			return value > (evaluate - EPSILON) && value < (evaluate + EPSILON);
		}

		public static bool IsDifferent(float value, float evaluate)
		{
			return !(IsEqual(value, evaluate));
		}
	}
}
