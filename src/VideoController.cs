/*
 * Runs a single full-screen video player. A load call reads optional lyrics JSON from Resources,
 * routes the player's ready and end callbacks here, and starts a coroutine that forces landscape
 * before loading the file; catalogue videos also send analytics. On ready, playback starts, a
 * per-frame coroutine copies the position into the scrubber, elapsed time and lyrics, and the full
 * controls animate in. Coroutines kept in fields switch between full controls and a collapsed bar,
 * and slide the lyrics panel; each new transition stops the one still running. A 5-second timer,
 * restarted by name on each interaction, collapses the controls unless lyrics are showing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using static BribeRex.Scene.V1.VideoContent;
using BribeRex.Utility.V1;
using Newtonsoft.Json;

public class VideoController : MonoBehaviour
{
    /// <summary>
    /// Sorting orders for the player canvas: raised while a video loads, pushed back when the
    /// player is hidden.
    /// </summary>
    private const int FOREGROUND_CANVAS_DEPTH = 20;
    private const int BACKGROUND_CANVAS_DEPTH = -20;

    /// <summary>
    /// Used only by LoadSampleVideoAndPlay; the lyrics name is passed to Resources.Load, which
    /// takes paths without a file extension.
    /// </summary>
    private const string SAMPLE_VIDEO_NAME_WITH_FORMAT = "video13332.mp4";
    private const string SAMPLE_LYRICS_NAME = "lyrics13332";

    /// <summary>
    /// Seconds. The active time drives the bar resize, active-control fades and lyrics slides; the
    /// passive time drives the passive overlay fades.
    /// </summary>
    private const float FADE_TIME_ACTIVEUI = 0.2f;
    private const float FADE_TIME_PASSIVEUI = 0.1f;

    public MediaPlayerCtrl videoCtrl;
    public Canvas videoCanvas;
    public Slider videoScrubber;
    public Text videoLyrics;
    /// <summary>
    /// Every transition writes start + curve(t / duration) * (end - start), so the curve maps 0..1
    /// elapsed time to 0..1 progress.
    /// </summary>
    public AnimationCurve localLerpCurve;
    /// <summary>
    /// Shown in the FULL state and hidden in the collapsed state; the first group's alpha is the
    /// starting alpha for fading all of them.
    /// </summary>
    public List<CanvasGroup> activeControlsGroups;
    /// <summary>
    /// The reverse of the active groups: shown only while collapsed. Fades also start from the
    /// first group's alpha.
    /// </summary>
    public List<CanvasGroup> passiveControlsGroup;
    public Image videoControlsBG;
    public Image lyricsUIBG;
    /// <summary>
    /// Targets for the controls background's sizeDelta.y in the full and collapsed states; the
    /// lyrics panel is placed at the current height.
    /// </summary>
    public float controlsBGHeightMax;
    public float controlsBGHeightMin;

    public Text timeElapsedText;
    public Text timeTotalText;
    public Image playPauseButton;
    public Sprite spritePlay;
    public Sprite spritePause;
    public Image lyricsButton;
    public Color colorToggleButton;

    /// <summary>
    /// Set by the first Awake; later instances remove themselves, so Instance stays the first one.
    /// </summary>
    private static VideoController m_instance;
    /// <summary>
    /// Kept by PlayVideo and PauseVideo; the play toggle and scrubbing read this flag instead of
    /// querying the player.
    /// </summary>
    private bool m_isPlaying;
    /// <summary>
    /// Null when no lyrics file was given or it failed to parse, in which case the lyrics text
    /// stays empty.
    /// </summary>
    private MusicVideoLyrics m_lyrics;

    /// <summary>
    /// Starts as FULL, the enum's first member.
    /// </summary>
    private VideoControllerUIState m_UIState;
    /// <summary>
    /// Every place that starts a state transition first stops this one, so two coroutines never
    /// write the same alphas and heights.
    /// </summary>
    private Coroutine m_UITransitioningCoroutine;
    private Coroutine m_lyricsUITransitioningCoroutine;

    private LyricsUIState m_lyricsUIState = LyricsUIState.HIDDEN;

    /// <summary>
    /// Chosen at load from the autorotate flags and restored by ResetOrientationAndHideVideoPlayer.
    /// </summary>
    private ScreenOrientation m_originalOrientation;

    private enum VideoControllerUIState
    {
        FULL,
        HIDDEN_AND_WATERMARK
    }

    private enum LyricsUIState
    {
        SHOWING,
        HIDDEN
    }

    /// <summary>
    /// Cleared after its first call, so the end action runs at most once per load.
    /// </summary>
    private UnityAction m_videoEndAction;
    private UnityAction m_videoReadyAction;

    /// <summary>
    /// Null for cloud videos; EndVideo only reports the close event when it is set.
    /// </summary>
    private Video m_video;

    private string m_videoCategory;
    private string m_cidString;

    public GameObject playerControls;
    public GameObject hudControls;
    public DefaultButton backButton;
    public FavoriteButton favoriteButton;

    /// <summary>
    /// Each load clears the list; the cloud path records the favorite button it hides here.
    /// </summary>
    private List<GameObject> m_disabledUI = new List<GameObject>();

    public static VideoController Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        if (m_instance != null)
        {
            Debug.LogError("VideoController: Instance already exists. Deleting redundant controller.");
            // Destroy on the component removes only this script, not its GameObject.
            Destroy(this);
            return;
        }

        Debug.Log("VideoController: Instanced");
        m_instance = this;
        m_isPlaying = false;
    }

    public void LoadSampleVideoAndPlay()
    {
        Debug.Log("VideoController: LoadSampleVideoAndPlay");
        // No ready or end action is passed, so nothing is called back when the sample finishes.
        LoadAndPlayVideoWithLyrics(SAMPLE_VIDEO_NAME_WITH_FORMAT, SAMPLE_LYRICS_NAME, null, null);
    }

    //Load local video
    public void LoadAndPlayVideo(Video video, UnityAction videoEndAction)
    {
        // Catalogue path: the Video is kept so EndVideo can report how much was watched, and the
        // favorite button the cloud path hides is shown again.
        m_video = video;
        playerControls.SetActive(true);
        hudControls.SetActive(true);

        m_disabledUI.Clear();

        // Category and cid are cached because the close event and the lyrics toggle events are
        // built from them later.
        m_videoCategory = AnalyticsUtilities.GetVideoCategoryString ((int)m_video.category);
        m_cidString = video.cid;

        // Page names nest from the member root down to the category and the player page; the
        // category string is spliced into the deeper levels.
        string site = "music video member::music video music videos::music video " +m_videoCategory+"::music video video player";
        string site3 = "music video member::music video music videos";
        string site4 = "music video member";
        string site1 = "music video member::music video music videos";
        string site2 = "music video member::music video music videos::music video " +m_videoCategory;
        AnalyticsUtilities.AnalyticsPageEvent(site, site3, site4, site1,site2,site);

        Dictionary<string, string> kvp = new Dictionary<string, string>();
        kvp.Add("cid",m_cidString);
        kvp.Add("videoCategory",m_videoCategory);
        kvp.Add("videoName",video.title);
        kvp.Add("videoLocation","music video app");

        // The analytics call takes flat string parameters, so the whole key/value set is
        // serialized to JSON and sent as one "kvp" value.
        string subtypeEventJSON = JsonConvert.SerializeObject(kvp);

        Dictionary<string, string> customEventParams = new Dictionary<string, string>();
        customEventParams.Add("kvp", subtypeEventJSON);

        AnalyticsUtilities.AnalyticsCustomEvent("@videoStart",customEventParams);

        this.favoriteButton.gameObject.SetActive(true);
		
        // The video's lyricsPath is used as the Resources path for the lyrics JSON.
        LoadAndPlayVideoWithLyrics(video.videoPath, video.lyricsPath, null, videoEndAction);
    }

    //Load Cloud Video
    //Assumes app has already downloaded the file locally and just need to load that file. 
    public void LoadAndPlayVideo (string videoFilename, UnityAction videoReadyAction, UnityAction videoEndAction)
    {
        // Clearing m_video makes EndVideo skip its analytics for cloud files.
        m_video = null;
        playerControls.SetActive(true);
        hudControls.SetActive(true);

        m_disabledUI.Clear();
        m_disabledUI.Add(this.favoriteButton.gameObject);
        this.favoriteButton.gameObject.SetActive(false);
        LoadAndPlayVideoWithLyrics(videoFilename, null, videoReadyAction, videoEndAction);
    }

    /// <summary>
    /// Shared loader for every entry point: resets lyrics, parses the new file, stores the
    /// callbacks, subscribes to the player and starts the orientation-then-load coroutine.
    /// </summary>
    private void LoadAndPlayVideoWithLyrics(string videoFilename, string lyricsFilename, 
        UnityAction videoReadyAction, UnityAction videoEndAction)
    {
        Debug.Log("VideoController: LoadAndPlayVideoWithLyrics");
        //Set UI to a state for video transition, this may not be necessary with set orientation
        videoCanvas.gameObject.SetActive(true);
        // Raised above other canvases so the player covers the app while it runs.
        videoCanvas.sortingOrder = FOREGROUND_CANVAS_DEPTH;

        // Cleared before parsing so a missing or bad file never leaves the previous video's lyrics
        // on screen.
        m_lyrics = null;
        videoLyrics.text = string.Empty;

        if (lyricsFilename != null)
        {
            // If no asset is found this is null and reading .text throws inside the try, so the
            // error is logged and the video plays without lyrics.
            TextAsset lyricsJson = Resources.Load<TextAsset>(lyricsFilename);

            try
            {
                MusicVideoContentInfo contentInfo = JsonConvert.DeserializeObject<MusicVideoContentInfo>(lyricsJson.text);

                if (contentInfo != null)
                {
                    m_lyrics = contentInfo.m_lyrics;
                }
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
                Debug.LogError("VideoController: Error deserializing lyrics file: " + lyricsFilename);
            }
        }

        //Load local or external video based on the file location given
        m_videoEndAction = videoEndAction;
        m_videoReadyAction = videoReadyAction;
        videoCtrl.OnReady = OnVideoReady;
        videoCtrl.OnEnd = OnVideoEnd;
        // Looping is turned off so the player's end callback fires and OnVideoEnd runs.
        videoCtrl.m_bLoop = false;

        // Loading waits for the orientation change, so OnVideoReady only fires after the screen is
        // in landscape.
        StartCoroutine(SetOrientationAndPlayVideo(videoFilename));

        if (Application.isEditor)
        {
            // In the editor the end handling runs 2 seconds after load, whatever the player
            // reports.
            StartCoroutine(DebugVideoComplete());
        }
    }

    private IEnumerator DebugVideoComplete()
    {
        yield return new WaitForSeconds(2f);
        OnVideoEnd();
    }

    public void OnPlayToggle()
    {
        // String-based Stop/StartCoroutine is used because Unity can only stop by name a coroutine
        // that was started by name; this restarts the 5-second idle timer.
        StopCoroutine("WaitAndHideActiveUI");
        StartCoroutine("WaitAndHideActiveUI");

        // Decided from the cached flag, so the icon and the player stay in step only if all play
        // and pause calls go through PlayVideo and PauseVideo.
        if (!m_isPlaying)
        {
            PlayVideo();
        }
        else
        {
            PauseVideo();
        }
    }

    public void MoveScrubber()
    {
        // Restarting by name keeps at most one scrub loop running.
        StopCoroutine("SeekToFromScrubberPosition");
        StartCoroutine("SeekToFromScrubberPosition");
    }

    /// <summary>
    /// Before stopping, catalogue videos report progress as seek position over duration, both in
    /// milliseconds. Example: 45000 of 180000 gives 0.25 and "25". A zero duration or a throwing
    /// player call reports "0".
    /// </summary>
    public void EndVideo()
    {
        if (m_video != null)
        {        
            Dictionary<string, string> kvp = new Dictionary<string, string>();
            kvp.Add("cid",m_cidString);
            kvp.Add("videoCategory", m_videoCategory);
            kvp.Add("videoName",m_video.title);
            kvp.Add("videoLocation","music video app");

            float percentageWatched = 0f;
            try
            {
                int duration = this.videoCtrl.GetDuration();
                if (duration > 0)
                {
                    percentageWatched = (float)this.videoCtrl.GetSeekPosition() / duration;
                }
            }
            catch (System.Exception exception)
            {
                Debug.LogException(exception);
            }

            // Truncated toward zero: 0.999 becomes "99".
            string progress = ((int)(percentageWatched*100)).ToString ();
            kvp.Add("progress",progress);

            string subtypeEventJSON = JsonConvert.SerializeObject(kvp);
            Dictionary<string, string> customEventParams = new Dictionary<string, string>();
            customEventParams.Add("kvp", subtypeEventJSON);
            AnalyticsUtilities.AnalyticsCustomEvent("@videoClose",customEventParams);
            AnalyticsUtilities.AnalyticsLinkEvent("music video:video player:back:"+m_videoCategory+":"+m_cidString);          
        }

        // Stop then UnLoad takes the player out of READY/PLAYING/PAUSED, which ends
        // UpdateVideoMetas.
        videoCtrl.Stop();
        videoCtrl.UnLoad();
    }

    public void ToggleUIState()
    {
        // Ignored while lyrics are open, so the controls stay full under the panel.
        if (m_lyricsUIState == LyricsUIState.SHOWING)
        {
            return;
        }

        StopCoroutine("WaitAndHideActiveUI");
        StartCoroutine("WaitAndHideActiveUI");

        if (m_UITransitioningCoroutine != null)
        {
            StopCoroutine(m_UITransitioningCoroutine);
        }

        // Toggles between the two states; the new coroutine animates from whatever alpha and
        // height the stopped one left.
        if (m_UIState == VideoControllerUIState.FULL)
        {
            m_UITransitioningCoroutine = StartCoroutine(ShowPartialUIAndWatermark());
        }
        else
        {
            m_UITransitioningCoroutine = StartCoroutine(ShowFullUI());
        }
    }

    /// <summary>
    /// The lyrics panel sits on top of the full controls, so the collapsed state is expanded first.
    /// </summary>
    public void ToggleLyricsUIState()
    {
        if (m_UITransitioningCoroutine != null)
        {
            StopCoroutine(m_UITransitioningCoroutine);
        }
        if (m_UIState != VideoControllerUIState.FULL)
        {
            m_UITransitioningCoroutine = StartCoroutine(ShowFullUI());
        }

        if (m_lyricsUITransitioningCoroutine != null)
        {
            StopCoroutine(m_lyricsUITransitioningCoroutine);
        }

        if (m_lyricsUIState == LyricsUIState.SHOWING)
        {
            AnalyticsUtilities.AnalyticsLinkEvent("music video:video player:lyrics toggle off:"+m_videoCategory+":"+m_cidString);
            // The idle timer is restarted only when the lyrics close, because while they are open
            // it exits without collapsing anything.
            StopCoroutine("WaitAndHideActiveUI");
            StartCoroutine("WaitAndHideActiveUI");
            m_lyricsUITransitioningCoroutine = StartCoroutine(HideLyricsUI());
        }
        else
        {      
            AnalyticsUtilities.AnalyticsLinkEvent("music video:video player:lyrics toggle on:"+m_videoCategory+":"+m_cidString);
            m_lyricsUITransitioningCoroutine = StartCoroutine(ShowLyricsUI());
        }
    }

    /// <summary>
    /// Records LandscapeLeft if either landscape autorotation is allowed, otherwise Portrait, then
    /// forces landscape and waits until OrientationManager reports the change finished before
    /// loading.
    /// </summary>
    private IEnumerator SetOrientationAndPlayVideo(string filename)
    {
        if (Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight)
        {
            m_originalOrientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            m_originalOrientation = ScreenOrientation.Portrait;
        }

        OrientationManager.Instance.AllowLandscapeOrientationOnly();
        yield return new WaitUntil(() => { return OrientationManager.Instance.FinishedChangingOrientation;});
        videoCtrl.Load(filename);
    }

    private void OnVideoReady()
    {
        // The ready action runs before playback starts and before the UI is set up.
        if(m_videoReadyAction!=null)
        {
            m_videoReadyAction.Invoke();
        }

        // The scrubber works in milliseconds, the same unit as GetSeekPosition and SeekTo, so its
        // value can be passed straight to a seek.
        videoScrubber.maxValue = (float) videoCtrl.GetDuration();
        timeTotalText.text = GetTimeString(videoCtrl.GetDuration());
        timeElapsedText.text = "00:00";

        PlayVideo();
        // Started on each ready callback; the previous loop has already ended because unloading
        // changed the player state.
        StartCoroutine(UpdateVideoMetas());

        if (m_UITransitioningCoroutine != null)
        {
            StopCoroutine(m_UITransitioningCoroutine);
        }
        // Each new video opens with full controls, which then collapse after the idle timer.
        m_UITransitioningCoroutine = StartCoroutine(ShowFullUI());

        StopCoroutine("WaitAndHideActiveUI");
        StartCoroutine("WaitAndHideActiveUI");
    }

    private void PlayVideo()
    {
        videoCtrl.Play();
        m_isPlaying = true;
        playPauseButton.sprite = spritePause;
    }

    private void PauseVideo()
    {
        videoCtrl.Pause();
        m_isPlaying = false;
        playPauseButton.sprite = spritePlay;
    }

    /// <summary>
    /// Runs once per frame while the player is READY, PLAYING or PAUSED, so it keeps updating while
    /// paused and stops after Stop or UnLoad.
    /// </summary>
    public IEnumerator UpdateVideoMetas()
    {
        while (IsVideoActive())
        {
            int currentPosition = videoCtrl.GetSeekPosition();
            // Paused, as while scrubbing, the slider leads: SeekToFromScrubberPosition reads it.
            if (m_isPlaying)
            {
                videoScrubber.value = (float) currentPosition;
            }
            timeElapsedText.text = GetTimeString(currentPosition);

            if (m_lyrics != null)
            {
                // Lyrics are looked up by seconds: 12500 ms becomes 12.5.
                videoLyrics.text = m_lyrics.GetLyrics(currentPosition/1000f);
            }

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Integer division truncates. Example: 125400 ms gives 125 s, then 2 min and 5 s, so "02:05".
    /// Minutes are not wrapped: 3725000 ms gives "62:05".
    /// </summary>
    private string GetTimeString(int milliseconds)
    {
        int seconds = milliseconds / 1000;
        int minutes = seconds / 60;
        seconds -= minutes*60;
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    /// <summary>
    /// Pauses the video and the idle timer, waits one frame, then seeks to the slider value every
    /// frame. It stops when neither a mouse button nor a touch is held, then restarts the timer and
    /// resumes only if the video was playing before. If the slider becomes non-interactable, the
    /// loop ends without restarting the timer.
    /// </summary>
    public IEnumerator SeekToFromScrubberPosition()
    {
        bool wasPlaying = m_isPlaying;
        bool isScrubbing = true;

        //Pause video and controls while seeking through
        PauseVideo();
        StopCoroutine("WaitAndHideActiveUI");

        yield return null;

        while (videoScrubber.interactable && isScrubbing)
        {
            videoCtrl.SeekTo((int)videoScrubber.value);

            if (!Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                isScrubbing = false;
                StartCoroutine("WaitAndHideActiveUI");
            }

            yield return null;
        }

        if (wasPlaying)
        {
            PlayVideo();
        }
    }

    private void OnVideoEnd()
    {
        // The end action is cleared after it runs, so later calls (for example the editor's timed
        // end after a real end) only log and unload again.
        if (m_videoEndAction == null)
        {
            Debug.Log("Video End Already triggered");
        }
        else
        {
            m_videoEndAction.Invoke();
            m_videoEndAction = null;
        }

        videoCtrl.Stop();
        videoCtrl.UnLoad();
    }

    /// <summary>
    /// Hides at once and keeps the current orientation, unlike ResetOrientationAndHideVideoPlayer.
    /// </summary>
    public void HideVideoPlayer()
    {
        videoCtrl.Stop();
        videoCtrl.UnLoad();
        videoCanvas.sortingOrder = BACKGROUND_CANVAS_DEPTH;
        videoCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the orientation recorded at load and waits for it before hiding the canvas; it does
    /// not stop or unload the video itself.
    /// </summary>
    public IEnumerator ResetOrientationAndHideVideoPlayer()
    {
        if (m_originalOrientation == ScreenOrientation.LandscapeLeft)
        {
            OrientationManager.Instance.AllowLandscapeOrientationOnly();
            yield return new WaitUntil(() => { return OrientationManager.Instance.FinishedChangingOrientation;});
        }
        else
        {
            OrientationManager.Instance.AllowPortraitOrientationOnly();
            yield return new WaitUntil(() => { return OrientationManager.Instance.FinishedChangingOrientation;});
        }

        //Reset the UI sorting order and set video player off
        videoCanvas.sortingOrder = BACKGROUND_CANVAS_DEPTH;
        videoCanvas.gameObject.SetActive(false);
    }

    private bool IsVideoActive()
    {
        // These three states count as loaded. UpdateVideoMetas stops as soon as the player leaves
        // them.
        return videoCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED ||
               videoCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ||
               videoCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY;
    }

    #region HandleUIState
    /// <summary>
    /// Three phases in order: fade out and deactivate the passive overlay, grow the bar to the
    /// maximum height, then activate and fade in the play controls. If stopped midway, values are
    /// left partial and the next transition starts from them.
    /// </summary>
    private IEnumerator ShowFullUI()
    {
        m_UIState = VideoControllerUIState.FULL;

        float startValue = 0f;
        float currentValue = startValue;
        float endValue = 1f;
        float delta = endValue - startValue;
        float currentTime = 0f;

        //Fade out controls
        if (passiveControlsGroup.Count >= 1)
        {
            startValue = passiveControlsGroup[0].alpha;
            currentValue = startValue;
            endValue = 0f;
            delta = endValue - startValue;
            currentTime = 0f;
            // Example: the passive alpha starts at 0.6, so delta is -0.6; with a linear curve, at
            // 0.05 s of 0.1 the alpha is 0.3.
            while (currentTime <= FADE_TIME_PASSIVEUI)
            {
                currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_PASSIVEUI)) * delta;

                foreach (CanvasGroup cg in passiveControlsGroup)
                {
                    cg.alpha = currentValue;
                }
                yield return null;
                currentTime += Time.deltaTime;
            }

            foreach (CanvasGroup cg in passiveControlsGroup)
            {
                // Deactivated after the fade so hidden overlay elements no longer receive input.
                cg.gameObject.SetActive(false);
            }
        }

        //Move player controls up
        RectTransform rt = videoControlsBG.GetComponent<RectTransform>();

        startValue = rt.sizeDelta.y;
        currentValue = startValue;
        endValue = controlsBGHeightMax;
        delta = endValue - startValue;
        currentTime = 0f;

        while (currentTime <= FADE_TIME_ACTIVEUI)
        {
            currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_ACTIVEUI)) * delta;

            rt.sizeDelta = new Vector2(rt.sizeDelta.x,currentValue);
            yield return null;
            currentTime += Time.deltaTime;
        }

        //Fade in play controls
        if (activeControlsGroups.Count >= 1)
        {
            startValue = activeControlsGroups[0].alpha;
            currentValue = startValue;
            endValue = 1f;
            delta = endValue - startValue;
            currentTime = 0f;
            foreach (CanvasGroup cg in activeControlsGroups)
            {
                // Activated before fading in, since an inactive CanvasGroup would not be drawn.
                cg.gameObject.SetActive(true);
            }

            while (currentTime <= FADE_TIME_ACTIVEUI)
            {
                currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_ACTIVEUI)) * delta;
                foreach (CanvasGroup cg in activeControlsGroups)
                {
                    cg.alpha = currentValue;
                }
                yield return null;
                currentTime += Time.deltaTime;
            }
        }
    }


    /// <summary>
    /// Mirror of ShowFullUI: fade out and deactivate the play controls, shrink the bar to the
    /// minimum height, then activate and fade in the passive overlay.
    /// </summary>
    private IEnumerator ShowPartialUIAndWatermark()
    {
        m_UIState = VideoControllerUIState.HIDDEN_AND_WATERMARK;

        float startValue = 0f;
        float currentValue = startValue;
        float endValue = 1f;
        float delta = endValue - startValue;
        float currentTime = 0f;

        //Fade out controls
        if (activeControlsGroups.Count >= 1)
        {
            startValue = activeControlsGroups[0].alpha;
            currentValue = startValue;
            endValue = 0f;
            delta = endValue - startValue;
            currentTime = 0f;
            while (currentTime <= FADE_TIME_ACTIVEUI)
            {
                currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_ACTIVEUI)) * delta;

                foreach (CanvasGroup cg in activeControlsGroups)
                {
                    cg.alpha = currentValue;
                }
                yield return null;
                currentTime += Time.deltaTime;
            }

            foreach (CanvasGroup cg in activeControlsGroups)
            {
                cg.gameObject.SetActive(false);
            }
        }

        //Move player controls down
        RectTransform rt = videoControlsBG.GetComponent<RectTransform>();
        startValue = rt.sizeDelta.y;
        currentValue = startValue;
        // Example: from a height of 200 to a minimum of 80, delta is -120; halfway with a linear
        // curve the height is 140.
        endValue = controlsBGHeightMin;
        delta = endValue - startValue;
        currentTime = 0f;

        while (currentTime <= FADE_TIME_ACTIVEUI)
        {
            currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_ACTIVEUI)) * delta;

            rt.sizeDelta = new Vector2(rt.sizeDelta.x,currentValue);
            yield return null;
            currentTime += Time.deltaTime;
        }

        //Fade in extra controls
        if (passiveControlsGroup.Count >= 1)
        {
            startValue = passiveControlsGroup[0].alpha;
            currentValue = startValue;
            endValue = 1f;
            delta = endValue - startValue;
            currentTime = 0f;
            foreach (CanvasGroup cg in passiveControlsGroup)
            {
                cg.gameObject.SetActive(true);
            }

            while (currentTime <= FADE_TIME_PASSIVEUI)
            {
                currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_PASSIVEUI)) * delta;

                foreach (CanvasGroup cg in passiveControlsGroup)
                {
                    cg.alpha = currentValue;
                }

                yield return null;
                currentTime += Time.deltaTime;
            }
        }
    }
    #endregion

    /// <summary>
    /// Collapses the controls after 5 seconds without interaction, but only from FULL and not while
    /// lyrics are open; callers restart it by name to push the deadline back.
    /// </summary>
    private IEnumerator WaitAndHideActiveUI()
    {
        yield return new WaitForSeconds(5f);
        if (m_lyricsUIState == LyricsUIState.SHOWING)
        {
            yield break;
        }

        if (m_UITransitioningCoroutine != null)
        {
            StopCoroutine(m_UITransitioningCoroutine);
        }
        if (m_UIState == VideoControllerUIState.FULL)
        {
            m_UITransitioningCoroutine = StartCoroutine(ShowPartialUIAndWatermark());
        }
    }

    /// <summary>
    /// The state is set before the slide so toggles and the idle timer see SHOWING at once. The
    /// panel slides from its current y to the bar's current height so it rests just above the
    /// controls.
    /// </summary>
    private IEnumerator ShowLyricsUI()
    {
        m_lyricsUIState = LyricsUIState.SHOWING;
        lyricsUIBG.gameObject.SetActive(true);
        lyricsButton.color = colorToggleButton;

        RectTransform rt = lyricsUIBG.GetComponent<RectTransform>();

        float startValue = rt.anchoredPosition.y;
        float currentValue = startValue;
        float endValue = videoControlsBG.GetComponent<RectTransform>().sizeDelta.y;
        float delta = endValue - startValue;
        float currentTime = 0f;

        while (currentTime <= FADE_TIME_ACTIVEUI)
        {
            currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_ACTIVEUI)) * delta;

            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x,currentValue);

            yield return null;
            currentTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// The state flips to HIDDEN at once, but the button colour and panel deactivation wait for the
    /// slide to finish; if a show interrupts it, ShowLyricsUI resets both.
    /// </summary>
    private IEnumerator HideLyricsUI()
    {
        m_lyricsUIState = LyricsUIState.HIDDEN;
        RectTransform rt = lyricsUIBG.GetComponent<RectTransform>();

        float startValue = rt.anchoredPosition.y;
        float currentValue = startValue;
        float endValue = 0f;
        float delta = endValue - startValue;
        float currentTime = 0f;

        while (currentTime <= FADE_TIME_ACTIVEUI)
        {
            currentValue = startValue + this.localLerpCurve.Evaluate(currentTime/(FADE_TIME_ACTIVEUI)) * delta;

            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x,currentValue);

            yield return null;
            currentTime += Time.deltaTime;
        }

        lyricsButton.color = Color.white;
        lyricsUIBG.gameObject.SetActive(false);
    }
}
