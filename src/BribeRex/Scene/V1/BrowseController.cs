/*
 * Shows a scrollable grid of video buttons for one category. The static ShowBrowser methods store
 * the category, the tapped button's transform and two animation flags in static fields, then load
 * the "Browse" scene. The new instance reads those fields in Awake and Start. Before the load, the
 * current category buttons are renamed, retained through TransitionManager and hidden so they
 * survive. Awake then moves them onto the new Canvas and queues CategoryAnimation entries, which
 * Update eases onto the new scene's real buttons. Favorites that are unmarked here are only
 * removed from saved data in OnDisable.
 */
using BribeRex.Helpers.V1;
using BribeRex.Utility.V1;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace BribeRex.Scene.V1
{
	public class BrowseController : MonoBehaviour {
		public Sprite m_backgroundAZ;
		public Sprite m_backgroundClassic;
		public Sprite m_backgroundOriginal;
		public Sprite m_backgroundFavorites;

		public Animator	     m_scrollControlShadow;
		public ScrollRect 	 m_scrollRect;
		public GameObject    m_favoritesTutorial;
		public MainMenuAnimalPopIn[] m_buttonPopInControllers;
		public float 		 m_initialDelay = 0.5f;
		public float 		 m_perItemDelay = 0.01f;

		/// <summary>
		/// Copied from the tapped button in ShowBrowser. It is null when no starting transform was
		/// given, and then the mask animation runs at the mask's origin.
		/// </summary>
		private static BrowseController.BasicTransform m_categoryTransformStart = null;

		private TransitionSettings m_transitionSettings;

		/// <summary>
		/// Static so the chosen category survives the scene load and is read by the new instance.
		/// </summary>
		private static VideoContent.VideoCategory m_category = VideoContent.VideoCategory.AZLetterSongs;
		/// <summary>
		/// Used only when retaining buttons, to enlarge the previously selected category's button
		/// by 1.15.
		/// </summary>
		private static VideoContent.VideoCategory m_previousCategory = VideoContent.VideoCategory.AZLetterSongs;

		/// <summary>
		/// Set by ShowBrowser. The two-argument overload sets both flags to true. The four-argument
		/// overload sets this one to false and passes its own value for the other.
		/// </summary>
		protected static bool m_animateButtonsInWithPop = false;
		protected static bool m_animateNextCategoryButton = false;

		private Transform m_content;
		protected float   m_scrollValue0;

		/// <summary>
		/// Copies of category buttons carried over from the previous scene. They are renamed with
		/// "-existing" and retained so they outlive the scene load.
		/// </summary>
		private static readonly List<GameObject> m_existingCategoryButtons = new List<GameObject>();
		/// <summary>
		/// Indexed with (int)m_category throughout, so the order must follow the VideoCategory
		/// values, and every category used must map to 0..3.
		/// </summary>
		private static readonly string[] m_categoryButtonNames = { "Category0", "Category1", "Category2", "Category3" } ;

		private List<BrowseController.CategoryAnimation> m_categoryAnimations = new List<BrowseController.CategoryAnimation> ();

		/// <summary>
		/// CIDs unfavorited while browsing. Toggling one back removes it again, and nothing is
		/// written to saved data until OnDisable.
		/// </summary>
		private List<string> m_favoritesToRemove = new List<string> ();

		private void Awake()
		{
			// Done in Awake so the transition manager exists before Start, and before any later
			// ShowBrowser call reaches TransitionManager.sharedInstance.
			TransitionManager.EnsureTransitionManager ();

			AnimateExistingButtons ();
		}

		// Use this for initialization
		private void Start () {
			m_transitionSettings = this.GetComponent<TransitionSettings> ();

			// float.MaxValue marks that no scroll value has been seen yet. The first
			// ScrollControlValueChanged call only records its value.
			m_scrollValue0 = float.MaxValue;

			// Enable the buttons that dropped in
			if (m_animateButtonsInWithPop) {
				foreach (var popInController in m_buttonPopInControllers) {
					popInController.enabled = true;
				}
			}

			// Loaded once and instantiated once per video below.
			UnityEngine.Object buttonPrefab = Resources.Load("VideoButton");

			GameObject scroll 		 = GameObject.Find ("Scroll View");
			this.m_content 		 = scroll.transform.FindChild ("Viewport/Content");

			GameObject background = GameObject.Find("BackgroundImage");
			Image backgroundImage = background.GetComponent<Image>();
			backgroundImage.sprite = this.GetBackgroundImage(m_category);

			this.BuildMaskAnimation ();

			int videoIndex = 0;
			float delay = m_initialDelay;

			VideoContent.Video[] videos = VideoContent.GetCategoryVideos(m_category);

			foreach (VideoContent.Video video in videos)
			{
				Vector3 pos = new Vector3(0, 0, 0);
				// Created at the origin. SetParent with worldPositionStays false then lets the
				// layout under Content place it.
				GameObject button = Instantiate(buttonPrefab, pos, Quaternion.identity) as GameObject;
				VideoButtonController videoButton = button.GetComponent<VideoButtonController>();
				// Each button appears a little later than the one before. With the defaults 0.5
				// and 0.01, the third button shows after 0.52 seconds.
				videoButton.Show(delay);
				videoButton.video = video;
				videoButton.labelColor = Color.black;

				if (m_category == VideoContent.VideoCategory.FavoriteSongs)
				{
					videoButton.EnableFavorites();
					videoButton.OnFavoriteToggle += FavoriteToggle;
				}

				delay += m_perItemDelay;

				// A fresh local on each pass gives every click listener its own index. It takes
				// videoIndex before the increment, so the first button plays index 0.
				int buttonVideoIndex = 0;
				buttonVideoIndex = videoIndex++;
			    Button aButton = button.GetComponent<Button>();
			    aButton.onClick.AddListener(() => PlayVideo(buttonVideoIndex));
			    button.transform.SetParent (this.m_content, false);
			}

			// If there is a remainder  (video length is not a multiple of 4) we need to add
			// dummy GameObjects, otherwise the HorizontalScrolling will not occur

			if (videos.Length % 4 != 0)
			{
			    // Pads the row count up to a multiple of 4. For example, 10 videos leave 10 % 4 =
			    // 2, so 2 transparent images are added, making 12 cells.
			    for (int number = 4 - (videos.Length % 4), i = 0; i < number; i++ )
			    {
			        var dummyButton = new GameObject ();
			        dummyButton.name = "dummy " + (i + 1);

			        Image dummyImage = dummyButton.AddComponent<Image> ();
			        dummyImage.sprite = null;
			        dummyImage.color = new Color(0,0,0,0);

			        dummyButton.transform.SetParent(m_content, false);
			            
			    }
			}

			// The tutorial appears only when the favorites list is empty.
			if (m_category == VideoContent.VideoCategory.FavoriteSongs && videos.Length == 0)
			{
				m_favoritesTutorial.SetActive (true);
			}

			// The shadow starts hidden; ScrollControlValueChanged turns it on once the view
			// scrolls.
			m_scrollControlShadow.SetBool ("Showing", false);



			var videoCategoryString = AnalyticsUtilities.GetVideoCategoryString ((int)m_category);
			AnalyticsUtilities.AnalyticsPageEvent("music video member::music video music videos::music video " + videoCategoryString + ":: music video " + videoCategoryString, "music video member::music video music videos", "music video member", "music video member::music video music videos", "music video member::music video music videos::music video " +  videoCategoryString, "music video member::music video music videos::music video " + videoCategoryString + "::music video " + videoCategoryString);
		}

		public void OnButtonPopInDone(GameObject buttonGameObject)
		{
			// Uses a prefix match because carried-over copies carry the "-existing" suffix. Only
			// the current category's button gets focus when its pop-in ends.
			if (buttonGameObject.name.StartsWith (m_categoryButtonNames[(int)m_category]))
			{
				var defaultButton = buttonGameObject.GetComponent<DefaultButton> ();
				defaultButton.SetFocused (true);
			}
		}

		private void OnDisable()
		{
			// Each stored CID is resolved back to a category and index. A CID that does not
			// resolve is skipped.
			foreach (var cid in m_favoritesToRemove)
			{
				int	 	               videoIndex;
				VideoContent.VideoCategory videoCategory;

				if (VideoContent.GetVideoFromCID (cid, out videoCategory, out videoIndex))
				{
					SaveData.activeUser.RemoveFavorite (videoCategory, videoIndex);
					ActivityEventManager.instance.RecordRemoveFavorite(cid);
				}
			}

		}
			
		/// <summary>
		/// Subscribed only when the favorites category is shown. A re-favorited video is taken off
		/// the pending removal list.
		/// </summary>
		private void FavoriteToggle(VideoContent.Video video, bool isFavorite)
		{
			var cid = video.cid;
			if (isFavorite)
			{
				m_favoritesToRemove.Remove (cid);
				AnalyticsUtilities.AnalyticsLinkEvent ("music video:favorites:favorite:" + cid);
			}
			else 
			{
				m_favoritesToRemove.Add (cid);
				AnalyticsUtilities.AnalyticsLinkEvent ("music video:favorites:unfavorite:" + cid);
			}
		}

		/// <summary>
		/// Returns null for any category not listed.
		/// </summary>
		private Sprite GetBackgroundImage(VideoContent.VideoCategory category)
		{
			switch (category)
			{
			case VideoContent.VideoCategory.AZLetterSongs:		return m_backgroundAZ;
			case VideoContent.VideoCategory.ClassicSongs:		return m_backgroundClassic;
			case VideoContent.VideoCategory.FavoriteSongs:	return m_backgroundFavorites;
			case VideoContent.VideoCategory.OriginalSongs:		return m_backgroundOriginal;
			}

			return null;
		}

		/// <summary>
		/// Builds a legacy clip at runtime for the Mask's Animation component. Its anchored
		/// position starts and ends at the same point: the tapped button's position in mask space,
		/// or 0,0. Over 0.5 seconds the anchors grow from a single point at 0.5 to min -1.5 and max
		/// 3, so the mask opens out from that point past its parent's bounds.
		/// </summary>
		private void BuildMaskAnimation()
		{
			float translationX0 = 0;
			float translationY0 = 0;

			float translationXtf0 = 0;
			float translationYtf0 = 0;

			float animationDuration = 0.5f;

			GameObject mask = GameObject.Find("Mask");

			if (m_categoryTransformStart != null)
			{
				// Converts the stored world position into the mask's local space.
				var clipPositionToMaskSpace = mask.transform.worldToLocalMatrix.MultiplyPoint3x4(m_categoryTransformStart.m_position);
				translationX0 = clipPositionToMaskSpace.x;
				translationY0 = clipPositionToMaskSpace.y;

				translationXtf0 = translationX0;
				translationYtf0 = translationY0;
			}


			AnimationClip clip = new AnimationClip();
		    // The Animation component can only play clips marked legacy.
		    clip.legacy = true;

			clip.SetCurve(string.Empty, typeof (RectTransform), "m_AnchoredPosition.x",
				AnimationCurve.EaseInOut(0.0f, translationX0, animationDuration, translationXtf0));
		    clip.SetCurve(string.Empty, typeof (RectTransform), "m_AnchoredPosition.y",
				AnimationCurve.EaseInOut(0.0f, translationY0, animationDuration, translationYtf0));

			clip.SetCurve(string.Empty, typeof (RectTransform), "m_AnchorMin.x",
				AnimationCurve.EaseInOut(0.0f, 0.5f, animationDuration, -1.5f));
			clip.SetCurve(string.Empty, typeof (RectTransform), "m_AnchorMin.y",
				AnimationCurve.EaseInOut(0.0f, 0.5f, animationDuration, -1.5f));

			clip.SetCurve(string.Empty, typeof (RectTransform), "m_AnchorMax.x",
				AnimationCurve.EaseInOut(0.0f, 0.5f, animationDuration, 3f));
			clip.SetCurve(string.Empty, typeof (RectTransform), "m_AnchorMax.y",
				AnimationCurve.EaseInOut(0.0f, 0.5f, animationDuration, 3f));

			Animation animation = mask.GetComponent<Animation>();
			animation.AddClip (clip, "translation");
			animation.Play ("translation");
		}

		private void Update()
		{
			// Finished entries are removed after the loop, because changing the list during
			// foreach would break the enumerator.
			List<BrowseController.CategoryAnimation> toRemove = new List<BrowseController.CategoryAnimation> ();

			foreach (var anim in m_categoryAnimations)
			{
				// The delay counts down by frame time. Movement starts only on a frame after it
				// reaches zero or below.
				if (anim.m_delay > 0f)
				{
					anim.m_delay -= Time.deltaTime;
					continue;
				}

				// Each frame adds deltaTime / duration, clamped to 1. At 60 fps with a duration of
				// 0.5, that is about 0.033 per frame, or roughly 30 frames. A 0.01 duration
				// finishes in one frame. Mathf.Min returns exactly 1f, so the equality test below
				// is reached.
				anim.m_interpolation = Mathf.Min (1f, anim.m_interpolation + Time.deltaTime * (1f / anim.m_duration));
				float v = Utilities.EaseInOut (anim.m_interpolation);

				var sourceRect = anim.m_source.transform as RectTransform;
				var targetRect = anim.m_target.transform as RectTransform;

				// Targets are read each frame rather than stored, so the copy follows the real
				// button even if its layout moves.
				sourceRect.position = Vector2.Lerp(anim.m_position0, targetRect.position, v);
				sourceRect.sizeDelta = Vector2.Lerp (anim.m_size0, targetRect.sizeDelta, v);
				sourceRect.localScale = Vector2.Lerp (anim.m_scale0, targetRect.localScale, v);

				if (anim.m_interpolation == 1f)
				{
					toRemove.Add (anim);
				}
			}

			foreach (var anim in toRemove)
			{
				m_categoryAnimations.Remove (anim);

				// When done, the carried copy is hidden and the real button shown. The current
				// category's button gets focus through its parent's DefaultButton.
				anim.m_source.SetActive (false);
				anim.m_target.SetActive (true);

				if (anim.m_target.name == m_categoryButtonNames[(int)m_category])
				{
					var defaultButton = anim.m_target.transform.parent.GetComponent<DefaultButton> ();
					defaultButton.SetFocused (true);
				}
			}
		}

		private void PlayVideo(int videoIndex)
		{
			var categoryString = AnalyticsUtilities.GetVideoCategoryString((int)m_category);
			var cid = VideoContent.GetVideoCID(m_category, videoIndex);
			AnalyticsUtilities.AnalyticsLinkEvent("music video:" + categoryString + ":play" + cid);


			// Launch the player
			CustomVideoPlayerController.Show (m_category, videoIndex, true, CustomVideoPlayerController.ExitScene.Browse);
		}

		public void OnBackButton()
		{
			SceneMain.Show (true);
		}

		/// <summary>
		/// Shows the shadow while the vertical normalized position is below 1, that is, scrolled
		/// away from the top. A repeated value changes nothing.
		/// </summary>
		public void ScrollControlValueChanged(Vector2 value)
		{
			if (m_scrollValue0 == float.MaxValue)
			{
				m_scrollValue0 = value.y;	
			}
			else if (m_scrollValue0 != value.y)
			{
				m_scrollValue0 = value.y;
				m_scrollControlShadow.SetBool ("Showing", value.y < 1);
			}


		}

		public void SelectCategory(int category)
		{
			// Picking the current category does nothing. The button's parent supplies the mask
			// animation's starting point. Passing false makes the new current button snap while
			// the others fly.
			if (m_category != (VideoContent.VideoCategory)category)
			{
				var button = GameObject.Find (m_categoryButtonNames[category]).transform.parent;
				var fromCategoryString = AnalyticsUtilities.GetVideoCategoryString((int)m_category);
				var toCategoryString = AnalyticsUtilities.GetVideoCategoryString(category);
				AnalyticsUtilities.AnalyticsLinkEvent("music video:" + fromCategoryString + ":" + toCategoryString);
				ShowBrowser((VideoContent.VideoCategory)category, button, false, this.m_transitionSettings);
			}
		}


		/// <summary>
		/// Each carried copy is matched to a category name by prefix. The new scene's real button
		/// with that name is found while still active, then hidden. The copy is moved onto the
		/// Canvas and queued to animate onto the real button.
		/// </summary>
		private void AnimateExistingButtons()
		{
			float realVideoButtonDuration = 0.5f;
			foreach (var existingButton in m_existingCategoryButtons)
			{
				string existingCategoryButtonName = null;
				foreach (string categoryButtonName in m_categoryButtonNames)
				{
					if (existingButton.name.StartsWith(categoryButtonName))
					{
						existingCategoryButtonName = categoryButtonName;
					}
				}

				var canvas = GameObject.Find ("Canvas");

				if (existingCategoryButtonName != null)
				{
					var realCategoryButton = GameObject.Find (existingCategoryButtonName);

					realCategoryButton.SetActive(false);
					existingButton.SetActive (true);

					// Saved and restored around the reparent so the copy keeps its local scale and
					// position.
					var scale    = existingButton.transform.localScale;
					var position = existingButton.transform.localPosition;

					existingButton.transform.SetParent (canvas.transform, false);
					existingButton.transform.localScale    = scale;
					existingButton.transform.localPosition = position;


					// The current category's button snaps in 0.01 seconds with no delay, unless
					// animateNextCategoryButton is set. Every other button flies for 0.5 seconds
					// after a 0.3 second delay.
					if (!m_animateNextCategoryButton && existingCategoryButtonName.StartsWith (m_categoryButtonNames [(int)m_category]))
					{
						// Snap the category button to is current position
						AnimateButtonToButton (realCategoryButton, existingButton, 0.01f, 0f);
					}
					else 
					{
						AnimateButtonToButton (realCategoryButton, existingButton, realVideoButtonDuration, 0.3f);

					}
				}
			}
		}

		/// <summary>
		/// Records only the copy's starting pose. Update reads the target's values live.
		/// </summary>
		protected void AnimateButtonToButton(GameObject realButton, GameObject existingButton, float duration, float delay)
		{
			var existingRect = existingButton.transform as RectTransform;

			var animation = new BrowseController.CategoryAnimation();
			animation.m_duration = duration;
			animation.m_interpolation = 0f;
			animation.m_position0 = existingRect.position;
			animation.m_size0 = existingRect.sizeDelta;
			animation.m_scale0 = existingRect.localScale; 

			animation.m_source = existingButton;
			animation.m_target = realButton;
			animation.m_delay = delay;

			m_categoryAnimations.Add (animation);
		}

		/// <summary>
		/// Per-button tween state. m_interpolation runs from 0 to 1, and it only advances once
		/// m_delay is used up.
		/// </summary>
		private class CategoryAnimation
		{
			public GameObject m_source;
			public GameObject m_target;

			public Vector2 m_position0;
			public Vector2 m_size0;
			public Vector3 m_scale0;

			public float   m_interpolation;
			public float   m_duration;
			public float   m_delay;
		}

		/// <summary>
		/// Of these fields, only m_position is read in this class, by BuildMaskAnimation.
		/// </summary>
		private class BasicTransform
		{
			public Vector3 m_scale;
			public Vector3 m_position;
			public Quaternion m_orientation;
		}

		/// <summary>
		/// Called by ShowBrowser for the new category before the scene loads.
		/// </summary>
		public static void LoadResources(VideoContent.VideoCategory videoCategory)
		{
			VideoContent.Video[] videos = VideoContent.GetCategoryVideos(videoCategory);

			foreach (var video in videos)
			{
				video.LoadResources();
			}
		}

		public static void FreeResources(VideoContent.VideoCategory videoCategory)
		{
			VideoContent.Video[] videos = VideoContent.GetCategoryVideos(videoCategory);

			foreach (var video in videos)
			{
				video.FreeResources();
			}
		}

		public static void ShowBrowser(VideoContent.VideoCategory videoCategory, TransitionManager.ITransitionListener transtionListener)
		{
			ShowBrowser (videoCategory, null, transtionListener, true, true);
		}

		public static void ShowBrowser(VideoContent.VideoCategory videoCategory, Transform startingTransform, bool animateNextCategoryButton, TransitionManager.ITransitionListener transtionListener)
		{
			ShowBrowser (videoCategory, startingTransform, transtionListener, false, animateNextCategoryButton);
		}

		/// <summary>
		/// The static fields must be set before LoadScene, because the new scene's Awake and Start
		/// read them. The buttons are retained before the load and re-enabled after the LoadScene
		/// call.
		/// </summary>
		protected static void ShowBrowser(VideoContent.VideoCategory videoCategory, Transform startingTransform, TransitionManager.ITransitionListener transtionListener, bool animateButtonsInWithPop, bool animateNextCategoryButton)
		{
			m_animateButtonsInWithPop	   = animateButtonsInWithPop;
			m_animateNextCategoryButton = animateNextCategoryButton;
			// Saved before the overwrite; RetainExistingCategoryButtons reads it.
			m_previousCategory 			= m_category;
			m_category 					= videoCategory;

			LoadResources (videoCategory);

			if (startingTransform == null)
			{
				m_categoryTransformStart = null;
			}
			else 
			{
				m_categoryTransformStart = new BasicTransform ();
				m_categoryTransformStart.m_orientation = startingTransform.rotation;
				m_categoryTransformStart.m_position    = startingTransform.position;
				m_categoryTransformStart.m_scale       = startingTransform.localScale;
			}

			RetainExistingCategoryButtons ();

			TransitionManager.LoadScene("Browse", transtionListener);

			foreach (var categoryButton in m_existingCategoryButtons)
			{
				categoryButton.SetActive (true);
			}
		}

		private static void ReleaseExistingCategoryButtons()
		{
			// Release it from the previous trip
		    TransitionManager.sharedInstance.releaseGameObjects(m_existingCategoryButtons);
			m_existingCategoryButtons.Clear ();
		}

		/// <summary>
		/// For each of the four names, the button is moved to the wrapper's parent, at the
		/// wrapper's world position. A button found without a wrapper is still retained, just not
		/// moved. The "-existing" suffix keeps a Find by the plain name from returning the copy in
		/// the next scene.
		/// </summary>
		private static void RetainExistingCategoryButtons()
		{
			ReleaseExistingCategoryButtons ();

			foreach (string categoryButtonName in m_categoryButtonNames)
			{
				// Get the Wrapper because the button will be animated to the location of the wrapper
				var wrapper = GameObject.Find("" + categoryButtonName + " Wrapper");

				// Get the actual category button so that they will fly in
				var categoryButton = GameObject.Find(categoryButtonName);

				if (wrapper != null && categoryButton != null)
				{
					// Move it to the parent of the wrapper
					categoryButton.transform.SetParent(wrapper.transform.parent, false);

					// Move position
					categoryButton.transform.position = wrapper.transform.position;

					if (categoryButtonName.Equals(m_categoryButtonNames[(int)m_previousCategory]))
					{
						categoryButton.transform.localScale = categoryButton.transform.localScale * 1.15f;
					}

				}

				// Retain it so if we go back another scene it won't be unnecessarily loaded again
				if (categoryButton != null)
				{
					categoryButton.name = categoryButton.name + "-existing";
				    TransitionManager.sharedInstance.retainGameObject(categoryButton);
					m_existingCategoryButtons.Add (categoryButton);
					categoryButton.SetActive (false);
				}
			}
		}
	}
}
