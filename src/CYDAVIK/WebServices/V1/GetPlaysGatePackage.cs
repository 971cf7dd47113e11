using CYDAVIK.Core.V1.Frameworks.Serialization;
using UnityEngine;

namespace CYDAVIK.WebServices.V1
{
    /**
     * Gate package carrying a request id and the play counts response.
     **/
	public class GetPlaysGatePackage
	{
		[Newtonsoft.Json.JsonProperty("requestId")]
		public string m_requestId;
		[Newtonsoft.Json.JsonProperty("message")]
		public GetPlaysCYDAVIKWebServicesResponse m_response;
	}

}
