/*
 * Forwards analytics payloads to AnalyticsTranslator according to their exact runtime type, and
 * logs minimize and close events from Unity's application callbacks. A single scene instance is
 * reached through a lazily found static property.
 */
using UnityEngine;

using CYDAVIK.Logging.V1;

namespace CYDAVIK.Analytics.V1
{
	public class AnalyticsReceiver : MonoBehaviour
	{
		private static AnalyticsReceiver m_instance;
		public static AnalyticsReceiver instance{
			get{ 
				// The scene is searched only while the cached reference is null, so a missing
				// instance triggers a new search on every access.
				if (m_instance == null)
					m_instance = FindObjectOfType<AnalyticsReceiver> ();
				return m_instance;
			}
		}
		public void LogEvent (AnalyticsPayload payload, System.Action onComplete = null)
		{
			var type = payload.GetType ();
			// This is an exact type comparison, so subclasses of these payloads and the plain base
			// payload match no branch and are not translated, yet onComplete still runs.
			if (type == typeof(AnalyticsBasicPayload)) {
				AnalyticsTranslator.instance.Translate ((AnalyticsBasicPayload)payload);
			} else if (type == typeof(AnalyticsActivitiesPayload)) {
				AnalyticsTranslator.instance.Translate ((AnalyticsActivitiesPayload)payload);
			} else if (type == typeof(AnalyticsCustomPayload)) {
				AnalyticsTranslator.instance.Translate ((AnalyticsCustomPayload)payload);
			}
			if (onComplete != null)
				onComplete ();
		}

		private void OnApplicationPause (bool isMinimized)
		{
			// if Application is minimized, log an event
			if (isMinimized) {
				this.LogEvent(new AnalyticsBasicPayload(
					null,
					AnalyticsEventTypeEnum.MINIMIZE,
					false,false));
			}
		}
		
		private void OnApplicationQuit ()
		{
			// if Application was closed, log an event
			this.LogEvent(new AnalyticsBasicPayload(null,AnalyticsEventTypeEnum.CLOSE,false,false));
		}
	}
}
