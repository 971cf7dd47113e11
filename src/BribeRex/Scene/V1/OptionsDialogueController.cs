/*
 * Runs a lyrics dialog and launches the chosen video from it. ShowDialog stores the text and the
 * video selection, then activates the object. Activation makes OnEnable fire the Show animation,
 * and the scroll content is reset to the top. CloseDialog only triggers Hide; OnHidden then raises
 * m_done and deactivates the object. OnPlay uses the stored selection to log an event and start
 * playback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace BribeRex.Scene.V1
{
    public class OptionsDialogueController : MonoBehaviour
    {
        public UnityEvent m_done;
        public Listener m_listener;

        Text m_text;
        /// <summary>
        /// Holds the text from ShowDialog until Start has found the Text component.
        /// </summary>
        string m_tempText;
        Animator m_animator;

        private int m_category = 0;
		private int m_videoIndex = 0;
		private Utility.V1.CustomVideoPlayerController.ExitScene m_exitScene;

        [System.Serializable]
        public class Listener : UnityEvent<Result>
        {
        }
        public enum Result
        {
            Cancel,
            Ok
        }

        void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        // Use this for initialization
        void Start()
        {
            var scrollView = GameObject.Find("DialogueScroll");
            GameObject content = scrollView.transform.FindChild("Viewport/Content").gameObject;
            m_text = content.GetComponent<Text>();

            // Applies text that ShowDialog stored before Start ran.
            SetText(m_tempText);
        }

        void OnEnable()
        {
            m_animator.SetTrigger("Show");
        }

        void Update()
        {

        }

        public void SetText(string text)
        {
            m_text.text = text;
        }

        public void ShowDialog(string text, int category, int videoIndex, Utility.V1.CustomVideoPlayerController.ExitScene exitScene)
        {
            m_tempText = text;

            // m_text is null until Start has run, so on first use Start applies the stored text
            // instead.
            if (m_text != null)
            {
                SetText(m_tempText);

            }
            this.gameObject.SetActive(true);

            var scrollView = GameObject.Find("DialogueScroll");
            GameObject content = scrollView.transform.FindChild("Viewport/Content").gameObject;
            Vector2 pos = content.GetComponent<RectTransform>().anchoredPosition;

            // Only y is set to 0, which scrolls the content to the top and keeps x.
            content.GetComponent<RectTransform>().anchoredPosition = new Vector3(pos.x, 0.0f);


            m_category = category;
            m_videoIndex = videoIndex;
            m_exitScene = exitScene;
        }

        public void CloseDialog()
        {
            m_animator.SetTrigger("Hide");
        }

        public void OnHidden()
        {
            if (m_done != null)
            {
                // Runs before deactivation, while the object is still active.
                m_done.Invoke();
            }
            gameObject.SetActive(false);
        }

        public void OnPlay()
        {
            string categoryString = Utility.V1.AnalyticsUtilities.GetVideoCategoryString(m_category);
            // m_category is cast to VideoCategory, so it must match that enum's values.
            string cid = VideoContent.GetVideoCID((VideoContent.VideoCategory)m_category, m_videoIndex);
            Utility.V1.AnalyticsUtilities.AnalyticsLinkEvent("music video:lyrics:" + categoryString + ":play:" + cid);

            Utility.V1.CustomVideoPlayerController.Show((VideoContent.VideoCategory)m_category, m_videoIndex, true, m_exitScene);
        }
    }
}
