/*
 * JSON payload that lists animal names under animal_info. The list starts empty, so a missing key
 * leaves an empty list rather than null.
 */
using System.Collections.Generic;
using CYDAVIK.Classroom.V1;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CYDAVIK.WebServices.V1
{
    public class AnimalEnumeratePayload : Payload
    {
        [JsonProperty("animal_info")]
        public List<string> m_assets = new List<string>();
    }
}
