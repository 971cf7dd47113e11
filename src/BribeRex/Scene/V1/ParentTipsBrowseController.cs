/*
 * Builds and shows a scrolling list of parent tips. Awake spawns one VideoButton prefab for each
 * video in the static current category under the scroll view's content, and wires each button to
 * open the tip at its position in the list. OnEnable replays the staggered show animation on those
 * buttons and logs a page event. Close triggers the Hide animation and restores the main scene
 * background; OnShowing hides it again and ends the shared transition, and OnHidden fires m_done
 * and deactivates the object. The static ShowBrowser methods only record the category and load its
 * resources, and the next Awake builds its buttons from that category.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using CYDAVIK.WebServices.V1;
using System;
using BribeRex.Utility.V1;

namespace BribeRex.Scene.V1
{
	public class ParentTipsBrowseController : MonoBehaviour
	{
		private Animator m_animator;
		protected float m_scrollValue0 = 0.0f;
		public float m_perItemDelay = 0.01f;
		public UnityEvent m_done;
		public float m_initialDelay = 0.0f;
		public ScrollRect m_scrollRect;
		public Sprite m_backgroundAZ;
		public SceneMain m_mainSceneController;
		public Animator m_scrollControlShadow;
		public OptionsDialogueController m_dialogueController;
		/// <summary>
		/// Static, so the category chosen by ShowBrowser stays in effect for whichever instance
		/// runs Awake next; it starts as the A to Z letter songs.
		/// </summary>
		private static VideoContent.VideoCategory m_category = VideoContent.VideoCategory.AZLetterSongs;
		private static readonly List<GameObject> m_existingCategoryButtons = new List<GameObject>();
		private Transform m_content;
		private GameObject m_dialogueBox;
		private GameObject[] m_videoButtons;
		private int m_numVideos;

		void Awake()
		{
			TransitionManager.EnsureTransitionManager();

			m_dialogueBox = GameObject.Find("DialogueBoxHolder");
			// DialogueBoxHolder has to be found here; it starts hidden.
			m_dialogueBox.SetActive(false);

			UnityEngine.Object videoButtonPrefab = Resources.Load("VideoButton");

			// Loads the A to Z letter songs resources; any other category's resources are loaded
			// by ShowBrowser.
			LoadResources(VideoContent.VideoCategory.AZLetterSongs);

			GameObject scrollView = GameObject.Find("Scroll View");
			m_content = scrollView.transform.FindChild("Viewport/Content");
			Image backgroundImage = GameObject.Find("BackgroundImage").GetComponent<Image>();
			backgroundImage.sprite = GetBackgroundImage();

			int i = 0;
			// Each button's show delay grows by m_perItemDelay, e.g. with an initial 0 and a step
			// of 0.01 the third button appears at 0.02s.
			float delay = m_initialDelay;

			VideoContent.Video[] categoryVideos = VideoContent.GetCategoryVideos(m_category);

			m_numVideos = categoryVideos.Length;
			m_videoButtons = new GameObject[m_numVideos];

			int j = 0;
			foreach (VideoContent.Video video in categoryVideos)
			{
				m_videoButtons[j] = Instantiate(videoButtonPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;

				GameObject go = m_videoButtons[j];
				VideoButtonController videoController = go.GetComponent<VideoButtonController>();

				videoController.video = video;
				videoController.voiceOverEnabled = false;
				videoController.Show(delay);
				videoController.labelColor = Color.black;
				delay += m_perItemDelay;

				// The click lambda captures this per-iteration local, so button n opens tip n
				// rather than the counter's final value.
				int buttonVideoIndex = i;

				buttonVideoIndex = i++;
				Button b = go.GetComponent<Button>();
				b.onClick.AddListener(
					() =>
				    {
				        ShowTip(buttonVideoIndex);
				    }
				);

				// Passing false keeps the prefab's local layout instead of preserving its world
				// position.
				go.transform.SetParent(m_content, false);
				++j;
			}
		}

		void OnEnable()
		{
			// Fetched here rather than in Awake, so Close depends on OnEnable having run at least
			// once.
			m_animator = GetComponent<Animator>();
			m_animator.SetTrigger("Show");

			float delay = m_initialDelay;
			// Restarts the staggered reveal each time the panel is re-enabled, using the same
			// delays as Awake.
			for (int j = 0; j < m_numVideos; ++j)
			{
				GameObject go = m_videoButtons[j];
				VideoButtonController videoController = go.GetComponent<VideoButtonController>();

				videoController.Show(delay);
				delay += m_perItemDelay;
			}


			String pageName = "music video member::music video home::music video options::music video parent tips";
			String previousPage = "music video member::music video home";
			String area = "music video member";
			String navigation = "music video member::music video home";
			String siteSection = "music video member::music video home::music video options";
			String url = "music video member::music video home:: music video options::music video parent tips";
			AnalyticsUtilities.AnalyticsPageEvent(pageName, previousPage, area, navigation, siteSection, url);
		}

		void Start()
		{
			// float.MaxValue marks that no scroll position has been seen yet.
			m_scrollValue0 = float.MaxValue;
		}

		private Sprite GetBackgroundImage()
		{
			return m_backgroundAZ;
		}

		void Update()
		{
		}

		public void OnBackButton()
		{
			Close();
		}

		void Close()
		{
			m_animator.SetTrigger("Hide");
			if (m_mainSceneController != null)
			{
				m_mainSceneController.ShowBackground();
			}
		}

		public void OnShowing()
		{
			if (m_mainSceneController != null)
			{
				m_mainSceneController.HideBackground();
			}
			TransitionManager.sharedInstance.endTransition();
		}

		public void ScrollControlValueChanged(Vector2 value)
		{
			// The first callback only records the position; later changes show the shadow while
			// the view is below the top, since ScrollRect reports y = 1 at the top.
			if (m_scrollValue0 == float.MaxValue)
			{
				m_scrollValue0 = value.y;
			}
			else if (m_scrollValue0 != value.y)
			{
				m_scrollValue0 = value.y;
				m_scrollControlShadow.SetBool("Showing", value.y < 1);
			}
		}

		// Action callback from Unity
		public void SelectCategory(int category)
		{
			ShowBrowser((VideoContent.VideoCategory)category, transform);
		}

		public static void LoadResources(VideoContent.VideoCategory videoCategory)
		{
			VideoContent.Video[] videos = VideoContent.GetCategoryVideos(videoCategory);
			foreach (VideoContent.Video v in videos)
			{
				v.LoadResources();
			}
		}

		public static void FreeResources(VideoContent.VideoCategory videoCategory)
		{
			VideoContent.Video[] videos = VideoContent.GetCategoryVideos(videoCategory);
			foreach (VideoContent.Video v in videos)
			{
				v.FreeResources();
			}
		}

		public static void ShowBrowser(VideoContent.VideoCategory videoCategory)
		{
			ShowBrowser(videoCategory, null);
		}

		public static void ShowBrowser(VideoContent.VideoCategory videoCategory, Transform startingTransform)
		{
			// Takes effect when a browser's Awake next runs.
			m_category = videoCategory;

			LoadResources(videoCategory);
		}

		private static void ReleaseExistingCategoryButtons()
		{
			foreach (GameObject btn in m_existingCategoryButtons)
			{
				GameObject.Destroy(btn);
			}
			m_existingCategoryButtons.Clear();
		}

		private void ShowTip(int index)
		{
			// The button's position in the category list is used as the tip index, so tip n pairs
			// with the nth video.
			string text = ParentTipsData.GetParentTipData(index).m_text;

			m_dialogueController.ShowDialog(text, 0, index, CustomVideoPlayerController.ExitScene.ParentTips);
		}

		public void OnHidden()
		{
			if (m_done != null)
			{
				m_done.Invoke();
			}
			// m_done fires before the object deactivates.
			gameObject.SetActive(false);
		}
	}
}
