/*
 * Builds a button for every video in three categories once in Awake, parents them all hidden under
 * the scroll content, and on enable or category change reveals only the current category's buttons
 * with staggered delays. The category is static, so ShowBrowser can set it before loading the
 * Lyrics scene and the new panel opens on it. Tapping a button opens the lyrics dialog for that
 * category and index and logs a link event. Update keeps the current category's tab focused, and
 * the scroll position drives a shadow animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BribeRex.Utility.V1;

namespace BribeRex.Scene.V1
{
    public class LyricsBrowseController : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives the panel: ShowBrowser sets it before loading the Lyrics scene,
        /// and the new instance's OnEnable shows that category. m_prevCategory starts equal to it
        /// so the first ShowThumbnails has a valid category to hide.
        /// </summary>
        private static VideoContent.VideoCategory m_category = VideoContent.VideoCategory.AZLetterSongs;
        private static VideoContent.VideoCategory m_prevCategory = m_category;
        public UnityEvent m_done;
        private Animator m_animator;

        /// <summary>
        /// The first button is shown after m_initialDelay and each later one m_perItemDelay after
        /// the one before.
        /// </summary>
        public float m_initialDelay;
        public float m_perItemDelay = 0.01f;

        /// <summary>
        /// Both arrays are indexed by the category cast to int and sized for the values 0, 1 and 2
        /// that Awake loops over; m_numVideos[j] is the length of m_videoButtons[j].
        /// </summary>
        private GameObject[][] m_videoButtons = new GameObject[3][];
        private int[] m_numVideos = new int[3];


        public Animator m_scrollControlShadow;
        public ScrollRect m_scrollRect;
        public SceneMain m_mainSceneController; 
        public OptionsDialogueController m_dialogueController;

        /// <summary>
        /// float.MaxValue means no scroll position has been recorded yet.
        /// </summary>
        protected float m_scrollValue0;

        private Transform m_content;

        //UI
        private GameObject m_dialogueBox;

        private void Awake()
        {
            TransitionManager.EnsureTransitionManager();

            //get this for later use:
            UnityEngine.Object thumbnailPrefab = Resources.Load("VideoButton");

            // Resources for all three categories are loaded before any button is built from their
            // videos.
            for (int i = 0; i < 3; ++i)
            {
                LoadResources((VideoContent.VideoCategory)i);
            }

            // Needs objects named Scroll View, with a Viewport/Content child, and
            // DialogueBoxHolder in the scene; the dialogue holder starts hidden.
            GameObject thumbBrowser = GameObject.Find("Scroll View");
            m_content = thumbBrowser.transform.FindChild("Viewport/Content");

            m_dialogueBox = GameObject.Find("DialogueBoxHolder");
            m_dialogueBox.SetActive(false);

            for (int j = 0; j < 3; ++j)
            {
                VideoContent.Video[] videos = VideoContent.GetCategoryVideos((VideoContent.VideoCategory)j);
                m_numVideos[j] = videos.Length;
                m_videoButtons[j] = new GameObject[m_numVideos[j]];
                int i = 0;
                int videoIndex = 0;
                foreach (VideoContent.Video video in videos)
                {
                    m_videoButtons[j][i] = Instantiate(thumbnailPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    GameObject videoButton = m_videoButtons[j][i];

                    VideoButtonController videoButtonController = videoButton.GetComponent<VideoButtonController>();
                    videoButtonController.video = video;
                    videoButtonController.voiceOverEnabled = false;

                    // A new local for each button gives each click lambda its own index; capturing
                    // videoIndex itself would give every button the count reached after the loop.
                    // The index counts from 0 within its category, in GetCategoryVideos order.
                    int buttonVideoIndex = 0;
                    buttonVideoIndex = videoIndex++;

                    Button button = videoButton.GetComponent<Button>();
                    // The category is not captured: ShowTip reads m_category at click time, which
                    // matches because only the current category's buttons are active.
                    button.onClick.AddListener(() => { ShowTip(buttonVideoIndex); });

                    Transform labelTransform = videoButton.transform.FindChild("Label");
                    if (labelTransform)
                    {
                        Text titleLabel = labelTransform.gameObject.GetComponent<Text>();
                        if (titleLabel)
                        {
                            titleLabel.text = video.title;
                            titleLabel.color = Color.black;
                        }
                    }




                    // worldPositionStays false keeps the prefab's local layout under the content
                    // transform; every button starts hidden and only ShowThumbnails reveals a
                    // category.
                    videoButton.transform.SetParent(m_content, false);
                    m_videoButtons[j][i].SetActive(false);

                    ++i;
                }
            }
        }

        private void OnEnable()
        {
            m_animator = GetComponent<Animator>();
            m_animator.SetTrigger("Show");

            ShowThumbnails();
            string pagename = "music video member::music video home::music video options::music video lyrics";
            string prevpagename = "music video member::music video home";
            string siteFunction = "music video member";
            string siteHierachy1 = "music video member::music video home";
            string siteHierachy2 = "music video member::music video home::music video options";
            string siteHierachy3 = "music video member::music video home::music video options::music video lyrics";
            AnalyticsUtilities.AnalyticsPageEvent(pagename, prevpagename, siteFunction, siteHierachy1, siteHierachy2, siteHierachy3);

        }

        // Use this for initialization
        void Start()
        {
            // Resets the baseline so the first scroll callback only records a position.
            m_scrollValue0 = float.MaxValue;
        }

        // Update is called once per frame
        void Update()
        {
            string categoryName = string.Empty;

            // Runs every frame: finds the current category's tab by name and focuses it, so focus
            // follows m_category even when ShowBrowser set it.
            switch (m_category)
            {
                case VideoContent.VideoCategory.AZLetterSongs:
                    categoryName = "AZButton";
                    break;

                case VideoContent.VideoCategory.ClassicSongs:
                    categoryName = "ClassicButton";
                    break;

                case VideoContent.VideoCategory.OriginalSongs:
                    categoryName = "OriginalButton";
                    break;
            }

            DefaultButton originalVideoButton = GameObject.Find(categoryName).GetComponent<DefaultButton>();
            originalVideoButton.SetFocused(true);
        }

        private void ShowThumbnails()
        {
            float delay = m_initialDelay;
            // Hides every button of the previous category at once, then starts one coroutine per
            // current button with a growing delay; with m_initialDelay 0.5 and m_perItemDelay 0.01
            // the third button gets 0.52. On the first enable both categories are equal, so those
            // buttons are hidden and then shown again.
            for (int i = 0; i < m_numVideos[(int)m_prevCategory]; ++i)
            {
                GameObject buttonObject = m_videoButtons[(int)m_prevCategory][i];
                buttonObject.SetActive(false);
            }

            for (int i = 0; i < m_numVideos[(int)m_category]; ++i)
            {
                GameObject buttonObject = m_videoButtons[(int)m_category][i];
                StartCoroutine(SetButtonActive(buttonObject, delay));
                delay += m_perItemDelay;
            }
        }

        public static IEnumerator SetButtonActive(GameObject buttonObject, float delay)
        {
            // Activation waits until the end of the current frame; the stagger delay is passed on
            // to the button's Show rather than waited here.
            yield return new WaitForEndOfFrame();
            buttonObject.SetActive(true);
            VideoButtonController videoButtonController = buttonObject.GetComponent<VideoButtonController>();
            videoButtonController.Show(delay);
        }

        public void OnBackButton()
        {
            Close();
        }

        private void Close()
        {            
            m_animator.SetTrigger("Hide");
            if (m_mainSceneController != null)
            {
                m_mainSceneController.ShowBackground();
            }
        }

        public void ScrollControlValueChanged(Vector2 value)
        {
            // The first callback after Start or a category change only records the baseline. After
            // that each change of y updates the shadow: y below 1, scrolled down from the top of
            // the normalized range, shows it; y back at 1 hides it. Equal repeated values skip the
            // Animator.
            if (m_scrollValue0 == float.MaxValue)
            {
                m_scrollValue0 = value.y;
            }
            else
            {
                if (m_scrollValue0 != value.y)
                {
                    m_scrollValue0 = value.y;
                    m_scrollControlShadow.SetBool("Showing", value.y < 1);
                }
            }
        }

        public void SelectCategory(int category)
        {
            // Selecting the current category does nothing; otherwise the scroll baseline and
            // shadow are reset because readings from the old list no longer apply.
            if ((int)m_category != category)
            {
                m_scrollValue0 = float.MaxValue;
                m_scrollControlShadow.SetBool("Showing", false);

                // The old category is saved before switching so ShowThumbnails knows which buttons
                // to hide.
                m_prevCategory = m_category;
                m_category = (VideoContent.VideoCategory)category;
                ShowThumbnails();
            }
        }

        public static void LoadResources(VideoContent.VideoCategory videoCategory)
        {
            VideoContent.Video[] videos = VideoContent.GetCategoryVideos(videoCategory);
            foreach (VideoContent.Video video in videos)
            {
                video.LoadResources();
            }
        }

        public static void FreeResources(VideoContent.VideoCategory videoCategory)
        {
            VideoContent.Video[] videos = VideoContent.GetCategoryVideos(videoCategory);
            foreach (VideoContent.Video video in videos)
            {
                video.FreeResources();
            }
        }

        public static void ShowBrowser(VideoContent.VideoCategory videoCategory)
        {
            // The category is stored before the scene load so the new panel opens on it; only that
            // category's resources are loaded here, and Awake then loads all three.
            m_category = videoCategory;

            LoadResources(videoCategory);
            TransitionManager.LoadScene("Lyrics", (TransitionManager.ITransitionListener)null);
        }

        private void ShowTip(int index)
        {
            // The button index doubles as the lyrics index, so LyricsData entries must follow the
            // same order as the category's videos.
            string textHolder = LyricsData.GetLyricsData((int)m_category, index).m_text;

            m_dialogueController.ShowDialog(
                textHolder,
                (int)m_category, 
                index,
                CustomVideoPlayerController.ExitScene.Lyrics);

            string category = AnalyticsUtilities.GetVideoCategoryString((int)m_category);
            string cID = VideoContent.GetVideoCID(m_category, index);
            AnalyticsUtilities.AnalyticsLinkEvent("music video:lyrics:" + category + ":" + cID);

        }

        public void OnAZButton()
        {
            // Each tab selects its category by number, clears focus from all three tabs, then
            // focuses itself; Update also refocuses the current tab every frame.
            SelectCategory(0);
            UnFocusCategoryButtons();
            DefaultButton originalVideoButton = GameObject.Find("AZButton").GetComponent<DefaultButton>();
            originalVideoButton.SetFocused(true);
        }
        public void OnClassicButton()
        {
            SelectCategory(1);
            UnFocusCategoryButtons();
            DefaultButton originalVideoButton = GameObject.Find("ClassicButton").GetComponent<DefaultButton>();
            originalVideoButton.SetFocused(true);
        }
        public void OnOriginalsButton()
        {
            SelectCategory(2);
            UnFocusCategoryButtons();
            DefaultButton originalVideoButton = GameObject.Find("OriginalButton").GetComponent<DefaultButton>();
            originalVideoButton.SetFocused(true);
        }

        public void OnShowing()
        {
            // Pairs with Close: the main background is hidden while the panel shows and shown
            // again on Close, and the current TransitionManager transition is ended.
            if (m_mainSceneController != null)
            {
                m_mainSceneController.HideBackground();
            }
            TransitionManager.sharedInstance.endTransition();
        }

        public void UnFocusCategoryButtons()
        {
            DefaultButton originalVideoButton = GameObject.Find("AZButton").GetComponent<DefaultButton>();
            originalVideoButton.SetFocused(false);
            DefaultButton originalVideoButton1 = GameObject.Find("ClassicButton").GetComponent<DefaultButton>();
            originalVideoButton1.SetFocused(false);
            DefaultButton originalVideoButton2 = GameObject.Find("OriginalButton").GetComponent<DefaultButton>();
            originalVideoButton2.SetFocused(false);
        }
        public void OnHidden()
        {
            if (m_done != null)
                m_done.Invoke();
            gameObject.SetActive(false);
        }

    }
}
