/*
 * Hides the webview and brings the game view back when a successful login is announced through
 * Synapse.
 */
using UnityEngine;
using LitJson;
using Ionic.Zip;
using UnityEngine.UI;
using Newtonsoft.Json;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.UserData;
using UnityEngine.SceneManagement;
using BribeRex.Scene.V1;
using BribeRex.AgeGateSwipe.V1;
using BribeRex;
using CYDAVIK.DalneTia;
using CYDAVIK.Analytics.V1;

public class GenericWebviewController : MonoBehaviour, CYDAVIK.Core.Synapse.V1.ISynapseListener<CYDAVIK.AppSession.V1.LoginSuccessSC>
{
    /// <summary>
    /// Ignores the command's contents; every LoginSuccessSC it receives triggers the same two
    /// steps.
    /// </summary>
    public void HandleSC(CYDAVIK.AppSession.V1.LoginSuccessSC command)
    {
        Transmitter.instance.Send(new LoadBlankAndHideWebviewSC());
        SceneMain.Show(false); // Bring back the game view back
    }
}
