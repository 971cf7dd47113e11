/*
 * Generic service response read with Json.NET: a success flag, a payload of type T, and a layout
 * dictionary that starts empty, so a reply without "layout" still leaves it non-null.
 */
namespace CYDAVIK.WebServices.V1
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class ResourceEnumerateResponse<T> : WebServicesResponse
    {
        [JsonProperty("success")]
        public bool m_success;

        [JsonProperty("payload")]
        public T m_payload;

        [JsonProperty("layout")]
        [JsonConverter(typeof(ObjectOrEmptyArrayConverter<Dictionary<string, object>>))]
        public Dictionary<string, object> m_layout = new Dictionary<string, object>();
    }
}
