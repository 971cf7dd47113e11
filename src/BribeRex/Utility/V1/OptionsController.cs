/*
 * Runs the options modal: parent tips, lyrics and customer support panels are activated through
 * TransitionManager, while privacy and log out first pass the parent code gate and act only on an
 * Ok result. Log out checks the network before the gate and shows the offline dialog instead when
 * there is none. A static SubMenu request, set by ShowSubMenuOnStart, waits until the next
 * OnEnable, which opens that panel once and resets the request to None.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BribeRex.Scene.V1;
using CYDAVIK.Core.V1.AppData;

namespace BribeRex.Utility.V1
{
    public class OptionsController : MonoBehaviour
    {

        public enum SubMenu
        {
            None,
            Lyrics,
            ParentTips
        }

        public UnityEvent m_done;
        public CustomerSupportController m_customerSupport;
        public ParentTipsBrowseController m_parentTips;
        public LyricsBrowseController m_lyrics;
        public ParentGateCodeController m_parentGateController;
        public AgeGateSwipe.V1.AgeGateSwipeController m_ageGateSwipeController;
        public BasicDialogController m_offlineDialog;

        private Animator m_animator;
        /// <summary>
        /// Static so a request can be made while no options panel is enabled; the next OnEnable of
        /// any instance consumes it.
        /// </summary>
        private static SubMenu m_showSubMenu;

        private void Awake()
        {
            TransitionManager.EnsureTransitionManager();
            // Cached here; Unity runs Awake before OnEnable, so the Show trigger always has an
            // Animator.
            m_animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            m_animator.SetTrigger("Show");
            AnalyticsUtilities.AnalyticsPageEvent(
                        "music video member::music video home::music video options::music video options modal",
                        "music video member::music video home",
                        "music video member",
                        "music video member::music video home",
                        "music video member::music video home::music video options",
                        "music video member::music video home::music video options::music video options modal");

            // A pending request opens its panel right after the Show trigger; for example,
            // ShowSubMenuOnStart(SubMenu.Lyrics) followed by enabling this object runs LyricsTap
            // once.
            if (m_showSubMenu != SubMenu.None)
            {
                if (m_showSubMenu == SubMenu.Lyrics)
                    LyricsTap();
                else if (m_showSubMenu == SubMenu.ParentTips)
                    ParentTipsTap();

                // Reset after use so later openings of the modal show no sub panel.
                m_showSubMenu = SubMenu.None;
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void Close()
        {
            m_animator.SetTrigger("Hide");
            // The page event reports a return to the home page when the modal closes.
            AnalyticsUtilities.AnalyticsLinkEvent("music video:options:close:x button");
            AnalyticsUtilities.AnalyticsPageEvent(
                        "music video member::music video home::music video home::music video home",
                        "music video member::music video home",
                        "music video member",
                        "music video member::music video home",
                        "music video member::music video home::music video home",
                        "music video member::music video home::music video home::music video home");
        }

        public void ParentTipsTap()
        {
            StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_parentTips.gameObject));
            AnalyticsUtilities.AnalyticsLinkEvent("music video:options:parent tips");
        }

        public void LyricsTap()
        {
            StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_lyrics.gameObject));
            AnalyticsUtilities.AnalyticsLinkEvent("music video:options:lyrics");
        }

        public void CustomerSupportTap()
        {
            StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_customerSupport.gameObject));
            AnalyticsUtilities.AnalyticsLinkEvent("music video:options:customer support");
        }

        public void PrivacyTap()
        {
            // AgeGatePrivacy receives the gate result; both analytics events fire at tap time,
            // before the gate is answered.
            StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, AgeGatePrivacy));
            AnalyticsUtilities.AnalyticsLinkEvent("music video:options:privacy policy");
            AnalyticsUtilities.AnalyticsPageEvent(
                "music video member::music video member::music video home::music video member::music video home::music video options::music video parent gate swipe modal",
                "music video member::music video member::music video home",
                "music video member",
                "music video member::music video member::music video home",
                "music video member::music video member::music video home::music video member::music video home::music video options",
                "music video member::music video member::music video home::music video member::music video home::music video parent gate swipe modal");
        }

      private void AgeGatePrivacy(ParentGateCodeController.Result result)
      {
            if (result == ParentGateCodeController.Result.Ok)
            {
                Application.OpenURL(AppData.ServerURI + "/privacy");
            }
        }
        public void LogOutTap()
        {
            
            // The connection is checked before asking for the code, so an offline user gets the
            // offline dialog and no log-out link event is sent.
            if (ConstellationConnectivityManager.Instance.IsNetworkConnected() == true)
            {
                StartCoroutine(TransitionManager.DispatchParentGateCodeEvent(m_parentGateController, ParentGateLogOut));
                AnalyticsUtilities.AnalyticsLinkEvent("music video:options:log out");
            }
            else
            {
                StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_offlineDialog.gameObject));
            }
        }
        
        void ParentGateLogOut(ParentGateCodeController.Result result)
        {
            // Only an Ok result logs out and clears saved data; any other result leaves the
            // session as it is.
            if(result == ParentGateCodeController.Result.Ok)
            {

                ConstellationSessionManager.Instance.LogoutAndClearSaveData();
                
            }
           
        }

        public void OnHidden()
        {
            if (m_done != null)
                m_done.Invoke();
            gameObject.SetActive(false);
        }

        public static void ShowSubMenuOnStart(SubMenu subMenu)
        {
            // Only records the request; nothing opens until an options panel is next enabled.
            m_showSubMenu = subMenu;
        }

    }
}
