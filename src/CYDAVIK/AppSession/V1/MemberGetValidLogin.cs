using CYDAVIK.Core.V1;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.AppSession.V1
{
	/**
	* @class MemberGetValidLogin
	*      
	* @brief The response class for MemberGetValidLogin requests of the MemberServices
	*/
	public class MemberGetValidLogin : WebServicesResponse
	{
		
	}
}
