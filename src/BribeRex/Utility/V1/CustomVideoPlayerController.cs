/*
 * Plays one chosen video in its own scene, then awards tickets and hands off to the ticket machine
 * scene. The static Show stores the selection in static fields and loads the scene, so it must run
 * before the scene's Start, which reads those fields. Playback begins in OnIntroMidPoint with
 * OnVideoComplete as the end callback. Update then times the viewing, and OnVideoComplete uses
 * that time to decide the award. Back-button and favorite presses are routed here from the shared
 * VideoController buttons, and UserMissingSC commands stop playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BribeRex.Scene.V1;
using VideoCategory = BribeRex.Scene.V1.VideoContent.VideoCategory;
using Video = BribeRex.Scene.V1.VideoContent.Video;
using BribeRex.Helpers;
using BribeRex.Helpers.V1;
using CYDAVIK.Core.Synapse.V1;
using BribeRex.AppSession.V1;

namespace BribeRex.Utility.V1
{
    public class CustomVideoPlayerController : MonoBehaviour, ISynapseListener<UserMissingSC>
    {
        public UnityEvent m_videoComplete;
        public GameObject m_sceneContent;
        /// <summary>
        /// Index of the selection within the browsed category, kept separately from the index the
        /// video resolves to in its own category.
        /// </summary>
        static int m_videoIndex = 0;
        protected bool m_videoCompleteRecorded = false;
        private float m_videoTime = 0.0f;
        private int m_ticketsEarned = 0;
        /// <summary>
        /// Category the user browsed from, used when navigating back; m_rawVideoCategory is the
        /// video's own category.
        /// </summary>
        private static VideoCategory m_videoCategory = 0;
        private static int m_rawVideoIndex;
        private static VideoCategory m_rawVideoCategory = 0;
        /// <summary>
        /// Consecutive plays not started by the user; Show resets it to 0 on any user pick.
        /// </summary>
        private static int m_autoPlayCount = 0;
        private static ExitScene m_exitScene = ExitScene.Main;
        public enum ExitScene
        {
            Main,
            Lyrics,
            ParentTips,
            TicketMachine,
            Browse
        }
        /// <summary>
        /// Favorite change applied in OnDestroy: 1 adds, -1 removes, any other value does nothing.
        /// </summary>
        protected int m_addRemoveFavorite = 0;
        protected bool m_videoStarted = false;
        public static int currentVideoIndex { get { return m_videoIndex; } }
        public static VideoCategory currentVideoCategory { get { return m_videoCategory; } }
        public static int currentRawVideoIndex { get { return m_rawVideoIndex; } }
        public static VideoCategory currentRawVideoCategory { get { return m_rawVideoCategory; } }
        private void OnEnable()
        {
            // Clearing first leaves this controller's handler as the shared button's only
            // listener, so reloading the scene does not stack handlers.
            VideoController.Instance.backButton.m_click.RemoveAllListeners();
            VideoController.Instance.backButton.m_click.AddListener(OnBackButton);
        }
        // Use this for initialization
        void Start()
        {
            TransitionManager.EnsureTransitionManager();
            // Content stays hidden until OnIntroMidPoint starts playback.
            m_sceneContent.SetActive(false);
            m_videoStarted = false;
            m_videoTime = 0.0f;
            Video curVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
            VideoController.Instance.favoriteButton.m_toggled.RemoveAllListeners();
            VideoController.Instance.favoriteButton.m_toggled.AddListener(OnFavoriteButton);
            // The toggle starts from the saved favorite state of the video's own category and
            // index.
            VideoController.Instance.favoriteButton.selected = SaveData.activeUser.IsFavorite(curVideo.category, curVideo.index);
            ActivityEventManager.instance.RecordStartActivity(curVideo.cid);
        }
        void OnDestroy()
        {
            if (m_addRemoveFavorite == 1)
            {
                Video curVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
                SaveData.activeUser.AddFavorite(curVideo.category, curVideo.index);
                ActivityEventManager.instance.RecordAddFavorite(curVideo.cid);
            }
            else if (m_addRemoveFavorite == -1)
            {
                Video curVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
                SaveData.activeUser.RemoveFavorite(curVideo.category, curVideo.index);
                ActivityEventManager.instance.RecordRemoveFavorite(curVideo.cid);
            }
        }
        private void OnFavoriteButton(bool selected)
        {
            StartCoroutine(OnFavoriteButtonRun(selected));
        }
        /// <summary>
        /// Deferred to the end of the frame before the saved favorites and activity records change.
        /// </summary>
        private IEnumerator OnFavoriteButtonRun(bool selected)
        {
            yield return new WaitForEndOfFrame();
            Video curVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
            if (selected)
            {
                SaveData.activeUser.AddFavorite(curVideo.category, curVideo.index);
                ActivityEventManager.instance.RecordAddFavorite(curVideo.cid);
                SendFavoriteAnalytics(curVideo, true);
            }
            else
            {
                SaveData.activeUser.RemoveFavorite(curVideo.category, curVideo.index);
                ActivityEventManager.instance.RecordRemoveFavorite(curVideo.cid);
                SendFavoriteAnalytics(curVideo, false);
            }
        }
        private void SendFavoriteAnalytics(Video video, bool bFavorite)
        {
            string videoCategory = AnalyticsUtilities.GetVideoCategoryString((int)video.category);
            if (bFavorite)
                AnalyticsUtilities.AnalyticsLinkEvent("music video:video player:favorite:" + videoCategory + ":" + video.cid);
            else
                AnalyticsUtilities.AnalyticsLinkEvent("music video:video player:unfavorite:" + videoCategory + ":" + video.cid);
        }
        private void OnBackButton()
        {
            StartCoroutine(OnBackButtonRun());
        }
        /// <summary>
        /// Does nothing until OnIntroMidPoint has started the video. After that it ends playback,
        /// detaches the back handler, and returns to the scene picked by m_exitScene with the
        /// browsed category.
        /// </summary>
        private IEnumerator OnBackButtonRun()
        {
            yield return new WaitForEndOfFrame();
            if (m_videoStarted)
            {
                VideoController.Instance.EndVideo();
                VideoController.Instance.backButton.m_click.RemoveAllListeners();
                VideoController.Instance.HideVideoPlayer();

                Video rawVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
                switch (m_exitScene)
                {
                    case ExitScene.Main:
                        SceneMain.Show(true);
                        break;
                    case ExitScene.Browse:
                        BrowseController.ShowBrowser(m_videoCategory, null);
                        break;
                    case ExitScene.Lyrics:
                        SceneMain.Show(SceneMain.SubMenu.Lyrics, m_videoCategory, true);
                        break;
                    case ExitScene.ParentTips:
                        SceneMain.Show(SceneMain.SubMenu.ParentTips, m_videoCategory, true);
                        break;
                }
            }
        }
        void Update()
        {
            if (m_videoStarted)
            {
                // Adds frame time, not playback position, and only after playback starts, so the
                // intro is not counted.
                m_videoTime += Time.deltaTime;
            }
        }
        /// <summary>
        /// Returns 3 tickets or 0 and reports why through noTicketsReason. The checks run in order:
        /// auto-play limit, watch time, then daily views. The view is only recorded and saved when
        /// the first two pass, and it stays recorded even if the daily check then fails.
        /// </summary>
        protected int TrackVideoViewAndCalculateTicketsEarned(out TicketMachineSceneController.NoTicketsReason noTicketsReason)
        {
            // Duration is divided by 1000 and compared against the seconds counted in m_videoTime.
            float videoDuration = VideoController.Instance.videoCtrl.GetDuration() / 1000.0f;
            Debug.Log("VIDEO DURATION: " + videoDuration + "Play Time: " + m_videoTime);
            int ticketsEarnedFromCalc = 0;
            // After a user pick, three auto-plays still earn. The fourth makes the count 4 and
            // earns nothing.
            if (m_autoPlayCount > 3)
            {
                noTicketsReason = TicketMachineSceneController.NoTicketsReason.AutoPlayMax;
                return ticketsEarnedFromCalc;
            }

            // At least 60% of the duration must pass; a 120 s video needs 72 s of counted time.
            if (m_videoTime < videoDuration * 0.6f)
            {
                noTicketsReason = TicketMachineSceneController.NoTicketsReason.NotEnoughTime;
                return ticketsEarnedFromCalc;
            }
            int timesThisVideoHasBeenViewedToday = SaveData.activeUser.RecordVideoView(m_rawVideoCategory, m_rawVideoIndex);
            SaveData.Save();
            // The sixth and later views of the same video in a day earn nothing.
            if (timesThisVideoHasBeenViewedToday > 5)
            {
                noTicketsReason = TicketMachineSceneController.NoTicketsReason.TooManyVideosToday;
                return ticketsEarnedFromCalc;
            }
            noTicketsReason = TicketMachineSceneController.NoTicketsReason.None;
            return 3;
        }
        public void OnVideoComplete()
        {
            // The flag makes repeated completion callbacks award tickets only once per scene
            // instance.
            if (m_videoCompleteRecorded) return;
            m_videoCompleteRecorded = true;
            TicketMachineSceneController.NoTicketsReason noTicketsReason = new TicketMachineSceneController.NoTicketsReason();
            Video curVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
            m_ticketsEarned = TrackVideoViewAndCalculateTicketsEarned(out noTicketsReason);
            // Read before AddTickets so the ticket scene receives the count from before this
            // award.
            int oldCount = SaveData.activeUser.ticketCount;
            SaveData.activeUser.AddTickets(m_ticketsEarned);

            ActivityEventManager.instance.RecordEndActivity(curVideo.cid, m_ticketsEarned);

            string videoCategory = AnalyticsUtilities.GetVideoCategoryString((int)curVideo.category);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("cid", curVideo.cid);
            dict.Add("videoCategory", videoCategory);
            string videoName = curVideo.title;
            dict.Add("videoName", videoName);
            dict.Add("videoLocation", "music video app");
            // The fields travel as one JSON string under a single "kvp" key.
            string jsonDict = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
            Dictionary<string, string> dict2 = new Dictionary<string, string>();
            dict2.Add("kvp", jsonDict);
            AnalyticsUtilities.AnalyticsCustomEvent("@videoComplete", dict2);

            // The reason overload is used when nothing was earned, otherwise the ticket count is
            // passed.
            if (noTicketsReason != TicketMachineSceneController.NoTicketsReason.None)
                TicketMachineSceneController.Show(oldCount, noTicketsReason, m_exitScene);
            else
                TicketMachineSceneController.Show(oldCount, m_ticketsEarned, m_exitScene);
            VideoController.Instance.HideVideoPlayer();
        }

        /// <summary>
        /// Stops and hides the player only when playback has begun. Unlike the back button, it does
        /// not navigate anywhere.
        /// </summary>
        public void HandleSC(UserMissingSC command)
        {
            if (m_videoStarted)
            {
                VideoController.Instance.EndVideo();
                VideoController.Instance.backButton.m_click.RemoveAllListeners();
                VideoController.Instance.HideVideoPlayer();
            }
        }
        /// <summary>
        /// Runs partway through the intro transition. It starts the stored video, starts the timer
        /// in Update, shows the content, and finishes the transition.
        /// </summary>
        public void OnIntroMidPoint()
        {
            Video curVideo = VideoContent.GetCategoryVideo(m_rawVideoCategory, m_rawVideoIndex);
            VideoController.Instance.LoadAndPlayVideo(curVideo, OnVideoComplete);
            m_videoStarted = true;
            m_sceneContent.SetActive(true);
            TransitionManager.sharedInstance.endTransition();
        }
        public static void Show(VideoCategory videoCategory, int videoIndex, bool userInitiated, ExitScene exitScene)
        {
            m_videoCategory = videoCategory;
            m_videoIndex = videoIndex;
            m_exitScene = exitScene;
            // Resolves the browsed position to the video's own category and index, which
            // everything after scene load uses.
            Video curVideo = VideoContent.GetCategoryVideo(m_videoCategory, m_videoIndex);
            m_rawVideoCategory = curVideo.category;
            m_rawVideoIndex = curVideo.index;
            // Only non-user plays count toward the auto-play limit; a user pick clears the streak.
            if (!userInitiated)
            {
                m_autoPlayCount++;
            }
            else
            {
                m_autoPlayCount = 0;
            }
            TransitionManager.LoadScene("CustomVideoPlayer", null);
        }
    }
}
