/*
 * Base of the payload models of the web-service replies. A refused request carries its reason in
 * "error": a numeric code and a message.
 */
using System;
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
    [Serializable]
    public class Payload
    {
        [JsonProperty("error")]
        public PayloadError m_error;
    }

    [Serializable]
    public class PayloadError
    {
        [JsonProperty("code")]
        public int m_code;

        [JsonProperty("message")]
        public string m_message;
    }
}
