using UnityEngine;

namespace CYDAVIK.Core.V1.Utils
{
	public static class MathExtensions
	{
		public static float Normalize(this float e, float minValue, float maxValue){

			e = (e - minValue) / (maxValue - minValue);

			return e;

		}

		public static Vector2 ScaleBy(this Vector2 a, Vector2 b)
		{
			var result = Vector2.zero;
			result.x = a.x * b.x;
			result.y = a.y * b.y;

			a = result;

			return a;
		}
		/// <summary>
		/// Rotates a point around a pivot.
		/// </summary>
		/// <returns>The rotated point.</returns>
		/// <param name="point">Point.</param>
		/// <param name="pivot">Pivot.</param>
		/// <param name="angles">Angles.</param>
		public static Vector3 RotateAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles){
			Vector3 dir = point - pivot; // get point direction relative to pivot
			dir = Quaternion.Euler(angles) * dir; // rotate it
			point = dir + pivot; // calculate rotated point
			return point; // return it
		}

		public static Vector3[] GetWorldCorners(Rect screenRect, Camera camera, float fDistance = 1024f)
		{
			var corners = new Vector3[4];

			corners[0] = camera.ScreenToWorldPoint(new Vector3(screenRect.x, screenRect.y, fDistance));
			corners[1] = camera.ScreenToWorldPoint(new Vector3(screenRect.x + screenRect.width, screenRect.y, fDistance));
			corners[2] = camera.ScreenToWorldPoint(new Vector3(screenRect.x + screenRect.width, screenRect.y + screenRect.height, fDistance));
			corners[3] = camera.ScreenToWorldPoint(new Vector3(screenRect.x, screenRect.y + screenRect.height, fDistance));

			return corners;
		}
	}
}
