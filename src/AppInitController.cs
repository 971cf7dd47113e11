/*
 * Plays a splash video, then loads thumbnails and starts the login flow once the video finishes or
 * is tapped away. Start loads saved data and triggers the splash; tablets get the landscape video,
 * and other devices are locked to portrait and get the portrait video. When the video ends, the
 * player is torn down, m_splashVideoComplete is set, the loading screen shows and thumbnails load
 * asynchronously before PerformInitialization runs. PerformInitialization checks the web-services
 * payload, then connectivity, runs the updates that follow the server's answer once, then checks
 * stored session state. Signal handlers call it again, or route by login result (a login runs the
 * updates that follow it before the main scene), and fall back to cached save data when the network
 * is down.
 */
using UnityEngine;
using System.Collections;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.ConnectivityManager;
using CYDAVIK.UI.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.Analytics.V1;
using CYDAVIK.ResourceEnumerate;
using BribeRex.Utility.V1;
using BribeRex.Synapse.V1;
using CYDAVIK.Assets.V2;

/// <summary>
/// The ResourceEnumerate, Offline and LoginRequestComplete handlers do nothing until
/// m_splashVideoComplete is set; the ConnectionChangeStatus handler does not check that flag.
/// </summary>
public class AppInitController : MonoBehaviour, ISynapseListener<ResourceEnumerateSC>, ISynapseListener<ConnectionChangeStatusSC>, ISynapseListener<OfflineSC>, ISynapseListener<LoginRequestCompleteSC>
{
    public GameObject m_loadingScreen;
    
    public BasicDialogController m_offlineDialog;

    /// <summary>
    /// Set only in OnSplashVideoComplete and never cleared, so signals that arrive during the
    /// splash are dropped rather than queued.
    /// </summary>
    protected bool m_splashVideoComplete = false;
    public Canvas m_splashVideoOverlays;
    public GameObject m_splashVideo;
    public MediaPlayerCtrl m_mediaPlayerController;

    private readonly string SPLASH_VIDEO_LANDSCAPE = "splash_video_960_notm_land.mp4";
    private readonly string SPLASH_VIDEO_PORTRAIT = "splash_video_960_notm_port.mp4";
    private readonly string SPLASH_VIDEO_PORTRAIT_SD = "splash_video_480_notm.mp4";

    public bool m_autoNavigate = true;

    /// <summary>
    /// Latch for StartSplashScreen, which can be reached from Start, both orientation coroutines
    /// and the timer; only the first call does any work.
    /// </summary>
    private bool m_bSplashScreenStarted = false;
    
    protected bool m_resourcesLoaded = false;

    /// <summary>
    /// The resources that follow the server's answer are brought up to date once, before the session.
    /// </summary>
    private Coroutine m_updateAfterServerInit;
    private bool m_updatedAfterServerInit = false;

    private void Awake()
    {
    }

    private void Start()
    {
		BribeRex.Utility.V1.SaveData.Load();
		
		StartSplashScreen();
    }

    /// <summary>
    /// Strips the "iOS " prefix and parses the rest; TryParse overwrites ret, so an unparsable
    /// string returns 0, not -1. For example, "iOS 11.2.1" leaves "11.2.1", which has two dots and
    /// gives 0.
    /// </summary>
    float iOSVersion(){

        Debug.LogWarning("IOS VERSION STRING RAW: " + SystemInfo.operatingSystem);
        float ret = -1;
        string f = SystemInfo.operatingSystem.Replace("iOS ",string.Empty);
        Debug.LogWarning("IOS VERSION STRING: " + f);
        float.TryParse(f, out ret);
        return ret;
    }

    /// <summary>
    /// Flips between Portrait and LandscapeLeft four times, waiting for each change to register and
    /// then pausing 0.5 s. Starting from Portrait the sequence is L, P, L, P, so it ends in
    /// Portrait without the final correction.
    /// </summary>
    IEnumerator ForceAndFixPortrait(){
        ScreenOrientation prev = Screen.orientation;
        for (int i = 0; i < 4; ++i)
        {
            Screen.orientation = (prev == ScreenOrientation.Portrait) ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            // Continues only once the reported orientation differs from prev; if it never changes,
            // the coroutine stays here.
            yield return new WaitWhile(()=> { return prev == Screen.orientation; });
            prev = Screen.orientation;
            yield return new WaitForSeconds(0.5f);
        }

        if(Screen.orientation != ScreenOrientation.Portrait){
            Screen.orientation = ScreenOrientation.Portrait;
            // Waits only while the orientation is LandscapeLeft, so any other reported value lets
            // the splash start.
            yield return new WaitWhile(()=> { return Screen.orientation == ScreenOrientation.LandscapeLeft; });
        }

        StartSplashScreen();
    }

    /// <summary>
    /// Same flip loop as ForceAndFixPortrait with 0.3 s pauses, ending by forcing LandscapeLeft.
    /// </summary>
    IEnumerator ForceAndFixLandscape(){
        ScreenOrientation prev = Screen.orientation;
        for (int i = 0; i < 4; ++i)
        {
            Screen.orientation = (prev == ScreenOrientation.Portrait) ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            yield return new WaitWhile(()=> { return prev == Screen.orientation; });
            prev = Screen.orientation;
            yield return new WaitForSeconds(0.3f);
        }

        if(Screen.orientation != ScreenOrientation.LandscapeLeft){
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            yield return new WaitWhile(()=> { return Screen.orientation == ScreenOrientation.Portrait; });
        }

        StartSplashScreen();
    }

    /// <summary>
    /// Starts the splash after 5 s; if it already started, the latch turns this into a no-op.
    /// </summary>
    IEnumerator ForceSplashScreenTimer(){
        yield return new WaitForSeconds(5);
        StartSplashScreen();
    }

    #region Splash Screens
    private void StartSplashScreen()
    {
        if(m_bSplashScreenStarted){
            return;
        }
        m_bSplashScreenStarted = true;

        // Find only returns active objects, so this throws if "BlackScreen" is missing or already
        // inactive.
        GameObject.Find("BlackScreen").SetActive(false);

        // With m_autoNavigate false the latch is still set but no video loads, so
        // OnSplashVideoComplete is never reached from here.
        if (m_autoNavigate)
        {
            CYDAVIK.Core.V1.Settings.HandheldType type = QualityManager.GetDeviceType();

            if (type == CYDAVIK.Core.V1.Settings.HandheldType.TABLET)
            {
                PlaySplashVideo(SPLASH_VIDEO_LANDSCAPE);
            }
            else
            {
                OrientationManager.Instance.AllowPortraitOrientationOnly();
                PlaySplashVideo(SPLASH_VIDEO_PORTRAIT);
            }

            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }
    }

    /// <summary>
    /// Handlers are added with +=, so each call adds another subscription; the StartSplashScreen
    /// latch keeps this to a single call.
    /// </summary>
    protected void PlaySplashVideo(string filename)
    {
        m_mediaPlayerController.OnReady += OnVideoReady;
        m_mediaPlayerController.OnEnd += OnVideoEnd;
        m_mediaPlayerController.m_bLoop = false;
        m_mediaPlayerController.Load(filename);

    }

    protected void OnVideoReady()
    {
        m_mediaPlayerController.Play();
        // The canvas is enabled a frame after Play starts.
        StartCoroutine(ShowSplashVideoCanvas());
    }

    protected IEnumerator ShowSplashVideoCanvas(){
        yield return null;
        m_splashVideo.GetComponent<Canvas>().enabled = true;
    }

    public void AttemptToSkipVideo()
    {
        Debug.Log("AppInitController: Skipping splash video by tapping on the video.");
        OnVideoEnd();
    }

    /// <summary>
    /// Reached both by the player's OnEnd and by a tap, and tears down the player before
    /// initialization continues.
    /// </summary>
    protected void OnVideoEnd()
    {
        m_splashVideo.SetActive(false);
        m_splashVideoOverlays.gameObject.SetActive(false);
        m_mediaPlayerController.Stop();
        m_mediaPlayerController.UnLoad();
        OnSplashVideoComplete();
    }

    protected IEnumerator DebugVideoComplete(){
        yield return new WaitForSeconds(2);
        OnVideoEnd();
    }

    /// <summary>
    /// If save data fails to load or points to the renew-subscription location, an offline popup
    /// appears with PerformInitialization as its callback; otherwise the main scene opens from
    /// cached data.
    /// </summary>
    protected void LoadCachedDataAndProceedOffline(){
        ConstellationSessionManager.Instance.RequestMoreAppsInfo();
		if(!BribeRex.Utility.V1.SaveData.Load() || BribeRex.Utility.V1.SaveData.navigationGoto == "LOCATION_RENEW_SUBSCRIPTION"){
			Transmitter.instance.Send(new ShowOfflinePopupSC(PerformInitialization));
		}else{
			BribeRex.Scene.V1.SceneMain.Show(false);

		}
    }

    public void HandleSC(OfflineSC command){
        if(m_splashVideoComplete){
            LoadCachedDataAndProceedOffline();
        }
    }


	/// <summary>
	/// Success opens the main scene once the updates after login are done, NetworkError falls back to
	/// cached data, and NotAuthorized and Renew load their pages after a connection check; any other
	/// result is ignored.
	/// </summary>
	public void HandleSC(LoginRequestCompleteSC command)
	{
		if(m_splashVideoComplete){
			switch (command.result){
			case LoginRequestCompleteSC.Result.Success:
				StartCoroutine(ShowMainAfterLoginUpdate());
				break;
			case LoginRequestCompleteSC.Result.NetworkError:
				LoadCachedDataAndProceedOffline();
				break;
			case LoginRequestCompleteSC.Result.NotAuthorized:
				ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene("NonMemberHomePage");
				break;
			case LoginRequestCompleteSC.Result.Renew:
				ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene("LOCATION_RENEW_SUBSCRIPTION");
				break;
			}
		}
	}
    public void HandleSC(ResourceEnumerateSC command){
        if(m_splashVideoComplete){
            PerformInitialization();
        }
    }

    #endregion

    #region Preload Resources

    protected void ResourcesLoaded()
    {
        m_resourcesLoaded = true;

        PerformInitialization();
    }

    protected IEnumerator LoadThumbnails()
    {
        // Yielding on the async load makes ResourcesLoaded run only after every thumbnail has
        // loaded.
        yield return BribeRex.Scene.V1.VideoContent.LoadAllResourcesAsync();
        ResourcesLoaded();
    }

    #endregion

    /// <summary>
    /// Called again from ResourcesLoaded, the popup callback and the ResourceEnumerate and
    /// ConnectionChangeStatus handlers. Each gate may return early and be passed on a later call.
    /// </summary>
    protected void PerformInitialization()
    {

        ConstellationWebServicesWrapper wsWrapper = ConstellationWebServicesWrapper.Instance;
        AppSessionManager manager = AppSessionManager.instance;        

        // make sure we have the webservices payload
        if (wsWrapper.resourcePayload == null)
        {
            // let the webservices wrapper collect the payload
            wsWrapper.Initialize();

            return;
        }

        if(!ConstellationConnectivityManager.Instance.IsNetworkConnected()){
            Debug.LogWarning("AppInitController: No Connection.");
            return;
        }

        if (!m_updatedAfterServerInit)
        {
            if (m_updateAfterServerInit == null)
            {
                m_updateAfterServerInit = StartCoroutine(UpdateAfterServerInit());
            }
            return;
        }

		// A stored session takes priority, so it is restored even if an explicit-logout flag is
		// also stored.
		if (manager.HasSessionDataInPlayerPrefs ())
        {
			CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new RestoreSessionSC());
		} else if(manager.HasExplicitLogoutInPlayerPrefs ()){


			ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene("NonMemberHomePage");
		}
		else {
            // start xauth
            manager.BeginXauthAttempt();
        }
    }

    // on connection test
    public void HandleSC(ConnectionChangeStatusSC command)
    {
        Debug.Log("AppInitController: HandleSC-ConnectionChangeStatusSC");

        // Only a regained connection acts; a lost connection is ignored here.
        if (command.HasConnection)
        {
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

            PerformInitialization();
        }
    }

    private IEnumerator UpdateAfterServerInit()
    {
        yield return ResourcesUpdater.UpdateAfterServerInit();
        m_updatedAfterServerInit = true;
        PerformInitialization();
    }

    private IEnumerator ShowMainAfterLoginUpdate()
    {
        yield return ResourcesUpdater.UpdateAfterLogin();
        BribeRex.Scene.V1.SceneMain.Show(false);
    }

    private void OnSplashVideoComplete()
    {
        m_splashVideoComplete = true;
        
        m_loadingScreen.SetActive(true);
        StartCoroutine(LoadThumbnails());
    }
}
