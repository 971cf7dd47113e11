using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.UserData;

namespace CYDAVIK.AppSession.V1
{
	/**
	 * Response from the 'member_get_valid_login' expected from the server (network login).
	 **/
	public class LoginValidationResponse : WebServicesResponse
    {
		[Newtonsoft.Json.JsonProperty("success")]
        public bool success;  
		[Newtonsoft.Json.JsonProperty("payload")]
		public UserDataManager userDataPayload;
    }
}
