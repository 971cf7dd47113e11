using CYDAVIK.Core.V1;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.AppSession.V1
{
	/**
	* @class MemberMigrateLogin
	*      
	* @brief The response class for MemberMigrateLogin requests of the MemberServices
	*/
	public class MemberMigrateLogin : WebServicesResponse
	{
		[Newtonsoft.Json.JsonProperty("success")]
		public bool success;

		[Newtonsoft.Json.JsonProperty("login_info")]
		public LoginInfo m_loginInfo;
	}

	/**
	* @class LoginInfo
	*      
	* @brief Auto login info
	*/
	public class LoginInfo
	{
		[Newtonsoft.Json.JsonProperty("token")]
		public string m_token;
		[Newtonsoft.Json.JsonProperty("content_hash")]
		public string m_contentHash;
	}
}
