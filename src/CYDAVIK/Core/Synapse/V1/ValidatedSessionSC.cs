/*
 * Sent by AppSessionManager after the server validates a session, carrying the user data model
 * from that validation response.
 */
using CYDAVIK.DalneTia.Models.UserDataPayload;
using LitJson;
using UnityEngine;

namespace CYDAVIK.Core.Synapse.V1
{
    public class ValidatedSessionSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<ValidatedSessionSC> { }

        public UserDataModel userDataPayload;

        public ValidatedSessionSC(UserDataModel payload)
        {
            userDataPayload = payload;
        }
    }
}
