/*
 * Play-count response: a success flag and a "payload" map from string keys to integer counts,
 * starting empty.
 */
using System.Collections.Generic;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.WebServices.V1
{
	public class GetPlaysCYDAVIKWebServicesResponse : WebServicesResponse
	{
		[Newtonsoft.Json.JsonProperty("success")]
		public bool m_success;
		[Newtonsoft.Json.JsonProperty("payload")]
		public Dictionary<string, int> m_payload = new Dictionary<string, int>();
	}
}
