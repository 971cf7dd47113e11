/*
 * Command that carries the user data model obtained after the webview step; MWSDataCache reacts to
 * it by requesting animal data.
 */
using UnityEngine;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.Core.Synapse.V1;

public class UnityWebviewValidatedSC : SynapseCommand
{
    public UserDataModel userDataPayloadAfterWebview;

    public UnityWebviewValidatedSC(UserDataModel payloadToSend)
    {
        userDataPayloadAfterWebview = payloadToSend;
    }
}
