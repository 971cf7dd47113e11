/*
 * Reply of member_revalidate: whether the saved session is still good, a fresh token when the
 * server issued one, and the signed-in user's data.
 */
using CYDAVIK.DalneTia.Models.UserDataPayload;
using Newtonsoft.Json;

namespace CYDAVIK.WebServices.V1
{
    public class SessionValidationResponse : WebServicesResponse
    {
        [JsonProperty("success")]
        public bool success;

        [JsonProperty("payload")]
        public UserDataModel userDataPayload;
    }
}
