/*
 * Keeps a persistent host object for app-wide managers across scene loads. Start loads the local
 * config, tags the webview user agent and analytics with the app name and, in debug builds,
 * records a non-fatal Crashlytics entry. A few frames later it hooks webview load completion, so
 * that a failed load of any URL that is neither local nor a known API endpoint shows the offline
 * webview popup.
 */
using UnityEngine;
using System.Collections;

using CYDAVIK.Core.ConnectivityManager;
using CYDAVIK.Analytics.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.WebServices.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.DalneTia.UI;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.DalneTia.Debugger.V1;
using CYDAVIK.DalneTia.Facebook;
using CYDAVIK.DalneTia.IAP;
using CYDAVIK.DalneTia.UI.Popups;
using CYDAVIK.DalneTia.Webview;


/// <summary>
/// Unity adds each listed component to this GameObject, so all of them persist with it through
/// DontDestroyOnLoad.
/// </summary>
[RequireComponent(typeof(UserDataManager))]

[RequireComponent(typeof(SRDebuggerWrapper))]
[RequireComponent(typeof(IAPManager))]
[RequireComponent(typeof(UnityWebviewController))]
[RequireComponent(typeof(WindowsManager))]
[RequireComponent(typeof(ConstellationSessionManager))]
[RequireComponent(typeof(SceneLoader))]
[RequireComponent(typeof(FacebookManager))]
[RequireComponent(typeof(AnalyticsTranslator))]
[RequireComponent(typeof(LoadingIndicatorHandler))]
[RequireComponent(typeof(Transmitter))]
[RequireComponent(typeof(VideoController))]
[RequireComponent(typeof(WebServicesWrapper))]
[RequireComponent(typeof(WebServicesController))]

public class PersistentManager : MonoBehaviour {
	/// <summary>
	/// When true, every completed webview load is handled as a failure, which exercises the offline
	/// popup path.
	/// </summary>
	[SerializeField]
	protected bool m_testWebviewFailure = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        UtilsIOS.IgnoreMuteSwitch();
    }

    void Start()
    {

		CYDAVIK.Core.V1.AppData.AppData.LoadLocalConfigFile();

		UnityWebviewController.instance.AppendToUserAgentWithTag("appname:music video app");
    	AnalyticsTranslator.instance.SetAppName ("music video app");
        
		
		if( Debug.isDebugBuild)Fabric.Crashlytics.Crashlytics.RecordCustomException("Custom Non-fatal Log:", "AppInit Started", System.Environment.StackTrace);

        StartCoroutine(attachWebviewHandlers());
   }

    /// <summary>
    /// resourcePayload must already be set, since its m_apiEndpoints is read without a check. The
    /// match is exact on the whole key.
    /// </summary>
    private bool isRequiredUrl(string url){
        // Ignore local requests
        if (url.StartsWith("about"))
        {
            return false;
        }

        if (WebServicesWrapper.instance.resourcePayload.m_apiEndpoints.ContainsKey(url))
        {
            return false;
        }
        return true;
    }


    IEnumerator attachWebviewHandlers(){
      
        // Three end-of-frame waits delay hooking the webview; loads that finish before the handler
        // is attached are not seen.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Runs for every load completion for as long as this object lives.
        UnityWebviewController.instance.m_Webview.OnLoadComplete += delegate(UniWebView webView, bool success, string errorMessage) {  
            string requestedUrl = UnityWebviewController.instance.m_Webview.url;
            string currentUrl = UnityWebviewController.instance.m_Webview.currentUrl;
            
            Debug.Log("Loading complete. Current url: " + currentUrl + " requested url: " + requestedUrl);

            if (!success || m_testWebviewFailure)
            {
                Debug.Log("Load failed. Current url: " + currentUrl + " requested url: " + requestedUrl);

                // The decision uses the requested url, not currentUrl, so a redirect does not
                // change whether the popup appears.
                if (isRequiredUrl(UnityWebviewController.instance.m_Webview.url))
                {
                    Debug.Log("Showing offline popup. Current url: " + currentUrl + " requested url: " + requestedUrl);

                    OfflineWebview.show (requestedUrl);
                }

            }
        };    
    }
}
