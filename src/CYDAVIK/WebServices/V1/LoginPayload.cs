using UnityEngine;
using Newtonsoft.Json;
using Payloads = CYDAVIK.WebServices.V1;

namespace CYDAVIK.WebServices.V1
{
    /// <summary>
    /// Class to Serialize Login Response Payload
    /// </summary>
    public class LoginPayload : Payload
    {
        #region Fields

        [JsonProperty("token")]
        public string m_token;

        #endregion
    }
}
