using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections;
using System;

namespace CYDAVIK.Analytics.V1
{
	// Base class that just holds payload properties and derives from LogEventPayload, useful if you need
	// to create your own event payload properties that don't necessarily require a member Id
	public class BaseEventLogPayload : Logging.V1.LogEventPayload
	{
		[JsonProperty("standard_user_agent")]
		public string m_defaultUserAgent = String.Empty;
		
		[JsonProperty("page_info_key")]
		public string m_pageDetailWebview;

		[JsonProperty("page_info_value")]
		public string m_pageDetail;

		[JsonProperty("app_name")]
		public string m_appName = String.Empty;

		[JsonProperty("track_cookie")]
		public string m_trackCookie;

		[JsonProperty("kvp")]
		public Dictionary<string, string> m_kvp;

		[JsonProperty("user_agent")]
		public string m_userAgent;

		[JsonProperty("connection_status")]
		public string m_connectionStatus = String.Empty;

		[JsonProperty("code_base")]
		public string m_codeBase;

		[JsonProperty("area")]
		public string m_area;

		[JsonProperty("time")]
		public double m_time;
	}

	// Meant to be added as the payload for LogData instances.  This acts as a container of all the additional properties
	// that may be needed to send to the server.
	public class EventLogPayload : BaseEventLogPayload
	{
		[JsonProperty("master_account_member_id")]
		public string m_masterAccountMemberId;

		[JsonProperty("subject")]
		public string m_subject;

		[JsonProperty("content_grade_level")]
		public string m_contentGradeLevel;

		[JsonProperty("url")]
		public string m_url;

		[JsonProperty("member_id")]
		public string m_memberId;
	}

	/// <summary>
	/// Comparer for EventLogPayload times.
	/// </summary>
	public class EventLogPayloadComparer : IComparer<EventLogPayload>
	{
		public int Compare(EventLogPayload x, EventLogPayload y)
		{
			if (Object.ReferenceEquals(x, y))
			{
				return 0;
			}
			return x.m_time.CompareTo(y.m_time);
		}
	}
};
