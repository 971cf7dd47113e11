/*
 * Common base type for analytics payloads, derived from the logging payload type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using CYDAVIK.Logging.V1;

namespace CYDAVIK.Analytics.V1
{
	public class AnalyticsPayload : LogEventPayload
	{
		public AnalyticsPayload ()
		{
			
		}
	}
}
