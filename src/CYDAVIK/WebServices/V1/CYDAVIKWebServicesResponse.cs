/*
 * A generic response envelope that maps the JSON fields "success" and "payload" to typed fields.
 */
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
	public class CYDAVIKWebServicesResponse< T > : WebServicesResponse
	{

		[ JsonProperty("success") ]
		public bool m_success;

		[ JsonProperty ("payload") ]
		public T m_payload;

	}

}
