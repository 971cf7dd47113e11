/*
 * Holds the current user data and resource payload; AppSessionManager replaces it on restore and
 * logout.
 */
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.ResourceEnumerate;

namespace CYDAVIK.AppSession
{
    public class SessionData
    {
        public UserDataModel loginData;
        public ResourceEnumerateDataPayload resourceData;
    }
}
