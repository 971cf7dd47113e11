/*
 * Payload with no data of its own, routed by its type alone.
 */
namespace CYDAVIK.Analytics.V1
{
	public class AnalyticsActivitiesPayload :AnalyticsPayload
	{
		public AnalyticsActivitiesPayload ()
		{
		
		}
	}
}
