/*
 * Base of every web-service reply read with Json.NET; a reply that carries a session token at its
 * top level fills m_token.
 */
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
    public class WebServicesResponse
    {
        [JsonProperty("token")]
        public string m_token;
    }
}
