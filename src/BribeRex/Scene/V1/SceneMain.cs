/*
 * Runs the main menu scene. The static Show overloads store a requested sub menu, video category
 * and wipe flag, then load the "MainMenu" scene. Because those fields are static, the new instance
 * reads them in Start: it either opens the options screen on a sub menu or animates the background
 * and checks for a rating prompt. Synapse commands keep the ticket label, the user dropdown and
 * the subscription dialogs up to date. A user change made in the dropdown is reverted if the
 * session manager reports failure.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.Synapse.V1;
using static BribeRex.Scene.V1.VideoContent;
using BribeRex.Utility.V1;
using BribeRex.Synapse.V1;
using BribeRex.AppSession.V1;
using UnityEngine.SceneManagement;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Deeplink.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Analytics.V1;
using CYDAVIK.UI.V1;

namespace BribeRex.Scene.V1
{

	public class SceneMain : MonoBehaviour, ISynapseListener<ValidatedSessionSC>, ISynapseListener<OfflineSC>, ISynapseListener<TicketCountChangedSC>, ISynapseListener<CannotValidateSessionSC>, ISynapseListener<UsersModifiedSC>, ISynapseListener<ForceShowRatingPromptSC>, BackButtonManager.BackButtonListener
	{


		public TransitionSettings m_transitionSettings;
		public OptionsController m_options;
		/// <summary>
		/// Filled in Start from the cached app list, and again each time the session manager raises
		/// OnMoreAppsUpdated.
		/// </summary>
		public Constellation.Drawers.V1.MoreAppsDrawer m_moreApps;
		public TicketsPopupController m_ticketsPopup;
		public RateController m_rateController;
		public BasicDialogController m_subscriptionEndedDialog;
		public BasicDialogController m_subscriptionEndedTeachersDialog;
		public CircleWipe m_circleWipe;
		public GameObject m_background;
		public BasicDialogController m_favoritesErrorDialog;
		public AudioTrigger m_idleAudioTrigger;
		public Text m_ticketLabel;
		public UnityEngine.UI.Dropdown m_userDropdown;

		/// <summary>
		/// Holds the active user index from before a pending ChangeUser request, so OnUserChange
		/// can restore it if the request fails.
		/// </summary>
		private int m_activeUser0;
		/// <summary>
		/// When set, the next OnUserDropdownUserChanged call clears it and returns without acting,
		/// so a dropdown value set in code is not treated as a user's choice.
		/// </summary>
		private bool m_ignoreUserChange = false;
		/// <summary>
		/// Kept in a field so OnDestroy can remove the same delegate instance that Start added.
		/// </summary>
		private System.Action m_moreAppsUpdated;


		/// <summary>
		/// These three are static so values set by Show before the scene loads are still there when
		/// the new instance runs Start.
		/// </summary>
		private static SubMenu m_subMenu;
		private static VideoCategory m_videoCategory;
		private static bool m_useWipeTransition = false;
		/// <summary>
		/// Set by ShowOfflineWarning and cleared only by a ValidatedSessionSC; while set, offline
		/// and cannot-validate commands reopen the subscription-ended dialog.
		/// </summary>
		protected bool m_validatingSession = false;
		protected bool m_requiresBackgroundAnimation = false;

		/// <summary>
		/// Awake points this at the newest instance's ShowOfflineWarning, so code outside the scene
		/// can open the dialog.
		/// </summary>
		public static System.Action ShowSubscriptionEndedPopup = null;

		public enum SubMenu
		{
			None,
			Lyrics,
			ParentTips
		}

		void Awake()
		{
			AnalyticsTranslator.instance.SetWebviewHidden(true);
			TransitionManager.EnsureTransitionManager();
			ShowSubscriptionEndedPopup = ShowOfflineWarning;
		}

		private static void BackButtonHandler()
		{

		}

		void OnEnable()
		{
			BackButtonManager.instance.AddListener(this);
		}
		void OnDisable()
		{
			BackButtonManager.instance.RemoveListener(this);
		}

		void OnDestroy()
		{
			// If Start never ran, the field is null, and removing a null delegate does nothing.
			ConstellationSessionManager.Instance.OnMoreAppsUpdated -= m_moreAppsUpdated;
		}

		void Start()
		{
			OrientationManager.Instance.AllowLandscapeOrientationOnly();
			Transmitter.instance.Send(new LoadBlankAndHideWebviewSC());
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
			WindowsManager.instance.m_native_back_delegate = BackButtonHandler;

			m_ticketLabel.text = Utilities.FormatNumber(SaveData.activeUser.ticketCount);
			// A pending sub-menu request skips the background animation and the passive login
			// error check, and it turns off the wipe for this load.
			if (!ProcessSubMenuRequest())
			{
				AnimateBackground();
				if (ConstellationSessionManager.Instance.passiveLoginError != ConstellationSessionManager.PassiveLoginError.NONE)
				{
					// The error is cleared before the dialog is shown, so it is reported once.
					ConstellationSessionManager.Instance.clearPassiveLoginError();
					StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_favoritesErrorDialog.gameObject));
				}
			}
			else
			{
				m_useWipeTransition = false;
				m_background.SetActive(false);
			}
			if(ConstellationSessionManager.Instance.ShouldShowOfflineWarning())
			{
				ShowOfflineWarning();
			}
			// Subscribed before the drawer is filled from the cached list, so the drawer starts
			// with current data and takes later updates as they arrive.
			m_moreAppsUpdated = () =>
			{
				// get more apps from app session
				List<EnumeratedApp> otherAppsInfos = AppSessionManager.StoreSpecificEnumeratedAppList;
				// update the drawer with the appropriate icon
				m_moreApps.PopulateMoreAppsDrawer(otherAppsInfos);
			};
			ConstellationSessionManager.Instance.OnMoreAppsUpdated += m_moreAppsUpdated;
			// Initilize the more apps drawer with the previous information
			List<EnumeratedApp> otherAppInfosArr = AppSessionManager.StoreSpecificEnumeratedAppList;
			m_moreApps.PopulateMoreAppsDrawer(otherAppInfosArr);
		}

		public void ShowOfflineWarning()
		{
			m_validatingSession = true;

			if (UserDataManager.instance.isTeacherAccount)
			{
				StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_subscriptionEndedTeachersDialog.gameObject));
			}
			else
			{
				StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_subscriptionEndedDialog.gameObject));
			}
		}

		/// <summary>
		/// Plays the Animation on an object named "Notes" if one exists. The circle wipe is enabled
		/// only when the scene was loaded through Show with animateTransition true.
		/// </summary>
		protected void AnimateBackground()
		{
			GameObject backgroundClock = GameObject.Find("Notes");
			if (backgroundClock != null)
			{
				Animation anim = backgroundClock.GetComponent<Animation>();
				if (anim != null)
				{
					anim.Play();
				}
			}
			if (m_useWipeTransition)
			{
				m_circleWipe.enabled = true;
			}
		}

		/// <summary>
		/// Returns true when a Lyrics or ParentTips request was handled; in those branches
		/// m_subMenu keeps its value. Otherwise it logs the home page, starts the rating check and
		/// resets the request to None.
		/// </summary>
		public bool ProcessSubMenuRequest()
		{
			// process subMenu request
			if (m_subMenu == SubMenu.Lyrics)
			{
				StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_options.gameObject));
				OptionsController.ShowSubMenuOnStart(OptionsController.SubMenu.Lyrics);
				// The stored category is passed as its integer value so the lyrics list opens on
				// the category named in the Show call.
				m_options.m_lyrics.SelectCategory((int)m_videoCategory);
				return true;
			}
			else if (m_subMenu == SubMenu.ParentTips)
			{
				StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_options.gameObject));
				OptionsController.ShowSubMenuOnStart(OptionsController.SubMenu.ParentTips);
				return true;
			}
			else
			{
				// deeplinks don't know the specifics of our analytics paths so we use the main menu paths for both cases
				AnalyticsUtilities.AnalyticsPageEvent(
					"music video member::music video home::music video home::music video home",
					"music video member::music video home",
					"music video member",
					"music video member::music video home",
					"music video member::music video home::music video home",
					"music video member::music video home::music video home::music video home");
				// check for a ratings prompt
				StartCoroutine(HandleRatingPrompt());
				m_subMenu = SubMenu.None;
				return false;
			}
		}

		void Update()
		{

		}

		/// <summary>
		/// The indicator shown here is hidden again by whichever of the validated, offline or
		/// cannot-validate commands arrives.
		/// </summary>
		public void OnValidateSubscription()
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
			ConstellationSessionManager.Instance.RequestValidation();
		}

		public void OnTicketClick()
		{
			AnalyticsUtilities.AnalyticsLinkEvent("music video:home:tickets");
			string homePath = "music video member::music video home";
			string homeHomePath = "music video member::music video home::music video home";
			AnalyticsUtilities.AnalyticsPageEvent("music video member::" + homePath + "::" + homeHomePath + "::music video tickets modal",
												 "music video member::" + homePath,
												 "music video member",
												 "music video member::" + homePath,
												 "music video member::" + homePath + "::" + homeHomePath,
												 "music video member::" + homePath + "::" + homeHomePath + "::music video tickets modal");
			StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_ticketsPopup.gameObject));
			m_idleAudioTrigger.StopTimer();
		}

		/// <summary>
		/// Stops if ShouldShowRatingPrompt is false. Otherwise the same path as
		/// ForceShowRatingPromptSC follows: if iOSReviewRequest.Request returns true, the endpoint
		/// is called with the Auto prompt type and no rating; if not, the in-app rate panel is
		/// shown.
		/// </summary>
		public IEnumerator HandleRatingPrompt()
		{
			// Delay 2 seconds because if this scene just loaded, there maybe a login popup coming soon
			yield return new WaitForSeconds(2f);
			if (ConstellationSessionManager.Instance.ShouldShowRatingPrompt() == true)
			{
				if (iOSReviewRequest.Request()==true)
				{
					RateController.CallEndpoint((int)RateController.PromptType.Auto, (int)RateController.SelectedRating.None);
				}
				else
				{
					m_rateController.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Unlike HandleRatingPrompt, this has no delay and no ShouldShowRatingPrompt check.
		/// </summary>
		public void HandleSC(ForceShowRatingPromptSC command)
		{
			if (iOSReviewRequest.Request() == true)
			{
				RateController.CallEndpoint((int)RateController.PromptType.Auto, (int)RateController.SelectedRating.None);
			}
			else
			{
				m_rateController.gameObject.SetActive(true);
			}
		}

		public void OnUserDropdownUserChanged(int value)
		{
			if (m_ignoreUserChange)
			{
				m_ignoreUserChange = false;
				return;
			}

			// Choosing the user who is already active does nothing. Otherwise the new index is
			// applied at once, before the server answers.
			if (SaveData.activeUserIndex != value)
			{
				m_activeUser0 = SaveData.activeUserIndex;
				SaveData.activeUserIndex = value;

				LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
				AnalyticsUtilities.AnalyticsLinkEvent("music video:home:change user");
				ConstellationSessionManager.Instance.ChangeUser(SaveData.allUsers[value].id, OnUserChange);
			}
		}

		void OnUserChange(string id, bool success)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
			if (!success)
			{
				// Failure puts back the previous index and moves the dropdown back to it, using
				// the ignore flag so this reset does not start another change.
				SaveData.activeUserIndex = m_activeUser0;
				m_ignoreUserChange = true;
				m_userDropdown.value = m_activeUser0;
			}
			else
			{
				// On success the index is looked up again by id. If the id is not found (-1), the
				// index chosen in OnUserDropdownUserChanged stays.
				int index = SaveData.FindUserIndex(id);
				if (index != -1)
				{
					SaveData.activeUserIndex = index;
				}
				m_ticketLabel.text = Utilities.FormatNumber(SaveData.activeUser.ticketCount);
			}
		}

		public void OnUserDropDownOpenClose(bool open)
		{
			if (open)
			{
				m_idleAudioTrigger.StopTimer();
				AnalyticsUtilities.AnalyticsLinkEvent("music video:home:username");
				// Hides the "Divider" child of the last dropdown item. For example, with three
				// options, item 2 is the one changed.
				m_userDropdown.GetComponent<UserDropDownController>().HideElementInItem(m_userDropdown.options.Count - 1, "Divider");
			}
			else
			{
				m_idleAudioTrigger.RestartTimer();
			}
		}

		public void RestartIdleAudioTrigger()
		{
			m_idleAudioTrigger.RestartTimer();
		}

		public void VideoPlayerClick(int videoCategory)
		{
			m_idleAudioTrigger.StopTimer();

			// Without an object named "TransitionManager" that has that component, the click only
			// stops the idle timer: no analytics are sent and the browser does not open.
			var transition = GameObject.Find("TransitionManager");
			if (transition != null)
			{
				var tm = transition.GetComponent<TransitionManager>();
				if (tm != null)
				{
					string categoryName = AnalyticsUtilities.GetVideoCategoryString(videoCategory);
					AnalyticsUtilities.AnalyticsLinkEvent("music video:home:" + categoryName);
					// The character object is looked up as "Category" plus the category name; if
					// none is found, a null transform is passed to ShowBrowser.
					GameObject characterObject = GameObject.Find("Category" + categoryName);
					Transform characterTransform = null;
					if (null != characterObject)
						characterTransform = characterObject.transform;
					BrowseController.ShowBrowser((VideoCategory)videoCategory, characterTransform, true, m_transitionSettings);
				}
			}
		}

		public void OnOptionsButton()
		{
			m_idleAudioTrigger.StopTimer();
			AnalyticsUtilities.AnalyticsLinkEvent("music video:home:options");
			StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_options.gameObject));
		}

		public void OnDalneTiaButton()
		{
			m_idleAudioTrigger.StopTimer();
			StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_moreApps.gameObject));
			AnalyticsUtilities.AnalyticsLinkEvent("music video:home:more apps");
		}

		public void OnCircleWipeComplete()
		{
			// Runs the same sub-menu check as Start once the wipe ends.
			ProcessSubMenuRequest();
		}

		public void HideBackground()
		{
			m_background.SetActive(false);
		}

		public void ShowBackground()
		{
			m_background.SetActive(true);
		}

		public void HandleSC(TicketCountChangedSC command)
		{
			m_ticketLabel.text = Utilities.FormatNumber(SaveData.activeUser.ticketCount);
		}

		public void HandleSC (CannotValidateSessionSC command)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
			// The dialog opens only while a validation started by ShowOfflineWarning is still
			// pending.
			if(m_validatingSession)
			{
				StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_subscriptionEndedDialog.gameObject));
			}
		}

		public void HandleSC (OfflineSC command)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
			if(m_validatingSession)
			{
				StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_subscriptionEndedDialog.gameObject));
			}
		}

		public void HandleSC(ValidatedSessionSC command)
		{
			LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
			// Clearing the flag first means later offline or cannot-validate commands do not
			// reopen the dialog.
			m_validatingSession = false;
			// Only this exact m_goTo value causes navigation; any other value just ends the
			// validation.
			if(command.userDataPayload.m_goTo == "LOCATION_RENEW_SUBSCRIPTION")
			{
				ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene("LOCATION_RENEW_SUBSCRIPTION");
			}
		}

		public void HandleSC(UsersModifiedSC command)
		{
			// happens when user logs in change in the Trial Countdown popup.
			var drop = m_userDropdown.GetComponentInParent<UserDropDownController>();
			if (drop != null)
			{
				// updates the dropdown's model to reflect the new users.  Sets the active user to index 0, so we override this immediately below.
				m_ignoreUserChange = true;
				drop.RefreshUsers();
			}
			// sets the active user to the previous value
			m_ignoreUserChange = true;
			m_userDropdown.value = SaveData.activeUserIndex;
			m_ticketLabel.text = Utilities.FormatNumber(SaveData.activeUser.ticketCount);
		}

		/// <summary>
		/// Clears any pending sub-menu request, so the next Start takes the normal home path.
		/// </summary>
		public static void Show(bool animateTransition)
		{
			m_subMenu = SubMenu.None;
			m_useWipeTransition = animateTransition;
			TransitionManager.LoadScene("MainMenu");
		}

		/// <summary>
		/// The Start of the new scene instance reads these values through ProcessSubMenuRequest.
		/// </summary>
		public static void Show(SubMenu subMenu, VideoCategory category, bool animateTransition)
		{
			m_subMenu = subMenu;
			m_videoCategory = category;
			m_useWipeTransition = animateTransition;
			TransitionManager.LoadScene("MainMenu");
		}


		/// <summary>
		/// Called while this object is enabled, because OnEnable and OnDisable add and remove it as
		/// a listener.
		/// </summary>
		public void OnBackButtonPressed()
		{
			Application.Quit();
		}
	}
}
