// The main menu's scene stand-in ("MainMenu"): SceneMain with its transition settings on "Canvas", the ticket
// label and tickets button, the child dropdown (its picture, caption label and arrow, and the list's template with
// its close button), the options, more-apps and category buttons, the background, the circle wipe, the idle voice
// (its trigger plays it after the idle time), the subscription-ended (parent and teacher) and favourites-error
// dialogs, and the popups with the animation events they show and close through: the options modal with its
// lyrics, parent tips and customer support panels (each panel's text dialog), the tickets popup, the more-apps
// drawer (its app template), the rate popup, the parent gate and the swipe gate with the scene's swipe detector.
// The close buttons of the options, the tickets popup and the child list also take the back key. The "Lyrics"
// scene (LyricsBrowseController.ShowBrowser loads it) is the lyrics panel alone.
using BribeRex.AgeGateSwipe.V1;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using Constellation.Drawers.V1;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("MainMenu", BehindCheck = true)]
        static void MainMenu()
        {
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas), typeof(CanvasScaler), typeof(SwipeManager));
            Transform root = canvas.transform;
            SceneMain main = canvas.AddComponent<SceneMain>();
            main.m_transitionSettings = Transitions(canvas);
            main.m_background = Build.Obj("Background", root, typeof(Image));
            main.m_circleWipe = Build.Add<CircleWipe>("CircleWipe", root);
            main.m_circleWipe.gameObject.AddComponent<Image>();
            main.m_circleWipe.enabled = false;
            main.m_circleWipe.m_animationComplete.AddListener(main.OnCircleWipeComplete);
            main.m_idleAudioTrigger = Sound("IdleVoice", root, Blank.Clip("idle", 2f), 10f);
            main.m_ticketLabel = Build.Add<Text>("TicketLabel", root);
            Build.Add<Button>("TicketsButton", root).onClick.AddListener(main.OnTicketClick);
            Build.Add<Button>("OptionsButton", root).onClick.AddListener(main.OnOptionsButton);
            Build.Add<Button>("MoreAppsButton", root).onClick.AddListener(main.OnDalneTiaButton);
            for (int i = 0; i < 4; i++)
            {
                int category = i;
                Build.Add<Button>("CategoryButton" + i, root).onClick.AddListener(() => main.VideoPlayerClick(category));
            }

            main.m_userDropdown = Build.Obj("UserDropdown", root, typeof(Dropdown), typeof(UserDropDownController)).GetComponent<Dropdown>();
            Build.Add<RawImage>("Image", main.m_userDropdown.transform);
            main.m_userDropdown.captionText = Build.Add<Text>("Label", main.m_userDropdown.transform);
            Build.Obj("Arrow", main.m_userDropdown.captionText.transform, typeof(Image));
            Transform list = Build.Obj("Template", main.m_userDropdown.transform).transform;
            list.gameObject.SetActive(false);
            Build.Obj("Content", Build.Obj("Viewport", list).transform);
            Clicked(Build.Add<DefaultButton>("CloseButton", list), main.m_userDropdown.Hide).m_handleBack = true;
            main.m_userDropdown.template = (RectTransform)list;
            main.m_userDropdown.onValueChanged.AddListener(main.OnUserDropdownUserChanged);
            main.m_userDropdown.GetComponent<UserDropDownController>().m_openClose.AddListener(main.OnUserDropDownOpenClose);

            ParentGateCodeController gate = (ParentGateCodeController)ParentGate("ParentGate", root);
            AgeGateSwipeController swipe = SwipeGate("AgeGateSwipe", root);
            main.m_subscriptionEndedDialog = Accepted(Dialog("SubscriptionEndedDialog", root, "Your subscription has ended",
                "Renew your subscription to keep watching.", "Check again"), main.OnValidateSubscription);
            main.m_subscriptionEndedTeachersDialog = Accepted(Dialog("SubscriptionEndedTeachersDialog", root, "Your classroom subscription has ended",
                "Ask your school to renew its subscription.", "Check again"), main.OnValidateSubscription);
            main.m_favoritesErrorDialog = Dialog("FavoritesErrorDialog", root, "Favorites", "This child's favorites could not be loaded.", "OK");
            main.m_ticketsPopup = TicketsPopup(root, swipe);
            main.m_moreApps = MoreApps(root, gate);
            main.m_rateController = RatePopup(root, gate, swipe);

            OptionsController options = Popup<OptionsController>("Options", root, null, "OnHidden");
            main.m_options = options;
            options.m_parentGateController = gate;
            options.m_ageGateSwipeController = swipe;
            options.m_offlineDialog = Dialog("OptionsOfflineDialog", root, "You are offline", "Please connect to the internet and try again.", "OK");
            Clicked(Build.Add<DefaultButton>("CloseButton", options.transform), options.Close).m_handleBack = true;
            foreach (string tap in new[] { "ParentTipsTap", "LyricsTap", "CustomerSupportTap", "PrivacyTap", "LogOutTap" })
                Tapped(Build.Add<Button>(tap.Replace("Tap", "") + "Button", options.transform).transform, options.gameObject, tap);
            options.m_lyrics = LyricsPanel(root, main);
            options.m_parentTips = ParentTipsPanel(root, main);
            CustomerSupportController support = Popup<CustomerSupportController>("CustomerSupport", root, null, "OnHidden");
            support.m_parentGateController = gate;
            support.m_ageGateSwipeController = swipe;
            Build.Add<Button>("SupportLinkButton", support.transform).onClick.AddListener(support.OnCustomerSupport);
            Build.Add<Button>("PartnerAppButton", support.transform).onClick.AddListener(support.OnDalneTiaLink);
            Build.Add<Button>("BackButton", support.transform).onClick.AddListener(support.OnBackButton);
            options.m_customerSupport = support;
        }

        [Scene("Lyrics", BehindCheck = true)]
        static void Lyrics()
        {
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas));
            LyricsPanel(canvas.transform, null).gameObject.SetActive(true);
        }

        /// <summary>An inactive popup with the controller, on an Animator whose Show and Hide end in those events.</summary>
        static T Popup<T>(string name, Transform parent, string shown, string hidden) where T : Component
        {
            GameObject go = Build.Obj(name, parent, typeof(Animator));
            if (shown != null) UnityStandIn.AnimationEvents.Add(go, "Show", shown, 0.3f);
            if (hidden != null) UnityStandIn.AnimationEvents.Add(go, "Hide", hidden, 0.3f);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        static BasicDialogController Accepted(BasicDialogController dialog, UnityAction accepted)
        {
            dialog.m_done = new BasicDialogController.ResultEvent();
            dialog.m_done.AddListener(result => { if (result == BasicDialogController.Result.Accept) accepted(); });
            return dialog;
        }

        /// <summary>The swipe gate: its swipe area and close button; a right swipe plays Activate, which ends in
        /// CloseDialog, and Hide ends in OnDialogHidden.</summary>
        static AgeGateSwipeController SwipeGate(string name, Transform parent)
        {
            AgeGateSwipeController swipe = Popup<AgeGateSwipeController>(name, parent, null, "OnDialogHidden");
            UnityStandIn.AnimationEvents.Add(swipe.gameObject, "Activate", "CloseDialog", 0.5f);
            Build.Obj("SwipeArea", swipe.transform, typeof(Image));
            Build.Add<AgeGateSwipeArrowController>("Arrow", swipe.transform);
            Build.Add<Button>("CloseButton", swipe.transform).onClick.AddListener(swipe.CloseDialog);
            return swipe;
        }

        /// <summary>The tickets popup: its text (the count fills "{0}"), the partner-app button and close.</summary>
        static TicketsPopupController TicketsPopup(Transform parent, AgeGateSwipeController swipe)
        {
            GameObject go = Build.Obj("TicketsPopup", parent, typeof(Animator));
            UnityStandIn.AnimationEvents.Add(go, "Hide", "OnHidden", 0.3f);
            go.SetActive(false);
            Text text = Build.Add<Text>("TicketsText", go.transform);
            text.text = "You have {0} tickets!";
            TicketsPopupController tickets = go.AddComponent<TicketsPopupController>();
            tickets.m_text = text;
            tickets.m_ageGateSwipeController = swipe;
            Build.Add<Button>("ShopButton", go.transform).onClick.AddListener(tickets.OnGoToDalneTia);
            Clicked(Build.Add<DefaultButton>("CloseButton", go.transform), tickets.OnClose).m_handleBack = true;
            return tickets;
        }

        /// <summary>A voice or sound its AudioTrigger plays after the delay (the source itself does not play on awake).</summary>
        static AudioTrigger Sound(string name, Transform parent, AudioClip clip, float delay)
        {
            AudioSource source = Build.Add<AudioSource>(name, parent);
            source.clip = clip;
            source.playOnAwake = false;
            AudioTrigger trigger = source.gameObject.AddComponent<AudioTrigger>();
            trigger.m_delay = delay;
            return trigger;
        }

        /// <summary>The more-apps drawer with its inactive app template (name, icon, shadows, button).</summary>
        static MoreAppsDrawer MoreApps(Transform parent, ParentGateCodeController gate)
        {
            MoreAppsDrawer drawer = Popup<MoreAppsDrawer>("MoreApps", parent, null, "OnHidden");
            drawer.m_parentGateController = gate;
            Build.Add<Button>("CloseButton", drawer.transform).onClick.AddListener(drawer.Close);
            GameObject template = Build.Obj("AppOption", Build.Obj("Apps", drawer.transform).transform, typeof(Button), typeof(MoreAppsDrawerOption));
            template.SetActive(false);
            drawer.otherAppTemplateGO = template;
            return drawer;
        }

        static RateController RatePopup(Transform parent, ParentGateCodeController gate, AgeGateSwipeController swipe)
        {
            RateController rate = Popup<RateController>("RatePopup", parent, null, "OnHidden");
            rate.m_parentGateController = gate;
            rate.m_ageGateSwipeController = swipe;
            Build.Add<Button>("RateButton", rate.transform).onClick.AddListener(rate.OnRate);
            Build.Add<Button>("RemindMeButton", rate.transform).onClick.AddListener(rate.OnRemindMe);
            Build.Add<Button>("NoButton", rate.transform).onClick.AddListener(rate.OnNo);
            Build.Add<Button>("CloseButton", rate.transform).onClick.AddListener(rate.Close);
            return rate;
        }

        /// <summary>The lyrics panel: its category buttons, tiles scroll view, back button and text dialog.</summary>
        static LyricsBrowseController LyricsPanel(Transform parent, SceneMain main)
        {
            LyricsBrowseController lyrics = Popup<LyricsBrowseController>("LyricsPanel", parent, "OnShowing", "OnHidden");
            lyrics.m_mainSceneController = main;
            lyrics.m_scrollRect = ScrollView(lyrics.transform);
            lyrics.m_scrollRect.onValueChanged.AddListener(lyrics.ScrollControlValueChanged);
            lyrics.m_scrollControlShadow = Build.Add<Animator>("ScrollShadow", lyrics.transform);
            lyrics.m_dialogueController = TextDialog(lyrics.transform);
            Clicked(Build.Add<DefaultButton>("AZButton", lyrics.transform), lyrics.OnAZButton);
            Clicked(Build.Add<DefaultButton>("ClassicButton", lyrics.transform), lyrics.OnClassicButton);
            Clicked(Build.Add<DefaultButton>("OriginalButton", lyrics.transform), lyrics.OnOriginalsButton);
            Clicked(Build.Add<DefaultButton>("BackButton", lyrics.transform), lyrics.OnBackButton).m_handleBack = true;
            return lyrics;
        }

        static ParentTipsBrowseController ParentTipsPanel(Transform parent, SceneMain main)
        {
            ParentTipsBrowseController tips = Popup<ParentTipsBrowseController>("ParentTipsPanel", parent, "OnShowing", "OnHidden");
            tips.m_mainSceneController = main;
            tips.m_backgroundAZ = Blank.Sprite("background_az");
            Build.Add<Image>("BackgroundImage", tips.transform);
            tips.m_scrollRect = ScrollView(tips.transform);
            tips.m_scrollRect.onValueChanged.AddListener(tips.ScrollControlValueChanged);
            tips.m_scrollControlShadow = Build.Add<Animator>("ScrollShadow", tips.transform);
            tips.m_dialogueController = TextDialog(tips.transform);
            Clicked(Build.Add<DefaultButton>("BackButton", tips.transform), tips.OnBackButton).m_handleBack = true;
            return tips;
        }

        /// <summary>A panel's text dialog ("DialogueBoxHolder"): the text in "DialogueScroll/Viewport/Content", play and close.</summary>
        static OptionsDialogueController TextDialog(Transform parent)
        {
            GameObject go = Build.Obj("DialogueBoxHolder", parent, typeof(Animator));
            UnityStandIn.AnimationEvents.Add(go, "Hide", "OnHidden", 0.3f);
            OptionsDialogueController dialog = go.AddComponent<OptionsDialogueController>();
            Build.Add<Text>("Content", Build.Obj("Viewport", Build.Obj("DialogueScroll", go.transform).transform).transform);
            Build.Add<Button>("PlayButton", go.transform).onClick.AddListener(dialog.OnPlay);
            Build.Add<Button>("CloseButton", go.transform).onClick.AddListener(dialog.CloseDialog);
            return dialog;
        }
    }
}
