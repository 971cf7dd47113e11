/*
 * Sent by AppSessionManager after a password login succeeds, carrying the returned user data
 * model, which listeners can only read.
 */
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

namespace CYDAVIK.AppSession.V1
{
    public class LoginSuccessSC : SynapseCommand
    {
        public UserDataModel LoginResponse { get; private set; }

        public LoginSuccessSC(UserDataModel loginResponse)
        {
            LoginResponse = loginResponse;
        }
    }
}
