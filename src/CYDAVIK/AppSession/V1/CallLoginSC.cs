/*
 * Carries the login and password that AppSessionManager sends as the member_login argument array.
 */
using CYDAVIK.Core.Synapse.V1;

namespace CYDAVIK.AppSession.V1
{
    public class CallLoginSC : SynapseCommand
    {
        public string Login;
        public string Password;

        public CallLoginSC(string login, string password)
        {
            this.Login = login;
            this.Password = password;
        }
    }
}
