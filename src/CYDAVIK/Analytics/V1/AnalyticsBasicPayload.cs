/*
 * Carries a built-in analytics event type, its string parameters and two force flags, all set once
 * in the constructor and read-only afterwards.
 */
using System.Collections.Generic;

namespace CYDAVIK.Analytics.V1
{
	public class AnalyticsBasicPayload :AnalyticsPayload
	{
		public AnalyticsBasicPayload (
			Dictionary<string,string> param,
			AnalyticsEventTypeEnum type=AnalyticsEventTypeEnum.NONE,
			bool force =false,
			bool forceDetails=false)
		{
			
			// A null dictionary becomes an empty one, so parameters is never null; a supplied
			// dictionary is stored by reference, so later changes to it show through.
			if (param == null) {
				this.parameters = new Dictionary<string,string> ();
			} else {
				this.parameters = param;
			}
			
			this.eventType = type;
			this.forceSend = force;
			this.forceSendDetails = forceDetails;
		}

		public Dictionary<string,string> parameters {
			get;
			private set;
		}

		public AnalyticsEventTypeEnum eventType {
			get;
			private set;
		}

		public bool forceSend {
			get;
			private set;
		}

		public bool forceSendDetails {
			get;
			private set;
		}

	}
}
