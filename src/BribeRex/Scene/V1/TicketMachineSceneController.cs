/*
 * Runs the scene shown after a video, where earned tickets are presented and the next video counts
 * down. A static Show overload stores the previous and earned tickets, the no-tickets reason and
 * the exit scene in static fields, then loads the TicketMachine scene, whose new instance reads
 * them in Start. Start resolves the played video and its suggestions, sends analytics and passes
 * the counts and favorite state to the ticket machine, keeping the countdown hidden. Once
 * OnTicketMachineAnimationDone is called, the countdown appears and Update counts down to
 * autoplaying the first suggestion unless the cart popup pauses it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BribeRex.Utility.V1;
using BribeRex.Helpers.V1;
using Newtonsoft.Json;

namespace BribeRex.Scene.V1
{
    public class TicketMachineSceneController : MonoBehaviour
    {
        /// <summary>
        /// Why no tickets were awarded; of these values, only TooManyVideosToday changes behaviour
        /// in this class, by playing a voice-over when the animation finishes.
        /// </summary>
        public enum NoTicketsReason
        {
            None = 0,
            AutoPlayMax,
            NotEnoughTime,
            TooManyVideosToday
        }

        private AudioClip m_voiceOver;
        private AudioClip m_sparkle;

        public AudioClip m_favoriteSFX;
        public AudioClip m_unFavoriteSFX;
        public AudioClip m_sparkleSFX;

        public Image m_background;
        public Sprite m_backgroundAZ;
        public Sprite m_backgroundClassic;
        public Sprite m_backgroundOriginal;

        public AudioClip m_tooManyVidoesToday;

        public TicketsPopupController m_ticketsPopup;
        public float m_countdownDuration = 30f;
        public float m_countdownBufferBefore;
        public float m_countdownBufferAfter;
        public ParticleAnimation m_favoriteParticleAnimation;
        public TicketMachineController m_ticketMachine;
        public CountdownTimerController m_countdownTimer;
        /// <summary>
        /// Seconds left before autoplay; zero keeps Update idle, and it only becomes positive in
        /// OnTicketMachineAnimationDone.
        /// </summary>
        private float m_autoPlayTimeRemaining;
        /// <summary>
        /// Stays false until the ticket animation is done, so OnCartButton ignores presses while
        /// tickets are still being shown.
        /// </summary>
        private bool m_cartButtonEnabled;
        /// <summary>
        /// These are static because Show sets them before the scene loads, and the scene's new
        /// instance reads them in Start; they keep their values until the next Show call.
        /// </summary>
        private static int m_ticketsEarned;
        private static int m_ticketsPrevious = 0;
        private static NoTicketsReason m_noTicketsReason;
        private static CustomVideoPlayerController.ExitScene m_exitScene;
        public AudioTrigger[] m_ticketAwardSounds;

        private VideoContent.VideoCategory m_videoCategory;
        private int m_videoIndex;
        private VideoContent.Video[] m_videos;

        void Awake()
        {
            TransitionManager.EnsureTransitionManager();
        }

        // Use this for initialization
        void Start()
        {
            // This must run first, because the analytics, the background and the suggestion
            // buttons below all read m_videoCategory, m_videoIndex and m_videos.
            FindVideo();

            // With nothing earned, the award sound triggers are switched off so the machine's
            // sequence plays without them.
            if (m_ticketsEarned == 0)
            {
                // disable ticket award SFX
                foreach (AudioTrigger trigger in m_ticketAwardSounds)
                {
                    trigger.gameObject.SetActive(false);
                }
            }

            string categoryName = AnalyticsUtilities.GetVideoCategoryString((int)m_videoCategory);
            string cid = VideoContent.GetVideoCID(m_videoCategory, m_videoIndex);
            // Builds the page hierarchy for the countdown page; the last level adds the video's
            // CID, and kvp5 repeats the full path.
            string kvp = "music video member::music video music videos::music video " + categoryName + "::music video ticket machine - countdown - " + cid;
            string kvp1, kvp2, kvp3, kvp4, kvp5;
            kvp1 = "music video member::music video music video";
            kvp2 = "music video member";
            kvp3 = "music video member::music video music videos";
            kvp4 = "music video member::music video music videos::music video " + categoryName;
            kvp5 = kvp;
            AnalyticsUtilities.AnalyticsPageEvent(kvp, kvp1, kvp2, kvp3, kvp4, kvp5);
            Dictionary<string, string> kvps = new Dictionary<string, string>();
            kvps.Add("cid", cid);
            kvps.Add("ticketsEarned", m_ticketsEarned.ToString());
            // The custom event carries one "kvp" entry whose value is itself a JSON string, for
            // example {"cid":…,"ticketsEarned":"3"} for three tickets.
            string serializedKvps = JsonConvert.SerializeObject(kvps);
            Dictionary<string, string> ticketData = new Dictionary<string, string>();
            ticketData.Add("kvp",serializedKvps);
            AnalyticsUtilities.AnalyticsCustomEvent("@ticketMachine", ticketData);

            m_ticketMachine.ticketsEarned = m_ticketsEarned;
            // The machine displays previous plus earned; with 10 previous and 3 earned, it shows
            // 10 at first and 13 at the end.
            m_ticketMachine.finalTicketCount = m_ticketsPrevious + m_ticketsEarned;
            m_ticketMachine.favoriteToggled = SaveData.activeUser.IsFavorite(CustomVideoPlayerController.currentRawVideoCategory, CustomVideoPlayerController.currentRawVideoIndex);
            // The countdown is hidden here and only activated in OnTicketMachineAnimationDone,
            // after the ticket sequence finishes.
            m_countdownTimer.gameObject.SetActive(false);
            m_countdownTimer.initialDelay = m_countdownBufferBefore;
            m_countdownTimer.duration = m_countdownDuration;
            m_autoPlayTimeRemaining = 0f;
            m_cartButtonEnabled = false;

            SetBackgroundImage();
            ApplyVideoAssets();
        }

        // Finds the played video in the category it was played from, else in its own category, with its suggestions
        void FindVideo()
        {
            m_videoCategory = CustomVideoPlayerController.currentVideoCategory;
            m_videoIndex = VideoContent.GetVideoCategoryIndex(m_videoCategory, VideoContent.GetVideoCID(CustomVideoPlayerController.currentRawVideoCategory, CustomVideoPlayerController.currentRawVideoIndex));
            m_videos = VideoContent.GetSuggestedVideos(m_videoCategory, m_videoIndex);

            if (m_videoIndex < 0)
            {
                m_videoCategory = CustomVideoPlayerController.currentRawVideoCategory;
                m_videoIndex = CustomVideoPlayerController.currentRawVideoIndex;
                m_videos = VideoContent.GetSuggestedVideos(m_videoCategory, m_videoIndex);
            }

            foreach (VideoContent.Video video in m_videos)
            {
                video.LoadResources();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Time only runs down while the countdown timer is not paused, which is how the cart
            // popup holds off autoplay.
            if (m_autoPlayTimeRemaining > 0f && !m_countdownTimer.m_paused)
            {
                // Clamping at zero makes the equality test exact, and because the outer check then
                // fails, TriggerAutoplay fires once.
                m_autoPlayTimeRemaining = Mathf.Max(0f, m_autoPlayTimeRemaining - Time.deltaTime);
                if (m_autoPlayTimeRemaining == 0f)
                {
                    TriggerAutoplay();
                }
            }
        }

        void OnDestroy()
        {
            // Saved data is written when the scene is torn down, which keeps favorite changes made
            // on this screen.
            SaveData.Save();
        }

        /// <summary>
        /// Looks up the video at m_videoIndex in m_videoCategory, so FindVideo must have set a
        /// valid index first. The sprite follows the video's own category, and any other category
        /// keeps the background set in the scene.
        /// </summary>
        protected void SetBackgroundImage()
        {
		    VideoContent.Video[] videos = VideoContent.GetCategoryVideos(m_videoCategory);
		    VideoContent.Video video = videos[m_videoIndex];
            if (video.category == VideoContent.VideoCategory.AZLetterSongs)
            {
                m_background.sprite = m_backgroundAZ;
            }
            else if (video.category == VideoContent.VideoCategory.ClassicSongs)
            {
                m_background.sprite = m_backgroundClassic;
            }
            else if (video.category == VideoContent.VideoCategory.OriginalSongs)
            {
                m_background.sprite = m_backgroundOriginal;
            }
        }

        public void OnTicketMachineAnimationDone()
        {
            m_countdownTimer.gameObject.SetActive(true);
            m_cartButtonEnabled = true;
            // Autoplay waits for the timer's initial delay, its duration and the trailing buffer;
            // for example 2 + 30 + 1 gives 33 seconds.
            m_autoPlayTimeRemaining = m_countdownDuration + m_countdownBufferBefore + m_countdownBufferAfter;
            if (m_noTicketsReason == NoTicketsReason.TooManyVideosToday)
            {
                TransitionManager.PlayVoiceOver(m_tooManyVidoesToday);
            }
        }

        public void OnPlayAgainButton()
        {
            string cid = VideoContent.GetVideoCID(m_videoCategory, m_videoIndex);
            // Passing m_exitScene on keeps the back button's destination the same after the
            // replay.
            CustomVideoPlayerController.Show(m_videoCategory, m_videoIndex, true, m_exitScene);
            AnalyticsUtilities.AnalyticsLinkEvent("music video:ticket machine:play again:" + cid);
        }

        public void OnFavoriteToggled(bool favorite)
        {
            // The favorite is resolved from the raw category and index, which may differ from
            // m_videoCategory when the video was played from another list.
            VideoContent.Video video = VideoContent.GetCategoryVideo(CustomVideoPlayerController.currentRawVideoCategory, CustomVideoPlayerController.currentRawVideoIndex);
            string cid = video.cid;
            if (favorite)
            {
                m_favoriteParticleAnimation.StartParticles(0.5f);
                SaveData.activeUser.AddFavorite(video.category, video.index);
                ActivityEventManager.instance.RecordAddFavorite(cid);
                TransitionManager.PlayVoiceOver(m_favoriteSFX);
                AnalyticsUtilities.AnalyticsLinkEvent("music video:ticket machine:favorite:" + cid);
            }
            else
            {
                SaveData.activeUser.RemoveFavorite(video.category, video.index);
                // The index and the suggestion buttons are recomputed after the saved favorites
                // change; if the video is no longer found in the current category, FindVideo falls
                // back to its raw category.
                FindVideo();
                ApplyVideoAssets();
                ActivityEventManager.instance.RecordRemoveFavorite(cid);
                TransitionManager.PlayVoiceOver(m_unFavoriteSFX);
                AnalyticsUtilities.AnalyticsLinkEvent("music video:ticket machine:unfavorite:" + cid);
            }
        }

        public void OnBackButton()
        {
            // Each known exit scene maps to one destination; any other value leaves the back
            // button without effect.
            switch (m_exitScene)
            {
                case CustomVideoPlayerController.ExitScene.Main:
                    SceneMain.Show(true);
                    break;
                case CustomVideoPlayerController.ExitScene.Browse:
                    BrowseController.ShowBrowser(m_videoCategory, null);
                    break;
                case CustomVideoPlayerController.ExitScene.Lyrics:
                    SceneMain.Show(SceneMain.SubMenu.Lyrics, m_videoCategory, true);
                    break;
                case CustomVideoPlayerController.ExitScene.ParentTips:
                    SceneMain.Show(SceneMain.SubMenu.ParentTips, m_videoCategory, true);
                    break;
            }
        }

        public void OnCartButton()
        {
            if (m_cartButtonEnabled)
            {
                // Pausing the timer also freezes the autoplay countdown in Update until
                // OnTicketsPopupDone clears the pause.
                m_countdownTimer.m_paused = true;
                string cid = VideoContent.GetVideoCID(m_videoCategory, m_videoIndex);
                AnalyticsUtilities.AnalyticsLinkEvent("music video:ticket machine:go shopping:" + cid);
                string categoryName = AnalyticsUtilities.GetVideoCategoryString((int)m_videoCategory);
                string musicVideos = "music video member::music video music videos";
                string category = "music video member::music video music videos::music video " + categoryName;
                string kvp1, kvp2, kvp3, kvp4, kvp5, kvp6;
                // Every level here prepends "music video member::" to strings that already start
                // with it, so the sent paths carry that prefix twice.
                kvp1 = "music video member::" + musicVideos + "::" + category + "::music video tickets modal";
                kvp2 = "music video member::" + musicVideos;
                kvp3 = "music video member";
                kvp4 = "music video member::" + musicVideos;
                kvp5 = "music video member::" + musicVideos + "::" + category;
                kvp6 = "music video member::" + musicVideos + "::" + category + "::music video tickets modal";
                AnalyticsUtilities.AnalyticsPageEvent(kvp1, kvp2, kvp3, kvp4, kvp5, kvp6);
                StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_ticketsPopup.gameObject));
            }
        }

        public void OnTicketsPopupDone()
        {
            m_countdownTimer.m_paused = false;
        }

        public void OnPlayVideo(int videoIndex)
        {
            // videoIndex is a slot in the suggestion list, not a category index; the chosen video
            // is mapped back into m_videoCategory by CID before it is shown.
            VideoContent.Video video = m_videos[videoIndex];
            Dictionary<string, string> kvps = new Dictionary<string, string>();
            string cid = video.cid;
            kvps.Add("cid", VideoContent.GetVideoCID(m_videoCategory, m_videoIndex));
            kvps.Add("nextVideoId", cid);
            string serializedKvps = JsonConvert.SerializeObject(kvps);
            Dictionary<string, string> nextVideoData = new Dictionary<string, string>();
            nextVideoData.Add("kvp", serializedKvps);
            AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:countdown:newVideo:manual", nextVideoData);
            
            string cateogryName = AnalyticsUtilities.GetVideoCategoryString((int)video.category);
            // The link event labels the video with its own category and index, while playback uses
            // its index within m_videoCategory.
            AnalyticsUtilities.AnalyticsLinkEvent("music video:ticket machine:countdown:" + cateogryName + ":play:"
                                                                                          + video.index + ":"
                                                                                          + cid);
            int newCategoryIndex = VideoContent.GetVideoCategoryIndex(m_videoCategory, video.cid);
            CustomVideoPlayerController.Show(m_videoCategory, newCategoryIndex, true, m_exitScene);
        }

        void ApplyVideoAssets()
        {
            int index = 0;
            foreach (VideoContent.Video video in m_videos)
            {
                // Suggestion N is bound to the scene object named "Video N", so the scene needs
                // one such object with a VideoButtonController for each suggestion.
                GameObject buttonObject = GameObject.Find("Video " + index++);
                VideoButtonController button = buttonObject.GetComponent<VideoButtonController>();
                button.video = video;
                button.labelColor = Color.black;
            }
        }

        /// <summary>
        /// Autoplay always picks the first suggestion, looked up by CID in m_videoCategory, and
        /// passes false where a manual choice passes true.
        /// </summary>
        void TriggerAutoplay()
        {
            Dictionary<string, string> kvps = new Dictionary<string, string>();
            string cid = VideoContent.GetVideoCID(m_videoCategory, m_videoIndex);
            kvps.Add("cid", cid);
            string nextCID = VideoContent.GetVideoCID(m_videos[0].category, m_videos[0].index);
            kvps.Add("nextVideoId", nextCID);
            string serializedKvps = JsonConvert.SerializeObject(kvps);
            Dictionary<string, string> nextVideoData = new Dictionary<string, string>();
            nextVideoData.Add("kvp", serializedKvps);
            AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:countdown:newVideo:auto", nextVideoData);
            int index = VideoContent.GetVideoCategoryIndex(m_videoCategory, m_videos[0].cid);
            CustomVideoPlayerController.Show(m_videoCategory, index, false, m_exitScene);
        }

        /// <summary>
        /// Used when tickets were earned; it clears any earlier no-tickets reason before the scene
        /// loads.
        /// </summary>
        public static void Show(int ticketsPrevious, int ticketsEarned, CustomVideoPlayerController.ExitScene exitScene)
        {
            m_exitScene = exitScene;
            m_ticketsPrevious = ticketsPrevious;
            m_ticketsEarned = ticketsEarned;
            m_noTicketsReason = NoTicketsReason.None;
            TransitionManager.LoadScene("TicketMachine");
        }

        /// <summary>
        /// Used when nothing was earned; it zeroes the earned count and records the reason for the
        /// scene to act on.
        /// </summary>
        public static void Show(int ticketsPrevious, NoTicketsReason reason, CustomVideoPlayerController.ExitScene exitScene)
        {
            m_exitScene = exitScene;
            m_ticketsPrevious = ticketsPrevious;
            m_ticketsEarned = 0;
            m_noTicketsReason = reason;
            TransitionManager.LoadScene("TicketMachine");
        }
    }
}
