/*
 * The kind of an AnalyticsBasicPayload event: a page view, a link click, or the app being minimized
 * or closed.
 */
namespace CYDAVIK.Analytics.V1
{
	public enum AnalyticsEventTypeEnum
	{
		NONE,
		VIEW,
		CLICK,
		MINIMIZE,
		CLOSE
	}
}
