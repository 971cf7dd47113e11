/*
 * Carries a named custom analytics event with string parameters and two force flags, all fixed at
 * construction.
 */
using System.Collections.Generic;
namespace CYDAVIK.Analytics.V1
{
	public class AnalyticsCustomPayload :AnalyticsPayload
	{
		public AnalyticsCustomPayload (Dictionary<string,string> param, string customEvent,bool force=false, bool forceDetails=false)
		{
			// Null parameters are replaced by an empty dictionary; otherwise the caller's
			// dictionary is stored as given, not copied.
			if (param == null) {
				this.m_parameters = new Dictionary<string,string> ();
			} else {
				this.m_parameters = param;
			}
			
			this.m_customEvent = customEvent;
			this.m_forceSend = force;
			this.m_forceSendDetails = forceDetails;
		}

		
		public Dictionary<string,string> m_parameters {
			get;
			private set;
			
		}

		public string m_customEvent {
			get;
			private set;
		}

		public bool m_forceSend {
			get;
			private set;
		}
		
		public bool m_forceSendDetails {
			get;
			private set;
		}
	}
}
