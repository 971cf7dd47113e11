/*
 * Tracks one segment between two dots at a time in static state shared by all Dot instances.
 * StartTrackingGesture records the straight-line length, resets the travelled distance and sets
 * the end dot. Each GestureAccuracy call then adds up path length and checks that the pointer
 * keeps closing in on the end.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Input
{
	public class PathGesture
	{
		private static float totalDistance;
		private static float travelledDistance;
		private static float currentDistance;
		private static float previousDistance;
		private static float accuracy;
		private static float scaleMultiplier = 1;
		/// <summary>
		/// Arrival radius in world units, multiplied by scaleMultiplier.
		/// </summary>
		private static readonly float ENDPOINT_DISTANCE_THRESHOLD = 5;

		private static Vector3 previousPosition;
		public static Dot startPoint;
		public static Dot endPoint;

		public static void StartTrackingGesture(Dot a, Dot b, float acc = 0.1f, float scale = 1)
		{
			totalDistance = Vector3.Distance(a.transform.position, b.transform.position);
			currentDistance = totalDistance;
			travelledDistance = 0;
			startPoint = a;
			endPoint = b;
			accuracy = acc;
			scaleMultiplier = scale;
			previousPosition = a.transform.position;
		}

		public static bool[] GestureAccuracy(Vector3 currentPos)
		{
			previousDistance = currentDistance;
			currentDistance = Vector3.Distance(currentPos, endPoint.transform.position);
			travelledDistance += Vector3.Distance(previousPosition, currentPos);
			previousPosition = currentPos;
			// A step fails if the distance to the end grows by more than the accuracy fraction, or
			// if the total path exceeds the length times (1+accuracy). For example, with a
			// 100-unit segment and accuracy 0.1, a path of 111 fails.
			if(currentDistance < previousDistance + (previousDistance*accuracy) && travelledDistance< totalDistance+(totalDistance*accuracy))
			{
				
				var tDistance = Vector3.Distance(currentPos, endPoint.transform.position);
				// With scaleMultiplier 2, arrival means being within 10 units of the end.
				if(tDistance<ENDPOINT_DISTANCE_THRESHOLD*scaleMultiplier)
					{
						return new bool []{true, true};
					} else {
						return new bool []{true, false};
					}
				
			} else {
				return new bool []{false, false};
			}
		}
	}

}
