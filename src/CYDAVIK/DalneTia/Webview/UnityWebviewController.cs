/*
 * Drives one persistent embedded web view that outlives scene loads. It loads site pages, offline
 * content or a blank page when Synapse commands arrive, and shows or hides the view around popups,
 * app pauses and load events. Start creates the view and loads about:blank; the first load
 * completion runs SetInitializationParameters, which installs the user agent, redirect list,
 * redirect controller and loading-indicator hooks, then raises m_persistentInitialized. Every
 * loading coroutine waits on that flag, and m_webviewLoadingCR holds the single active load so a
 * newer request stops the older one. m_persistentSatus records whether the view is meant to be
 * visible, and popup, resume and back-button handling all consult it.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.DalneTia.Webview.Components;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Analytics.V1;
using CYDAVIK.ResourceEnumerate;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.UI.V1;
using Newtonsoft.Json;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.DalneTia.Webview
{
	/// <summary>
	/// Unity adds an AppCallParser to this object along with this component. m_appCallParser is
	/// only read here, never assigned, so its reference comes from serialized data.
	/// </summary>
	[RequireComponent(typeof(AppCallParser))]
	public class UnityWebviewController : MonoBehaviour, ISynapseListener<ResourceEnumerateSC>, ISynapseListener<LoginSuccessSC>, LogoutSC.IListener, PopupInstantiatedSC.IListener, PopupsDestroyedSC.IListener, LoadWebviewSceneSC.IListener,
		LoadWebviewPopupSC.IListener, LoadBlankAndHideWebviewSC.IListener, LoadOfflineContentWebview.IListener, ValidatedSessionSC.IListener, SetWebviewCookieSC.IListener, IAPPurchaseSucceedSC.IListener
	{
		/// <summary>
		/// Name of the GameObject created in Start. It is marked DontDestroyOnLoad so the view
		/// survives every scene change.
		/// </summary>
		public const string PERSISTENT_WEBVIEW_CONTAINER = "EmptyWebviewContainerPersistent";
		public const string WEBVIEW_TO_SITE_AUDIO_TEMPLATE = "WebviewToSiteAudioMessage(";
		public const string WEBVIEW_TRACK_COOKIE = "track";
		private const string SCENES_MAP_PATH = "Config/SceneMapping";
		private const string UNITY_UA_TAG = "UNITY";
		private const int KEYCODE_BACK = 4;
		/// <summary>
		/// Singleton set in Awake; a second controller removes itself.
		/// </summary>
		public static UnityWebviewController instance;
		/// <summary>
		/// Cookie domain derived in HandleSC(ResourceEnumerateSC), falling back to
		/// AppData.ServerURI. The track and pageArea cookies are written to it.
		/// </summary>
		public static string m_primaryDomain = null;
		/// <summary>
		/// Absolute URLs built from the scene map keys. SetUrlRedirections rebuilds this list from
		/// scratch on every call.
		/// </summary>
		public static List<string> m_urlRedirections = null;
		public UnityWebview m_Webview;
		public bool autoShowWhenLoadComplete {get; set;}
		public string userAgent {get{return m_Webview.userAgent;}}
		public string p_log {get{ return m_Webview.GetCookie(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl), "plog");}}
		public string u_log {get{ return m_Webview.GetCookie(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl), "ulog");}}
		/// <summary>
		/// Set by SetWebviewCookieSC and passed as the continueTo value on every later scene load;
		/// nothing here clears it.
		/// </summary>
		private string m_continueToCookie {get; set;}
		private const string UNITY_UA_APPENDFORDEBUG = "Mozilla/5.0 (iPhone; CPU iPhone OS 8_4_1 like Mac OS X) AppleWebKit/600.1.4 (KHTML, like Gecko) Mobile/";
		/// <summary>
		/// Becomes true only once the first about:blank load has completed. LoadUrlCR and the blank
		/// and offline coroutines spin on it.
		/// </summary>
		[HideInInspector] public bool m_persistentInitialized = false;
		public string iap_memberId = "";
		public string m_trackCookie = null;
		public AppCallParser m_appCallParser = null;
		protected bool m_offline = false;
		private bool m_webviewAlreadyCreated = false;
		/// <summary>
		/// Handed to SceneLoader during initialization, together with m_sectionedUrls.
		/// </summary>
		private List<string> m_stackResetScenes = new List<string>(){"NonMemberHomePage"};
		private Dictionary<string, int> m_sectionedUrls = new Dictionary<string, int>(){{"/html5/abc/storybooks", 1}};
		private WebviewRedirectController m_redirectController = null;
		/// <summary>
		/// Handle of the active loading coroutine, or null when idle; isLoading reports on it.
		/// </summary>
		private Coroutine m_webviewLoadingCR = null;
		/// <summary>
		/// One-shot callbacks queued by LoadWebviewSceneSC. It starts as an empty delegate so
		/// invoking it never hits null.
		/// </summary>
		private System.Action m_onLoadComplete = delegate {};
		/// <summary>
		/// URL at which audio memory was last released, so repeated load-begin events for the same
		/// page release it only once.
		/// </summary>
		private string m_urlOfLastClearAudio = string.Empty;
		/// <summary>
		/// Intended visibility, kept apart from whether the native view is shown at this moment.
		/// Popups hide the view without changing this value.
		/// </summary>
		private WebviewStatus m_persistentSatus = WebviewStatus.Hidden;
		private string m_appSpecificTag = string.Empty;
		/// <summary>
		/// Relative URL of the last LoadUrlCR request and whether a pause interrupted its load.
		/// ResetReloadURL clears both on every load completion.
		/// </summary>
		private string m_reloadURL = string.Empty;
		private bool m_loadingInterrupted = false;
		public bool isLoading{get{return (m_webviewLoadingCR != null);}}

		void Awake()
		{
			// Destroy(this) removes only this component, leaving the earlier instance's object
			// intact.
			if(instance != null && instance != this)
			{
				Debug.LogWarning("UnityWebviewController already exists on game-object " + instance.gameObject.name + ". Deleting redundant controller on game-object " + gameObject.name);
				Destroy(this);
				return;
			}
			Debug.Log("UnityWebviewController: Instanced.");
			instance = this;
			if(gameObject.GetComponent<WebviewEventDispatcher>() == null)
				gameObject.AddComponent<WebviewEventDispatcher>();
			// All autorotation is disabled before switching to AutoRotation. This holds the
			// current orientation until Start chooses portrait or landscape.
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		IEnumerator Start()
		{	
			if(AnalyticsTranslator.instance != null)
				AnalyticsTranslator.instance.OnNativePageAreaUpdated += OnNativePageAreaUpdated;
			
			// Publishes the back-button predicate so other listeners can ask whether Unity or the
			// page should handle back.
			Transmitter.instance.Send(new WebviewCanGoBackSC(IsValidUnityBackButton));

			// Waits one frame before changing orientation.
			yield return null;
		

			if(QualityManager.GetDeviceType() == HandheldType.PHONE) {
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = false;
				StartCoroutine(SetToPortrait());
			}else{
				StartCoroutine(SetToLandscape());
			}
			
			StartCoroutine(ExtractAndroidOfflineAssets());


			// Creates the persistent view at most once per controller.
			if(!m_webviewAlreadyCreated)
			{
				m_webviewAlreadyCreated = true;
				//Create new Webview
				GameObject containerGO = new GameObject(PERSISTENT_WEBVIEW_CONTAINER);
				DontDestroyOnLoad(containerGO);
				if(containerGO.GetComponent<UnityWebview>() == null){
					m_Webview = containerGO.AddComponent<UnityWebview>();
					m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
					autoShowWhenLoadComplete = false;
					m_persistentSatus = WebviewStatus.Hidden;
					//Android only
					m_Webview.backButtonEnable = false;
					// OnLoadComplete handlers run in subscription order.
					// SetInitializationParameters removes itself after its first call, while the
					// callback and reload-reset handlers keep running for every load.
					m_Webview.OnLoadBegin += ClearAudio;
					m_Webview.OnLoadComplete += SetInitializationParameters;
					m_Webview.OnLoadComplete += FireOnLoadCompleteCallback;
					m_Webview.OnLoadComplete += ResetReloadURL;
					m_Webview.OnReceivedMessage += OnReceivedMessage;
					m_Webview.OnReceivedKeyCode += OnWebviewKeyDown;
					// Loading about:blank is what produces the first OnLoadComplete, and that
					// event drives initialization.
					m_Webview.Load("about:blank");
				}
			}
			// Shares the view's current user agent with the web services and analytics layers.
			WebServicesWrapper.instance.SetUserAgent(userAgent);
			AnalyticsTranslator.instance.SetUserAgent(userAgent);
		}

		IEnumerator SetToPortrait()
		{
			// Reassigns the orientation every frame until the platform reports Portrait.
			while (Screen.orientation != ScreenOrientation.Portrait) {
				Screen.orientation = ScreenOrientation.Portrait;
				yield return null;
			}
		}

		IEnumerator SetToLandscape()
		{
			// Follows the physical device side when it is held in landscape, otherwise uses
			// LandscapeLeft; a flat or portrait device therefore lands on LandscapeLeft.
			if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.Landscape)
			{
				if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
				else if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
				else
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
			}
			// Landscape-only autorotation is enabled one frame later and AutoRotation a frame
			// after that. The app can then turn between the two landscape sides only.
			yield return null;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			yield return null;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		IEnumerator ExtractAndroidOfflineAssets()
		{
			// The text asset is a JSON index of relative file names. Each name N is copied from
			// streamingAssets "/OfflineContent/offline"+N to persistentDataPath
			// "/OfflineContent"+N; for example "/img/a.png" becomes
			// ".../OfflineContent/img/a.png".
			TextAsset offlineContent = Resources.Load("offlineAndroidFiles") as TextAsset;
			
			if(offlineContent != null)
			{
				List<string> m_filenames = JsonConvert.DeserializeObject<OfflineContentContainer>(offlineContent.text).filenames;
				foreach(var fileName in m_filenames)
				{
					string sourcePath = Application.streamingAssetsPath + "/OfflineContent/offline" + fileName;
					string destinationPath = Application.persistentDataPath + "/OfflineContent" + fileName;
					
					// WWW is used because Android streaming assets live inside the package and
					// cannot be read with System.IO. Files are copied one per yield.
					WWW data = new WWW(sourcePath);
					yield return data;
					
					if (string.IsNullOrEmpty(data.error))
					{
						string currDirectory = Path.GetDirectoryName(destinationPath);
						// Creates any missing subfolder so WriteAllBytes does not fail on nested
						// paths.
						if(!Directory.Exists(currDirectory))
						{
							Debug.LogWarning("UnityWebviewController: Directory does not exist for this file. Creating new directory: " + currDirectory);
							Directory.CreateDirectory(currDirectory);
						}

						File.WriteAllBytes(destinationPath, data.bytes);
						
					}else{
						// A missing file is logged and skipped; the loop carries on with the
						// remaining names.
						Debug.LogError("UnityWebviewController: Could not find offline content at: " + sourcePath + ". Do you need to regenerate offline content file index?");
					}
					data.Dispose();
				}
				Debug.Log("UnityWebviewController: Offline content extracted.");
			}else{
				Debug.LogError("UnityWebviewController: Offline content file index not found.");
			}
		}
		
		private void SetInitializationParameters(UniWebView webview, bool success, string parameters)
		{
			// Unsubscribing makes this body run on the first load completion only.
			m_Webview.OnLoadComplete -= SetInitializationParameters;
			Debug.Log("UnityWebviewController: about:blank loaded. Setting initialization params.");

			AnalyticsTranslator.instance.SetDefaultUserAgent(userAgent);
			SetInitialUserAgent();
			SetUrlRedirections();

			if(m_redirectController == null)
				m_redirectController = gameObject.AddComponent<WebviewRedirectController>();
			SceneLoader.instance.AddToStackResetScenes(m_stackResetScenes);
			SceneLoader.instance.AddToSectionedUrls(m_sectionedUrls);

			CheckClearOldCookies();
			// The loading indicator is hooked up only now, so the initial blank load never shows
			// it.
			m_Webview.OnLoadBegin += ShowLoadingIndicator;
			m_Webview.OnLoadComplete += HideLoadingIndicator;
			m_persistentInitialized = true;
		}

		private void ResetReloadURL(UniWebView webview, bool success, string parameters)
		{
			m_reloadURL = string.Empty;
			m_loadingInterrupted = false;
		}

		private void SetInitialUserAgent()
		{
			// Guards against appending the fields twice. The tag must be added through
			// AppendToUserAgentWithTag before the first load completes to appear here; otherwise
			// its pipe-delimited field is empty.
			if(m_Webview.userAgent.Contains (UNITY_UA_TAG)) {
				Debug.LogWarning ("UnityWebviewController: User-agent already contains Unity tag. Skipping setting initial user agent.");
				return;
			}

			string origUserAgent = string.Empty;
			origUserAgent = m_Webview.userAgent;
			origUserAgent += "|UNITY_ANDROID";
			origUserAgent = origUserAgent + "|"+m_appSpecificTag;
			origUserAgent = origUserAgent + "|appversion:" + AppData.AppVersion;

			origUserAgent = origUserAgent + "|store:" + EnumStoreString.StringForAnalytics( AppData.Store );
			origUserAgent = origUserAgent + "|Connection Type:wifi";
			origUserAgent = origUserAgent + "|Device Name:" + QualityManager.GetRealDeviceName();
			origUserAgent = origUserAgent + "|Aspect Ratio:W"+ Screen.width.ToString() +"H"+Screen.height.ToString();
			origUserAgent = origUserAgent + "|scrn-size:"+ Screen.width.ToString() +"x"+Screen.height.ToString();
			origUserAgent = origUserAgent + "|scrn-sizeDIP:"+ UniWebViewHelper.screenWidth.ToString() +"x"+UniWebViewHelper.screenHeight.ToString();
			
			float widthInDips;
			float heightInDips;
			
			if(QualityManager.GetDeviceType() == HandheldType.PHONE) {
				widthInDips = Screen.width;
				heightInDips = Screen.height;
			}else{
				widthInDips = Screen.width;
				heightInDips = Screen.height;
			}

			// Converts pixels to density-independent units by dividing by the display density and
			// rounding; 1080x1920 at density 3 gives 360x640.
			origUserAgent = origUserAgent + "|ctnt-size:"+ (Mathf.RoundToInt(widthInDips / DisplayMetricsAndroid.density)).ToString() +"x"+ (Mathf.RoundToInt(heightInDips / DisplayMetricsAndroid.density)).ToString();			
			origUserAgent = origUserAgent + "|ctnt-sizeDIP:"+ (Mathf.RoundToInt(widthInDips / DisplayMetricsAndroid.density)).ToString() +"x"+ (Mathf.RoundToInt(heightInDips / DisplayMetricsAndroid.density)).ToString();			

			Debug.Log ("UnityWebviewController: Attempting to set initial user agent: " + origUserAgent);
			m_Webview.SetUserAgent(origUserAgent);
		}

		public void AppendToUserAgentWithTag(string appTag)
		{
			// Null or empty tags are ignored, keeping the previous tag.
			if (!string.IsNullOrEmpty (appTag)) {
				m_appSpecificTag = appTag;
			}
		}

		private void SetUrlRedirections()
		{
			Debug.Log("UnityWebviewController: Setting up url-redirections.");
			Dictionary<string, string> scenes = new Dictionary<string, string>();

			// A missing map leaves the dictionary empty, so an empty list is written to the native
			// side.
			TextAsset scenesJsonFile = Resources.Load(SCENES_MAP_PATH) as TextAsset;
			if(scenesJsonFile == null)
				Debug.LogWarning("No json file for scenes was found.");
			else
				scenes = JsonConvert.DeserializeObject<ScenesContainer>(scenesJsonFile.text).scenes;
			
			m_urlRedirections = new List<string>();
			
			foreach(var item in scenes)
			{
				// Only path keys ("/...") or fragment keys ("#...") become redirections. For
				// example, "/home" becomes ServerURI+"/home", and duplicates are added once.
				if(!(item.Key.StartsWith("/") || item.Key.StartsWith("#")))
					continue;
				
				if(!m_urlRedirections.Contains(AppData.ServerURI+item.Key))
					m_urlRedirections.Add(AppData.ServerURI+item.Key);
			}
			
			Debug.Log("UnityWebviewController: Writing url-redirections to native end.");
			// The native list is reset first, so repeated calls replace the list rather than grow
			// it.
			m_Webview.InitList();
			foreach(var url in m_urlRedirections)
			{
				m_Webview.AddToList(url);
			}
		}

		public void HandleSC(LoginSuccessSC command)
		{
			// The session handler is created lazily. If one already exists, this controller does
			// not forward the command.
			if(UnityWebviewSessionHandler.instance == null)
				StartCoroutine(YieldForWebviewSessionHandler(command));
		}

		public void HandleSC(ValidatedSessionSC command)
		{
			if(UnityWebviewSessionHandler.instance == null)
				StartCoroutine(YieldForWebviewSessionHandler(command));
		}

		public void HandleSC(PopupInstantiatedSC command)
		{
			// Hides without touching m_persistentSatus, so PopupsDestroyedSC can bring the view
			// back.
			if(m_Webview != null && !m_Webview.IsHidden())
				m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}

		public void HandleSC(PopupsDestroyedSC command)
		{
			// Shows the view again only when no popup remains and the status says it should be
			// visible.
			if(!WindowsManager.instance.IsThereAnyPopupOpen && ShouldWebviewCurrentlyBeVisible())
				m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}
		
		IEnumerator YieldForWebviewSessionHandler(LoginSuccessSC command)
		{
			Debug.Log("UnityWebviewController: Creating UnityWebviewSessionHandler component.");
			UnityWebviewSessionHandler sessionHandler = gameObject.AddComponent<UnityWebviewSessionHandler>();
			// Waiting two frames lets the freshly added component run its Start before it receives
			// the command.
			yield return null;
			yield return null;
			sessionHandler.HandleSC(command);
		}

		IEnumerator YieldForWebviewSessionHandler(ValidatedSessionSC command)
		{
			Debug.Log("UnityWebviewController: Creating UnityWebviewSessionHandler component.");
			UnityWebviewSessionHandler sessionHandler = gameObject.AddComponent<UnityWebviewSessionHandler>();
			yield return null;
			yield return null;
			sessionHandler.HandleSC(command);
		}

		public void HandleSC(ResourceEnumerateSC command)
		{
			Debug.Log("track cookie from handleSC on UnityWebviewController set to "+command.resourceData.m_trackerCookie.m_value);
			// GetMainCookieDomain returns null for a URL with no dot, hence the fallback.
			m_primaryDomain = GetMainCookieDomain(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl));
			if(m_primaryDomain == null) {
				m_primaryDomain = AppData.ServerURI;
			}
			m_trackCookie = command.resourceData.m_trackerCookie.m_value;
			SetTrackingCookie();
			// Before initialization the list is built by SetInitializationParameters, so it is
			// rebuilt here only afterwards.
			if(UnityWebviewController.instance != null && m_persistentInitialized)
				SetUrlRedirections();
		}

		private void SetTrackingCookie()
		{
			// An empty track value leaves the cookie unset.
			if(!string.IsNullOrEmpty(m_trackCookie)) {
				Debug.Log("track cookie from enumerate is " + m_trackCookie);
				m_Webview.SetCookie(m_primaryDomain, WEBVIEW_TRACK_COOKIE, m_trackCookie, m_primaryDomain);
			}else{
				Debug.Log("track cookie from enumerate is null and set to " + m_trackCookie);
			}
		}

		private void CheckClearOldCookies()
		{
			// The flag is consumed, so cookies are cleaned at most once per request from the
			// session manager.
			if(AppSessionManager.instance.ConsumeShouldClearCookies()){
				m_Webview.CleanCookie();
			}
		}

		public void HandleSC(LoadBlankAndHideWebviewSC command)
		{
			// Stops any earlier load so only the latest request runs to completion.
			if(m_webviewLoadingCR != null) 
				StopCoroutine(m_webviewLoadingCR);
			m_webviewLoadingCR = StartCoroutine(LoadBlankAndHideWebviewSC_CR());
		}
		
		IEnumerator LoadBlankAndHideWebviewSC_CR()
		{
			while(!m_persistentInitialized)
			{
				Debug.LogWarning("UnityWebviewController: Persistent webview has not been initialized yet. Waiting to complete initialization.");
				yield return null;
			} 

			if(AnalyticsTranslator.instance != null)
				AnalyticsTranslator.instance.SetWebviewHidden (true);

			// Already blank and hidden: no reload, the handle is just cleared after a frame.
			if(m_Webview.currentUrl == "about:blank" && m_Webview.IsHidden())
			{
				yield return null;
				m_webviewLoadingCR = null;
				yield break;
			}
			
			Debug.Log("UnityWebviewController: Loading blank webview. Webview should be hidden once blank is completed to load.");
			StopCoroutine("EditorUrlChecker");
			// With auto-show off, HideLoadingIndicator hides the view once about:blank finishes
			// loading instead of showing it.
			autoShowWhenLoadComplete = false;
			m_persistentSatus = WebviewStatus.Hidden;
			m_Webview.Load("about:blank");
			UnityAudioPlayerController.instance.WebviewReleaseAudioMemory();
			yield return null;
			m_webviewLoadingCR = null;
		}

		public void HandleSC(LoadOfflineContentWebview command)
		{
			if(m_webviewLoadingCR != null) 
				StopCoroutine(m_webviewLoadingCR);
			m_webviewLoadingCR = StartCoroutine(LoadOfflineContentWebview_CR());
			// m_offline is set after StartCoroutine returns, and the coroutine clears it again
			// after its first wait.
			m_offline = true;
			StartCoroutine(SetToLandscape());
		}

		IEnumerator LoadOfflineContentWebview_CR()
		{
			while(!m_persistentInitialized)
			{
				Debug.LogWarning("UnityWebviewController: Persistent webview has not been initialized yet. Waiting to complete initialization.");
				yield return null;
			} 

			Transmitter.instance.Send(new ChangeShellPanelSC(true));
			// A short wait after the shell panel change, before insets are updated.
			yield return new WaitForSeconds(0.1f);
			UpdateInsets();
			m_offline = false;

			// Deactivates the children of the object named PersistentContainer so only the offline
			// view is on screen.
			GameObject persistentContainer = GameObject.Find("PersistentContainer");
			if(persistentContainer != null){
				foreach(Transform child in persistentContainer.transform)
					child.gameObject.SetActive(false);
			}
			
			UnityEngine.SceneManagement.SceneManager.LoadScene("GenericEmptyWebview");
			SceneLoader.instance.ClearActionStack();
			
			Debug.Log("UnityWebviewController: Showing offline content.");
			StopCoroutine("EditorUrlChecker");
			m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
			// Points at the offline.html that ExtractAndroidOfflineAssets writes under
			// persistentDataPath.
			m_Webview.url = "file://" + Application.persistentDataPath + "/OfflineContent/offline.html";
			autoShowWhenLoadComplete = true;
			m_persistentSatus = WebviewStatus.WebviewSceneVisible;
			m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
			yield return null;
			// Load() with no argument loads the url assigned above, one frame after the view is
			// shown.
			m_Webview.Load();
			m_webviewLoadingCR = null;
		}

		public void HandleSC(LoadWebviewPopupSC command)
		{

			Debug.Log("UnityWebviewController: Received LoadWebviewPopupSC command. Loading webview popup in webview.");
			if(string.IsNullOrEmpty(command.popupUrl))
			{
				Debug.LogError("UnityWebviewController: URL passed to webview popup is null or empty.");
				return;
			}
			
			// The status is set before loading so that popup and resume handling treat the popup
			// page as visible.
			SetWebviewStatus (WebviewStatus.WebviewPopupVisible);
			LoadPartialUrl(command.popupUrl);

		}

		public void HandleSC(LoadWebviewSceneSC command)
		{
			Debug.Log("UnityWebviewController: Received LoadWebviewSceneSC command. Loading url in webview.");
			Debug.Log("UnityWebviewController: Waiting for the redirection-controller to be added.");
			StartCoroutine(WaitForRedirectControllerThenFinish(command));
		}
		
		IEnumerator WaitForRedirectControllerThenFinish(LoadWebviewSceneSC command)
		{
			// The redirect controller is added during initialization, so this also waits for the
			// persistent view to be ready.
			while(m_redirectController == null)
				yield return null;
			
			// Clears the last raw message so the redirect controller will accept the same redirect
			// again.
			m_redirectController.m_prevRawMessage = string.Empty;

			if(string.IsNullOrEmpty(command.sceneName))
			{
				Debug.LogError("UnityWebviewController: URL passed to webview is null or empty.");
				yield break;
			}

			// Queued callbacks fire on the next load completion and are then dropped.
			if(command.OnComplete != null)
				m_onLoadComplete += command.OnComplete;
			
			UnityEngine.SceneManagement.SceneManager.LoadScene("GenericEmptyWebview");
			SetWebviewStatus (WebviewStatus.WebviewSceneVisible);
			LoadPartialUrl(command.sceneName, m_continueToCookie);
			Transmitter.instance.Send(new ChangeAudioRulesSC(new WebviewAudioRules()));
		}

		private void LoadPartialUrl(string inUrl, string continueToUrl = null)
		{
			// A request equal to the current URL only re-shows the view, without reloading.
			if(inUrl == m_Webview.currentUrl){
				m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
				return;
			}
			
			if(m_webviewLoadingCR != null) 
				StopCoroutine(m_webviewLoadingCR);
			
			m_webviewLoadingCR = StartCoroutine(LoadUrlCR(inUrl, continueToUrl));
			
			// The shell panel is shown only for onboarded users; LoadUrlCR may hide it again for
			// users who have not finished subscription.
			if(HasUserFinishedOnboarding()){
				Transmitter.instance.Send(new ChangeShellPanelSC(true));
			}
		}

		private void UpdateScreenOrientationFlags(){
			// Phones stay in portrait until subscription is finished; otherwise a landscape side
			// is chosen the same way as in SetToLandscape, but synchronously.
			if(QualityManager.GetDeviceType() == HandheldType.PHONE && !HasUserFinishedSubscription()) {
				Screen.autorotateToLandscapeLeft = false;
				Screen.autorotateToLandscapeRight = false;
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = false;
				StartCoroutine(SetToPortrait ());
				Debug.Log("UnityWebviewController: This user has not finished subscription. Portrait mode webview.");
			}else{
				if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.Landscape)
				{
					if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
					{
						Screen.orientation = ScreenOrientation.LandscapeRight;
					}
					else if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
					{
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					}
					else
					{
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					}
				}
				Screen.autorotateToLandscapeLeft = true;
				Screen.autorotateToLandscapeRight = true;
				Screen.autorotateToPortrait = false;
				Screen.autorotateToPortraitUpsideDown = false;
			}
		}
		
		IEnumerator LoadUrlCR(string inUrl, string continueToUrl = null)
		{
			while(!m_persistentInitialized)
			{
				Debug.LogWarning("UnityWebviewController: Waiting while persistent webview is still initializing. Please wait...");
				yield return null;
			}
			
			UpdateInsets();
			// Hiding and clearing history before the new page means back navigation cannot return
			// to the previous page.
			m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
			m_Webview.CleanHistory();
			
			var hasUserFinishedSubscription = HasUserFinishedSubscription();
			if(!hasUserFinishedSubscription) {
				Transmitter.instance.Send(new ChangeShellPanelSC(false));
			}
			// Frames pass between setting the orientation flags and switching to AutoRotation.
			yield return null;
			UpdateScreenOrientationFlags();
			yield return null;
			Screen.orientation = ScreenOrientation.AutoRotation;
			m_Webview.url = AppData.ServerURI + inUrl;
			// Users who have not finished subscription get the viewport size appended to the URL.
			if(!HasUserFinishedSubscription()){
				m_Webview.url = AppendSizeParametersToURL(AppData.ServerURI + inUrl);
			}
			if(!string.IsNullOrEmpty(continueToUrl))
			{
				Debug.Log("Setting continueTo cookie to: " + continueToUrl);
				m_Webview.SetCookie(AppData.ServerURI.ToString(), "continueTo", continueToUrl, ".learning-site.example");
			}

			Debug.Log("UnityWebviewController: Loading webview, with URL: " + m_Webview.url);
			// Remembered so OnApplicationPause can restart this load if a pause interrupts it.
			m_reloadURL = inUrl;
			// HideLoadingIndicator shows the view when this load completes, unless a popup is
			// open.
			this.autoShowWhenLoadComplete = true;
			m_Webview.Load();
			// The handle is cleared once Load is issued, not on completion, so isLoading is false
			// while the page is still loading.
			m_webviewLoadingCR = null;
			
			SceneLoader.instance.isNonMember = false;
		}

		public void HandleSC(LogoutSC command)
		{
			Debug.Log("UnityWebviewController: Received LogoutSC command. Cleaning cookies and cache on webview.");
			if(m_Webview != null)
			{
				// Clears both cookies and cache so the next user starts with no site session.
				m_Webview.CleanCookie();
				m_Webview.CleanCache();
			}
		}

		public void HandleSC(IAPPurchaseSucceedSC command)
		{
			Debug.Log("UnityWebviewController: Received IAPPurchaseSucceedSC command. Sending get-requestToSite");
			// Sends the receipt together with iap_memberId, which other code must set beforehand.
			SendSiteGetRequestDispatch(command.m_receipt);
		}

		/// <summary>
		/// Empty hook for subclasses. LoadUrlCR and the offline path call it before
		/// m_Webview.insets is read or the view is shown.
		/// </summary>
		protected virtual void UpdateInsets()
		{

		}

		protected virtual void UpdateUserAgent()
		{
			
		}

		private string AppendSizeParametersToURL(string urlToAppend)
		{
			// Size excludes the insets. For example, Screen 1080x1920 with a top inset of 100
			// gives contentWidth=1080 and contentHeight=1820.
			float webViewWidth = Screen.width - m_Webview.insets.left - m_Webview.insets.right;
			float webViewHeight = Screen.height - m_Webview.insets.bottom - m_Webview.insets.top;

			string paramsToAppend = string.Empty;
			
			// Chooses "?" or "&" depending on whether the URL already has a query string.
			if(!urlToAppend.Contains("?")) {
				paramsToAppend += "?";
			}else{
				paramsToAppend += "&";
			}
			// InvariantCulture keeps "." as the decimal separator whatever the device locale.
			paramsToAppend = paramsToAppend+"contentWidth="+webViewWidth.ToString(CultureInfo.InvariantCulture);
			paramsToAppend = paramsToAppend+"&contentHeight="+webViewHeight.ToString(CultureInfo.InvariantCulture);
			paramsToAppend = paramsToAppend+"&contentScale="+UniWebViewHelper.screenScale.ToString(CultureInfo.InvariantCulture);
			paramsToAppend = paramsToAppend+"&popupScale="+UniWebViewHelper.screenScale.ToString(CultureInfo.InvariantCulture);
			
			paramsToAppend += "&";
			// Pixels divided by dpi; 1080x1920 at 480 dpi gives 2.25 and 4. A dpi of 0 yields
			// float Infinity.
			float displayWidth = (float)Screen.width/Screen.dpi;
			float displayHeight = (float)Screen.height/Screen.dpi;
			paramsToAppend = paramsToAppend +"displayWidthDp="+displayWidth.ToString(CultureInfo.InvariantCulture);
			paramsToAppend = paramsToAppend +"&displayHeightDp="+displayHeight.ToString(CultureInfo.InvariantCulture);
			urlToAppend = urlToAppend + paramsToAppend;
			
			return urlToAppend;
		}
		
		public void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
		{
			string rawMessage = message.rawMessage;
			Debug.LogWarning("OnReceivedMessage rawMessage received");
			
			string[] messageSeparateByColon = rawMessage.Split(":".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			if (messageSeparateByColon[1]!=null && messageSeparateByColon[1].Equals("//loadscene", System.StringComparison.CurrentCultureIgnoreCase)) 
			{
				Debug.LogWarning("ToIdentifyRedirect");
				// Strips everything up to "loadscene:" and any following whitespace, leaving the
				// target. A target equal to the current URL is not redirected.
				string currentRawMessage = Regex.Replace(rawMessage, ".*loadscene:\\s*", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				
				if(currentRawMessage != m_Webview.url)
				{
					m_redirectController.IdentifyRedirectCall(rawMessage,messageSeparateByColon);
				}else{
					Debug.Log ("can't redirect="+currentRawMessage+" =? "+ m_Webview.url+" "+Time.time);
				}
				
			}
			else
			{
				// All other page messages go to the AppCallParser.
				m_appCallParser.IdentifyUnityCall(rawMessage);
			}	
		}

		public void OnWebviewKeyDown(UniWebView webView, int inKeyCode){
			// 4 is Android's back key code; the press is forwarded as a command rather than
			// handled here.
			if (inKeyCode == KEYCODE_BACK) {
				Transmitter.instance.Send(new NativeBackButtonPressedSC());
			}
		}
		
		public void SendSiteGetRequestDispatch(string receipt)
		{
			GetComponent<WebviewEventDispatcher>().SendIAPGetRequest(iap_memberId, receipt);
		}
		
		private void OnApplicationPause(bool inPaused)
		{
			Debug.Log("UnityWebviewController: OnApplicationPause: " + inPaused);
			if(inPaused)
			{
				// Records whether a load was in progress so resume can retry it.
				if(m_Webview.IsLoading())
				{
					m_loadingInterrupted = true;
					Debug.Log("UnityWebviewController: Webview loading interrupted");
				}
				m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
				return;
			}
			
			if(!WindowsManager.instance.IsThereAnyPopupOpen && ShouldWebviewCurrentlyBeVisible())
			{
				// On resume an interrupted load is restarted and shows the view on completion. If
				// the load was interrupted but no reload URL is known, the view stays hidden.
				if(m_loadingInterrupted)
				{
					if(!string.IsNullOrEmpty(m_reloadURL))
					{
						Debug.Log("UnityWebviewController: Webview loading was interrupted earlier. Reloading url: " + m_reloadURL);
						if(m_webviewLoadingCR != null)
							StopCoroutine(m_webviewLoadingCR);
						m_webviewLoadingCR = StartCoroutine(LoadUrlCR(m_reloadURL));
					}
				}else{
					m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
				}
			}
		}

		public bool ShouldWebviewCurrentlyBeVisible()
		{
			if(m_persistentSatus == WebviewStatus.WebviewSceneVisible ||
				m_persistentSatus == WebviewStatus.WebviewPopupVisible)
				return true;
			return false;
		}
		
		public string GetMainCookieDomain(string inUrl)
		{
			string[] pageSegments = inUrl.Split(new char[]{'?'});
			string fullUrl = pageSegments[0];
			pageSegments = fullUrl.Split(new char[]{'.'});
			if(pageSegments.Length >= 2)
				return "."+pageSegments[pageSegments.Length-2]+"."+pageSegments[pageSegments.Length-1];
			return null;
		}
		
		public void ClearAudio()
		{
			ClearAudio(m_Webview, m_Webview.currentUrl);
		}
		
		public void ClearAudio(UniWebView webview, string url)
		{
			// Compares against the view's current URL, so audio memory is released once per
			// distinct page.
			if(!m_urlOfLastClearAudio.Equals(m_Webview.currentUrl) ) {
				m_urlOfLastClearAudio = m_Webview.currentUrl;
				UnityAudioPlayerController.instance.WebviewReleaseAudioMemory();
			}
		}
		
		private void ShowLoadingIndicator(UniWebView webview, string url)
		{
			// No indicator is shown on the splash scene.
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "InitBeforeLoginSplashPage") {
				LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
			}
		}
		
		private void HideLoadingIndicator(UniWebView webview, bool success, string parameters)
		{
			// A completed about:blank load hides a visible view; any other page tells analytics
			// the view is visible.
			if(m_Webview.currentUrl == "about:blank" && !m_Webview.IsHidden()) {
				m_Webview.Hide (false, UniWebViewTransitionEdge.None, 0.4f, null);
			}else if(AnalyticsTranslator.instance != null){
				AnalyticsTranslator.instance.SetWebviewHidden (false);
			}
			// Restarting the coroutine by name leaves only one delayed hide pending.
			StopCoroutine("HideLoadingIndicatorCR");
			StartCoroutine("HideLoadingIndicatorCR");
			if(autoShowWhenLoadComplete && !WindowsManager.instance.IsThereAnyPopupOpen){
				m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
			}

			try{
				string cookiePageArea =  m_Webview.GetCookie(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl), "pageArea");
				string urlFromCurrent = m_Webview.currentUrl;
				
				// Makes the URL relative to the site root, so "root/a/b" is reported as "/a/b".
				if(urlFromCurrent.StartsWith(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl))){
					urlFromCurrent = urlFromCurrent.Substring(WebServicesWrapper.instance.GetDomainWithKey(WebServicesWrapper.DomainKey.SiteRootUrl).Length);
				}
				if(AnalyticsTranslator.instance != null){
					AnalyticsTranslator.instance.SetWebviewCookieAreaAndURL (cookiePageArea, urlFromCurrent);
				}
			}catch(Exception e){
				Debug.LogError(e);
				Debug.LogError("Cannot Save Cookie of Area and URL");
			}
		}
		
		private void FireOnLoadCompleteCallback(UniWebView webview, bool success, string parameters)
		{
			m_onLoadComplete();

			// Resetting after each call means every queued callback runs for exactly one load
			// completion.
			m_onLoadComplete = delegate {};
		}
		
		IEnumerator HideLoadingIndicatorCR()
		{
			// Keeps the indicator up for half a second after load completion.
			yield return new WaitForSeconds(.5f);
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
		}

		public void HandleSC(SetWebviewCookieSC command)
		{
			Debug.Log("[UnityWebviewController]: Setting continueToCookie to " + command.m_cookie);
			m_continueToCookie = command.m_cookie;
		}

		public void SetWebviewStatus(WebviewStatus status) {
			m_persistentSatus = status;
		}

		public bool HasUserFinishedOnboarding()
		{
			if(UserDataManager.instance.GetUserGoToLocation().Equals("NonMemberHomePage"))
			{
				Debug.Log("UnityWebviewController: HasUserFinishedOnboarding: No user-data found.");
				return false;
			}
			
			if(SceneLoader.instance.isNonMember)
			{
				Debug.Log("UnityWebviewController: HasUserFinishedOnboarding: isNMHP.");
				return false;
			}
			
			// Users whose location is the registration path count as subscribed but not onboarded,
			// because HasUserFinishedSubscription checks only the renewal location.
			if(UserDataManager.instance.GetUserGoToLocation() == MWSDataCache.m_locationMap["LOCATION_PARENT_REGPATH"] ||
				UserDataManager.instance.GetUserGoToLocation() == MWSDataCache.m_locationMap["LOCATION_RENEW_SUBSCRIPTION"])
			{
				Debug.Log("UnityWebviewController: HasUserFinishedOnboarding: Is still in subscription or onboarding.");
				return false;
			}
			
			Debug.Log("UnityWebviewController: HasUserFinishedOnboarding: Yes.");
			return true;
		}

		public bool HasUserFinishedSubscription()
		{
			if(UserDataManager.instance.GetUserGoToLocation().Equals("NonMemberHomePage"))
			{
				Debug.Log("UnityWebviewController: HasUserFinishedSubscription: No user-data found.");
				return false;
			}

			if(SceneLoader.instance.isNonMember)
			{
				Debug.Log("UnityWebviewController: HasUserFinishedSubscription: isNMHP.");
				return false;
			}

			if(UserDataManager.instance.GetUserGoToLocation() == MWSDataCache.m_locationMap["LOCATION_RENEW_SUBSCRIPTION"])
			{
				Debug.Log("UnityWebviewController: HasUserFinishedSubscription: Is still in subscription.");
				return false;
			}
			
			Debug.Log("UnityWebviewController: HasUserFinishedSubscription: Yes.");
			return true;
		}
		
		public bool IsValidUnityBackButton()
		{
			if(ShouldWebviewCurrentlyBeVisible())
			{
				// When the page can go back it navigates back and returns false, telling Unity not
				// to handle back itself; otherwise Unity handles it.
				if(m_Webview.CanGoBack())
				{
					m_Webview.GoBack();
					
					return false;
				}
			}
			return true;
		}

		private void OnNativePageAreaUpdated(string pageArea)
		{
			// "native member::native home" becomes " home" after the regex, then "native" is
			// removed everywhere and the result trimmed to "home".
			pageArea = System.Text.RegularExpressions.Regex.Replace(pageArea, "native member::native", string.Empty);
			pageArea = pageArea.Replace ("native", string.Empty);
			pageArea = pageArea.Trim ();
			m_Webview.SetCookie (m_primaryDomain, "pageArea", pageArea, m_primaryDomain);
		}
	}
}
