/*
 * Bridges the webview's audio and video calls to Unity's audio and video controllers and reports
 * progress back to the page through a WebviewEventDispatcher found in Start. Audio runs AddAudio
 * (preload under a numeric string id), then AudioLoaded, then PlayAudio, which starts a coroutine
 * polling the position every half second, then AudioFinished. Stop, pause, seek and position
 * queries act on the same id. Video has two paths: PlayVideoActivity forces landscape and
 * announces an activity video by message, while PlayVideoWeb plays a fixed local clip through
 * VideoController. b_back_webview records which path ran last, and BackButtonClicked uses it to
 * pick the teardown that hides the player and shows the webview.
 */
#region Using Statements
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.UI.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.UnityAudio.V1;
using Newtonsoft.Json;

#endregion

namespace CYDAVIK.DalneTia.Webview.Components
{
    public class UnityWebviewAppCallsMedia : MonoBehaviour
    {
        #region Private Fields

        /// <summary>
        /// Fixed clip that PlayVideoWeb plays from Videos/Web/, whatever the page's request
        /// contains.
        /// </summary>
        private const string WEB_AD_VIDEO_FILE_NAME = "wia_html5_shell_classroom_end_20160212.mp4";

        /// <summary>
        /// Every report back to the page (audio loaded, playing, position, done) goes through this
        /// component, which must sit on the same GameObject.
        /// </summary>
        private WebviewEventDispatcher m_WebviewEventDispatcher;

        private UnityAudioPlayerController m_audioController;
        /// <summary>
        /// Handle of the latest position-polling coroutine. PlayAudio replaces it on each play
        /// without stopping the earlier one, so several sounds can be polled at once.
        /// </summary>
        private IEnumerator m_audioPosition;

        private ScreenOrientation m_genericOrientation;

        private bool m_isPlaying;
        private bool m_isLoaded;

        /// <summary>
        /// JSON stored by PlayVideoActivity just before videoActivityStart parses it.
        /// </summary>
        private string m_activity_jsonObject;
        private int m_videoId;
        private string m_videoUrl;
        private long m_gameResultId;
        /// <summary>
        /// True after PlayVideoWeb and false after PlayVideoActivity; BackButtonClicked uses it to
        /// pick the matching teardown.
        /// </summary>
        private bool b_back_webview = false;
        private bool m_playedAgain;
        /// <summary>
        /// Set to 1 when an activity video reaches its end.
        /// </summary>
        private float m_percent;

        #endregion

        #region Unity Inspector Variables
        #endregion

        #region Overrides
        #endregion

        #region Private Methods
        #endregion

        #region Protected Methods
        #endregion

        #region Public Methods

        public bool playedAgain { get { return m_playedAgain; } }
        public float percent { get { return m_percent; } }
        public int videoId { get { return m_videoId; } }
        /// <summary>
        /// Set from outside and sent with VideoAppCallEndSC when an activity video ends.
        /// </summary>
        public long gameResultId { get{ return m_gameResultId; }  set{ m_gameResultId = value; } }
        public string videoUrl { get { return m_videoUrl; } set { m_videoUrl = value; } }

        private void Start()
        {
            // Both collaborators are cached here, so audio and video calls that arrive before
            // Start has run find them null.
            m_WebviewEventDispatcher = this.gameObject.GetComponent<WebviewEventDispatcher>();
            m_audioController = UnityAudioPlayerController.instance;
        }

        //-- Audio
        public void AddAudio(string jsonUnityCall)
        {
            addSound addSoundObject = JsonConvert.DeserializeObject<addSound>(jsonUnityCall);
            if(addSoundObject != null)
            {

                // Sound id 0 clears all webview audio before loading, so a page can begin a fresh
                // set of sounds by sending id 0 first.
                if(addSoundObject.soundId == 0)
                {
                    UnityWebviewController.instance.ClearAudio();
                }

                bool isLooped = false;
                AudioGroupType GroupType = AudioGroupType.MASTER;
                // "background" sounds loop in the background group, and "content" sounds play once
                // in the content group. Any other type plays once in the master group.
                if(addSoundObject.type == "background")
                {
                    isLooped = true;
                    GroupType = AudioGroupType.BACKGROUND_AUDIO;
                }
                else if(addSoundObject.type == "content")
                {
                    isLooped = false;
                    GroupType = AudioGroupType.CONTENT_AUDIO;
                }


                string tempAudioPath = addSoundObject.audioPath;
                // A query string is cut off before the path is used, e.g. "audio/intro.mp3?v=3"
                // becomes "audio/intro.mp3"; a null audioPath throws here.
                string[] tempPathSplit = tempAudioPath.Split(new char[] { '?' });
                tempAudioPath = tempPathSplit[0];

                SoundConfigParamObject parameters = new SoundConfigParamObject();
                parameters.m_pathToClip = tempAudioPath;
                // The integer id becomes the controller's string key, e.g. 7 becomes "7";
                // AudioLoaded and AudioFinished parse it back to report to the page.
                parameters.m_uniqueId = addSoundObject.soundId.ToString();
                parameters.m_isLooped = isLooped; 
                parameters.m_finishedPlayingCallback = AudioFinished;
                parameters.m_groupType = GroupType;

                m_audioController.PreloadSound(parameters, AudioLoaded);
            }
            else
            {
                Debug.LogError("AddSound audio call did not parse");
            }

        }
        private void AudioLoaded(bool success, string id)
        {
            if (success)
            {
                Debug.Log("Audio about to load " + id);
                int tempId=0;
                // Only ids that parse as integers are reported, together with the clip's duration,
                // which is fetched again from the controller by the same key.
                if (int.TryParse(id, out tempId))
                {
                    Debug.Log("Audio should load" + id);
                    m_WebviewEventDispatcher.AudioLoadedEvent(tempId, m_audioController.GetSound2D(id).duration);
                }
                else
                {
                    Debug.LogError("Audio id not parsed on Webview AudioLoaded event");
                }
            }
            else
            {
                Debug.LogError("Webview audio ID: " + id + "failed to preload.");
            }

        }
        private void AudioFinished(string uniqueId)
        {
            int tempId = 0;
            // Finished sounds are reported to the page by integer id; a key that does not parse is
            // only logged.
            if (int.TryParse(uniqueId, out tempId))
            {
                m_WebviewEventDispatcher.AudioDoneEvent(tempId);
            }
            else
            {
                Debug.LogError("Webview Audio finished couldn't parse integer ID");
            }
        }

        public void PlayAudio(string jsonUnityCall)
        {
            // A null or empty call is ignored before parsing.
            if (string.IsNullOrEmpty(jsonUnityCall))
            {
                return;
            }
            play playObject = JsonConvert.DeserializeObject<play>(jsonUnityCall);
            if (playObject != null)
            {
                // Only playerId is used; the request's position and isVideo are not read.
                Sound2D playerToPlay = m_audioController.GetSound2D(playObject.playerId.ToString());
                if (playerToPlay == null)
                {
                    Debug.LogError("Webview audio ID: " + playObject.playerId + " is not loaded.");
                }
                else if (!playerToPlay.isPlaying)
                {
                    // The page is told about playback only inside the controller's callback, which
                    // also starts position polling for that id.
                    m_audioController.PlaySoundById(playObject.playerId.ToString(), delegate(string soundUniqueID)
                    {
                        m_WebviewEventDispatcher.AudioPlayingEvent(playObject.playerId);
                        m_audioPosition = UpdateAudioPosition(playObject.playerId);
                        StartCoroutine(m_audioPosition);
                        Debug.Log("Audio should have played for " + playObject.playerId);
                    });
                }
                else
                {
                    Debug.Log("Audio tried to play but was already playing.");
                }
            }
        }
        public void StopAudio(string jsonUnityCall)
        {
            stop stopObject = JsonConvert.DeserializeObject<stop>(jsonUnityCall);
            if(stopObject != null)
            {
                m_audioController.StopSound(stopObject.playerId.ToString());
            }
        }
        public void PauseAudio(string jsonUnityCall)
        {
            pause pauseObject = JsonConvert.DeserializeObject<pause>(jsonUnityCall);
            if(pauseObject != null)
            {
                // Pause and stop use the same string key that AddAudio built from the integer id.
                m_audioController.PauseSound(pauseObject.playerId.ToString());
            }
        }
        public void GetAudioProperties(string jsonUnityCall)
        {
            getPlayerProperties getPlayerPropertiesObject = JsonConvert.DeserializeObject<getPlayerProperties>(jsonUnityCall);
            if(getPlayerPropertiesObject != null)
            {
                // Sends the sound's current play time, as GetTimeAsSeconds returns it, back to the
                // page.
                m_WebviewEventDispatcher.AudioPositionEvent(getPlayerPropertiesObject.playerId, m_audioController.GetTimeAsSeconds(getPlayerPropertiesObject.playerId.ToString()));
            }
        }
        public void SetAudioPosition(string jsonUnityCall)
        {
            setPlayerProperties setPlayerPropertiesObject = JsonConvert.DeserializeObject<setPlayerProperties>(jsonUnityCall);
            if(setPlayerPropertiesObject != null)
            {
                // Only playerId and value are read; value is passed to SetTimeAsSeconds whatever
                // the property field says.
                m_audioController.SetTimeAsSeconds(setPlayerPropertiesObject.playerId.ToString(), setPlayerPropertiesObject.value, true);
            }
        }
        public void FlushCollection(string[] parameterArray) 
        {
        	Debug.LogWarning("--Release memory  sc true");
        	// The parameters are ignored; each call sends ReleaseMemorySC(true).
        	Transmitter.instance.Send(new ReleaseMemorySC(true ));
        }
        #region Seek audio and update it
        // FromWeb
        private bool checkIfAudioFinished(int soundID)
        {

            // Returns false for unknown ids without reporting; for a known id it reports the
            // current position on every call.
            string UniqueID = soundID.ToString();
            if(m_audioController.GetSound2D(UniqueID) != null)
            {
                // The last second counts as finished: with a 30-second clip, a time of 29 or more
                // ends polling.
                if (m_audioController.GetTimeAsSeconds(UniqueID) >= m_audioController.GetSound2D(UniqueID).duration - 1)
                {
                    m_WebviewEventDispatcher.AudioPositionEvent(soundID, m_audioController.GetTimeAsSeconds(UniqueID));
                    return true;
                }
                else
                {
                    m_WebviewEventDispatcher.AudioPositionEvent(soundID, m_audioController.GetTimeAsSeconds(UniqueID));
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        private IEnumerator UpdateAudioPosition(int uniqueId)
        {
            Sound2D soundToPlay = m_audioController.GetSound2D(uniqueId.ToString());
            // Polls every half second, reporting the position on each check, and ends without a
            // final event once the sound stops playing, e.g. after PauseAudio or StopAudio.
            while(!checkIfAudioFinished(uniqueId))
            {
                if(!soundToPlay.isPlaying)
                {
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
                Debug.Log("update audio position ");
            }
            // On reaching the end, a final position equal to the full duration is sent, so a clip
            // caught at 29.4 of 30 is reported as 30.
            if(soundToPlay != null)
            {
                m_WebviewEventDispatcher.AudioPositionEvent(uniqueId, soundToPlay.duration);
            }

        }

        #endregion

        #region Videos

        /// <summary>
        /// Must be started as a coroutine. It sets the native back handler and the spinner, records
        /// and forces landscape orientation, then stores the JSON and starts the activity.
        /// </summary>
        public IEnumerator PlayVideoActivity(string jsonObject)
        {
            WindowsManager.instance.m_native_back_delegate = new WindowsManager.NativeBackDelegate(BackButtonClicked);
            LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
            b_back_webview = false;
            // Remembers landscape if either landscape autorotation was already allowed, and
            // portrait otherwise.
            if(Screen.autorotateToLandscapeLeft ||Screen.autorotateToLandscapeRight)
            {
                m_genericOrientation = ScreenOrientation.LandscapeLeft;
            }
            else
            {
                m_genericOrientation = ScreenOrientation.Portrait;
            }

            // When the screen is not already landscape, it follows the device if the device is
            // held landscape-right; in every other case Landscape is used.
            if(Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.Landscape)
            {
                if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                }
                else if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
                {
                    Screen.orientation = ScreenOrientation.Landscape;
                }
                else
                {
                    Screen.orientation = ScreenOrientation.Landscape;
                }
            }
            yield return null;
            // One frame later autorotation is limited to the two landscape sides. A further frame
            // later AutoRotation is turned on, so the screen can flip between landscape sides but
            // not return to portrait.
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            yield return null;
            Screen.orientation = ScreenOrientation.AutoRotation;

            m_activity_jsonObject = jsonObject;

            // videoActivityStart reads m_activity_jsonObject, so the assignment above must come
            // first.
            videoActivityStart();

            yield return null ;
        }


        public void HideWebViewForVideoAppCalls()
        {
            // The status is set to WebviewVideo before the webview is hidden.
            UnityWebviewController.instance.SetWebviewStatus(WebviewStatus.WebviewVideo);
            UnityWebviewController.instance.m_Webview.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        }

        #region Video Web Asset
        private void ShowWebView()
        {
            UnityWebviewController.instance.SetWebviewStatus(WebviewStatus.WebviewSceneVisible);
            // The shell panel is turned back on before the webview is shown.
            Transmitter.instance.Send(new ChangeShellPanelSC(true));

            UnityWebviewController.instance.m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        }

        public IEnumerator PlayVideoWeb(string jsonObject)
        {
            // Web videos route back presses to BackButtonClicked from both the native back button
            // and VideoController's on-screen button. The on-screen button's earlier listeners are
            // all removed first.
            WindowsManager.instance.m_native_back_delegate = new WindowsManager.NativeBackDelegate(BackButtonClicked);
            LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
            b_back_webview = true;
            VideoController.Instance.backButton.m_click.RemoveAllListeners();

            VideoController.Instance.backButton.m_click.AddListener(delegate () {
                BackButtonClicked();
            });
            yield return null;

            // The request is parsed, but none of its fields are used; the clip is always
            // WEB_AD_VIDEO_FILE_NAME.
            showVideoActivity showVideoActivityObject = JsonConvert.DeserializeObject<showVideoActivity>(jsonObject);

            string videoUrl = "Videos/Web/" + WEB_AD_VIDEO_FILE_NAME; 

            Transmitter.instance.Send(new ChangeShellPanelSC(false));
            VideoController.Instance.lyricsButton.transform.parent.gameObject.SetActive(false);

            // Looping is turned off for this clip, and the lyrics panel is hidden above.
            VideoController.Instance.videoCtrl.m_bLoop = false;

            Transmitter.instance.Send(new ChangeShellPanelSC(false));
            HideWebViewForVideoAppCalls();
            m_isLoaded = true;

            // VideoController is given videoWebOnReady and videoWebOnEnd; the first hides the
            // spinner shown above.
            VideoController.Instance.LoadAndPlayVideo(videoUrl, videoWebOnReady, videoWebOnEnd);
        }
        #endregion

        public void videoFirstFrameReady()
        {
            // Hides the spinner that PlayVideoActivity showed; videoActivityOnReady does not hide
            // it.
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }


        #region Video Activity
        public void videoActivityBack()
        {
            // The clip is stopped and unloaded before the player is hidden and the webview is
            // shown again.
            videoActivityDone();
            StartCoroutine(HideVideoPlayer());
            VideoController.Instance.lyricsButton.transform.parent.gameObject.SetActive(true);
            ShowWebView();
        }
        private void videoActivityDone()
        {
            VideoController.Instance.videoCtrl.Stop();
            // Activity videos are unloaded here, while videoWebDone only stops web videos.
            VideoController.Instance.videoCtrl.UnLoad();
        }

        private void videoActivityEnded()
        {
            // Marks the activity as fully watched and reports the end with the current
            // gameResultId. Unlike the back path, it does not hide the player or show the webview.
            m_percent = 1f;
            videoActivityDone();
            Transmitter.instance.Send(new VideoAppCallEndSC(m_gameResultId));
        }

        public void videoActivityOnEnd()
        {
            videoActivityEnded();
        }

        public void videoActivityOnReady()
        {
            if (!UnityWebviewController.instance.m_Webview.IsHidden())
            {
                HideWebViewForVideoAppCalls();
            }
        }

        public void videoActivityStart()
        {
            showVideoActivity activityObject = JsonConvert.DeserializeObject<showVideoActivity>(m_activity_jsonObject);
            // A missing request or a movieId of 0 stops here with only a log.
            if (activityObject != null && activityObject.movieId != 0)
            {
                m_videoUrl = activityObject.videoPath;
                m_videoId = activityObject.movieId;
                // The "pathid" cookie of the primary domain is sent with the movie id. This method
                // plays nothing itself; it only sends VideoAppCallStartSC.
                string m_pathId = UnityWebviewController.instance.m_Webview.GetCookie(UnityWebviewController.m_primaryDomain, "pathid");
                Transmitter.instance.Send(new VideoAppCallStartSC(m_videoId, m_pathId));
            }
            else
            {
                Debug.LogError("videoStartActivity, parameters are null");
            }
            
        }
        #endregion

        #region VideoWeb
        private void videoWebBack()
        {
            // Back on a web video tears down the same way as a finished one, but does not call the
            // page's videoEnded().
            videoWebDone();
        }

        private void videoWebDone()
        {

            VideoController.Instance.videoCtrl.Stop();

            StartCoroutine(HideVideoPlayer());
            VideoController.Instance.lyricsButton.transform.parent.gameObject.SetActive(true);
            ShowWebView();
        }

        private void videoWebEnded()
        {
            videoWebDone();
            string evalJavaScript = "videoEnded()";

            // Runs videoEnded() in the page so the page learns the clip finished.
            UnityWebviewController.instance.m_Webview.EvaluatingJavaScript(evalJavaScript);
        }

        private void videoWebOnEnd()
        {
            videoWebEnded();
        }

        private void videoWebOnReady()
        {
            if (!UnityWebviewController.instance.m_Webview.IsHidden())
            {
                HideWebViewForVideoAppCalls();
            }
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
        }


        #endregion
        #region Video Common
        private IEnumerator HideVideoPlayer()
        {
            // Runs up to its first yield as soon as it is started, so the back handler, webview
            // and shell panel come back at once. The flags clear only after VideoController has
            // reset orientation and hidden the player.
            WindowsManager.instance.NativeBackButtonDefault();
            UnityWebviewController.instance.m_Webview.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
            Transmitter.instance.Send(new ChangeShellPanelSC(true));
            yield return VideoController.Instance.ResetOrientationAndHideVideoPlayer();
            m_isPlaying = false;
            m_isLoaded = false;
            yield return null;
        }

        private void BackButtonClicked()
        {
            // The spinner is hidden first, since back can be pressed while loading is still shown.
            LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

            // The teardown is chosen by b_back_webview, set by whichever of PlayVideoWeb or
            // PlayVideoActivity ran last.
            if (b_back_webview)
            {
                videoWebBack();
            }
            else
            {
                videoActivityBack();
            }

        }

        #endregion
        #endregion

        #endregion

        #region Nested Classes
        /// <summary>
        /// soundId becomes the controller key, and type picks the audio group and looping in
        /// AddAudio.
        /// </summary>
        private class addSound : SiteToUnityCall
        {
            [JsonProperty("audioPath")]
            public string audioPath;
            [JsonProperty("soundId")]
            public int soundId;
            [JsonProperty("type")]
            public string type;
        }
        private class showVideo : SiteToUnityCall
        {
            [JsonProperty("videoPath")]
            public string videoPath;
            [JsonProperty("showControl")]
            public bool showControl;
        }

        private class getPlayerProperties : SiteToUnityCall
        {
            [JsonProperty("playerId")]
            public int playerId;
        }
        /// <summary>
        /// property is not read by SetAudioPosition; value is used as the position.
        /// </summary>
        private class setPlayerProperties : SiteToUnityCall
        {
            [JsonProperty("playerId")]
            public int playerId;
            [JsonProperty("property")]
            public string property;
            [JsonProperty("value")]
            public float value;
        }
        private class play : SiteToUnityCall
        {
            [JsonProperty("playerId")]
            public int playerId;
            [JsonProperty("position")]
            public float position;
            [JsonProperty("isVideo")]
            public string isVideo;
        }
        private class pause : SiteToUnityCall
        {
            [JsonProperty("playerId")]
            public int playerId;
            [JsonProperty("isVideo")]
            public string isVideo;
        }
        private class stop : SiteToUnityCall
        {
            [JsonProperty("playerId")]
            public int playerId;
            [JsonProperty("isVideo")]
            public string isVideo;
        }

        /// <summary>
        /// Parsed by videoActivityStart and by PlayVideoWeb; a movieId of 0 is treated as no
        /// activity.
        /// </summary>
        private class showVideoActivity : SiteToUnityCall
        {
            [JsonProperty("videoPath")]
            public string videoPath;
            [JsonProperty("movieId")]
            public int movieId;
            [JsonProperty("showControl")]
            public bool showControl;
        }

        private class flushCollection : SiteToUnityCall  { }
        #endregion
    }
}
