// The start and sign-in pieces that run on their own: the web-service layer against the backend stand-in,
// the location maps of its layout, the login form's checks, the saved profiles, the device classes, the
// popup and kill-switch handlers, the developers' login window.
using System.Collections.Generic;
using System.Linq;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.Core.V1.Settings;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.ResourceEnumerate;
using CYDAVIK.WebServices.Authentication;
using CYDAVIK.WebServices.V1;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>Keeps the commands the tests listen for, as any listener of the bus gets them.</summary>
    public class Recorder : MonoBehaviour, ISynapseListener<ResourceEnumerateSC>, ISynapseListener<ShowMessageSC>, ISynapseListener<CallLoginSC>
    {
        /// <summary>
        /// Heard keeps every handled command in arrival order, whatever its type, so a test can
        /// count commands of one kind or check their order.
        /// </summary>
        public readonly List<SynapseCommand> Heard = new List<SynapseCommand>();
        public void HandleSC(ResourceEnumerateSC command) { Heard.Add(command); }
        public void HandleSC(ShowMessageSC command) { Heard.Add(command); }
        public void HandleSC(CallLoginSC command) { Heard.Add(command); }
        /// <summary>
        /// Last filters Heard by type and returns the newest match, or null when none of that type
        /// has arrived yet; the RunUntil polls below read that null as "not yet".
        /// </summary>
        public T Last<T>() where T : SynapseCommand { return Heard.OfType<T>().LastOrDefault(); }
    }

    public class SignInTests
    {
        [Fact]
        public void ResourceEnumerateGivesEndpointsDomainsAndLocationMapsAndEndpointsAnswer()
        {
            // The engine is emptied before any object is created, so this test starts from a fresh
            // engine.
            Engine.Empty();
            // The using block stops the backend when it closes, so every step that needs an
            // answering server stays inside it.
            using (Server.Backend server = Backend.Start())
            {
                GameObject go = new GameObject("services");
                WebServicesWrapper wrapper = go.AddComponent<WebServicesWrapper>();
                // MWSDataCache is added beside the wrapper because the assertions below read its
                // static m_locationMap, which the test expects to be filled once enumeration has
                // finished.
                go.AddComponent<MWSDataCache>();
                Recorder recorder = go.AddComponent<Recorder>();
                // Initialize starts the enumeration but does not wait for it. RunUntil advances
                // frames until the Recorder has a ResourceEnumerateSC or 5 seconds pass. On a
                // timeout it returns false, so the assert fails instead of hanging.
                wrapper.Initialize();
                Assert.True(Host.RunUntil(() => recorder.Last<ResourceEnumerateSC>() != null, 5f));

                // Assert.Same compares references, so the command must carry the very payload
                // object the wrapper keeps in resourcePayload.
                Assert.Same(wrapper.resourcePayload, recorder.Last<ResourceEnumerateSC>().resourceData);
                // The content root domain is expected to be the server's base Uri followed by
                // "cdn".
                Assert.Equal(server.Uri + "cdn", wrapper.GetDomainWithKey(WebServicesWrapper.DomainKey.CdnContentRootUrl));
                // An unknown domain key yields an empty string, not null and not an exception.
                Assert.Equal("", wrapper.GetDomainWithKey("no_such_domain"));
                // The location map turns LOCATION_ keys into scene names; the router and the user
                // manager look them up later.
                Assert.Equal("MainMenu", MWSDataCache.m_locationMap["LOCATION_PARENT_HOME"]);
                Assert.Equal("SubscriptionPage", MWSDataCache.m_locationMap["LOCATION_RENEW_SUBSCRIPTION"]);

                // reply stays null until the callback runs, and the RunUntil below polls for
                // exactly that change.
                CYDAVIKWebServicesResponse<UserDataModel> reply = null;
                // "arguments" is a JSON array text holding email and password. content_hash is
                // computed with the server's own Accounts.Hash over the same content_token.
                Dictionary<string, string> login = new Dictionary<string, string>
                {
                    { "arguments", "[\"parent@example.com\",\"parent-pass\"]" }, { "content_token", "device" },
                    { "content_hash", Server.Accounts.Hash("device") }
                };
                // The request names an endpoint instead of giving a URL, and the reply comes back
                // through the callback already typed as CYDAVIKWebServicesResponse<UserDataModel>.
                wrapper.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<UserDataModel>>("member_login", login, r => reply = r);
                Assert.True(Host.RunUntil(() => reply != null, 5f));
                Assert.True(reply.m_success);
                // This account is not marked Paid on the server, so login succeeds but m_goTo
                // points at renewal. StartTests flips Paid to show the other outcome.
                Assert.Equal("LOCATION_RENEW_SUBSCRIPTION", reply.m_payload.m_goTo);
                Assert.Equal(new[] { "Ava", "Ben" }, reply.m_payload.m_users.Select(u => u.m_firstname));
                // A null daily_points deserialises to 0 instead of throwing, and an id sent as a
                // string is accepted.
                Assert.Equal(0, Newtonsoft.Json.JsonConvert.DeserializeObject<AccountData>("{\"id\":\"2001\",\"daily_points\":null}").m_dailyPoints);

                bool failed = false;
                // An endpoint name the enumeration does not list goes straight to the failure
                // callback. Two frames are enough for it to run, so no RunUntil is needed.
                wrapper.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<UserDataModel>>("no_such_endpoint", login, r => { }, () => failed = true);
                Host.RunFrames(2);
                Assert.True(failed);
            }
        }

        [Fact]
        public void AnUnansweredRequestIsSentAgainThenReportedOffline()
        {
            Engine.Empty();
            WebServicesWrapper wrapper;
            using (Server.Backend server = Backend.Start())
            {
                // The wrapper enumerates while the server is up. Leaving the using block stops the
                // server, so the request below can never be answered.
                wrapper = new GameObject("services").AddComponent<WebServicesWrapper>();
                wrapper.Initialize();
                Assert.True(Host.RunUntil(() => wrapper.resourcePayload != null, 5f));
            }
            int failures = 0;
            wrapper.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<UserDataModel>>("member_login", null, r => { }, () => failures++);
            Assert.True(Host.RunUntil(() => failures > 0, 5f));
            // Assert.Single requires exactly one retry line and exactly one unreachable line. The
            // request is therefore sent once more and then reported, with no endless retrying.
            Assert.Single(Host.Lines, l => l.Contains("trying again"));
            Assert.Single(Host.Lines, l => l.Contains("the server cannot be reached"));
        }

        [Fact]
        public void LoginFormShowsWhatIsMissingAndSendsACompleteLogin()
        {
            Engine.Empty();
            GameObject go = new GameObject("login");
            // The object is inactive while LoginModule is added and its fields are wired. Unity
            // runs a component's Awake and OnEnable only once the object is activated, so that
            // code already sees m_invalidCredsText and m_inputBlocker set.
            go.SetActive(false);
            LoginModule login = go.AddComponent<LoginModule>();
            login.m_invalidCredsText = new GameObject("error").AddComponent<Text>();
            login.m_inputBlocker = new GameObject("blocker");
            go.SetActive(true);
            new GameObject("indicator").AddComponent<CYDAVIK.UI.V1.LoadingIndicatorHandler>();
            Recorder recorder = new GameObject("recorder").AddComponent<Recorder>();
            Host.Frame();

            // cases and messages are parallel arrays. Both fields empty give the combined prompt,
            // a missing password asks only for the password, and a missing email asks only for the
            // email.
            string[][] cases = { new[] { "", "" }, new[] { "a@example.com", "" }, new[] { "", "secret" } };
            string[] messages = { "Please enter an email address and password.", "Please enter a password.", "Please enter an email address." };
            for (int i = 0; i < cases.Length; i++)
            {
                login.OnDataEntered(new Dictionary<string, string> { { "username", cases[i][0] }, { "password", cases[i][1] } });
                Assert.Equal(messages[i], login.m_invalidCredsText.text);
                Assert.True(login.m_invalidCredsText.gameObject.activeSelf);
            }
            // None of the three incomplete forms sent a CallLoginSC.
            Assert.Null(recorder.Last<CallLoginSC>());

            login.OnDataEntered(new Dictionary<string, string> { { "username", "a@example.com" }, { "password", "secret" } });
            // A complete form is sent at once: the CallLoginSC is recorded without running a
            // frame, the error text hides, and the input blocker is shown.
            Assert.Equal(("a@example.com", "secret"), (recorder.Last<CallLoginSC>().Login, recorder.Last<CallLoginSC>().Password));
            Assert.False(login.m_invalidCredsText.gameObject.activeSelf);
            Assert.True(login.m_inputBlocker.activeSelf);
            // A NotAuthorized result shows the incorrect-credentials text and hides the blocker
            // again.
            login.ProcessLoginFailure(LoginRequestCompleteSC.Result.NotAuthorized);
            Assert.Equal("The email address or password you have entered is incorrect.", login.m_invalidCredsText.text);
            Assert.False(login.m_inputBlocker.activeSelf);
        }

        [Fact]
        public void SavedProfilesComeBackWithFavouritesAndDailyViews()
        {
            Engine.Empty();
            // Load returns false when nothing has been saved yet.
            Assert.False(SaveData.Load());
            SaveData.allUsers.Add(new SaveData.UserData { id = "2001", name = "Ava", ticketCount = 4 });
            SaveData.allUsers.Add(new SaveData.UserData { id = "2002", name = "Ben" });
            // activeUserIndex picks which entry of allUsers is activeUser; index 1 is the second
            // profile added.
            SaveData.activeUserIndex = 1;
            SaveData.activeUser.AddFavorite(VideoContent.VideoCategory.ClassicSongs, 3);
            // The second identical add leaves one entry, and the OriginalSongs favourite is added
            // then removed. After reload favorites holds exactly one item.
            SaveData.activeUser.AddFavorite(VideoContent.VideoCategory.ClassicSongs, 3);
            SaveData.activeUser.AddFavorite(VideoContent.VideoCategory.OriginalSongs, 1);
            SaveData.activeUser.RemoveFavorite(VideoContent.VideoCategory.OriginalSongs, 1);
            // RecordVideoView returns the running count for a category and video pair. Video 3
            // goes 1 then 2, while video 4 starts again at 1.
            Assert.Equal(1, SaveData.activeUser.RecordVideoView(VideoContent.VideoCategory.ClassicSongs, 3));
            Assert.Equal(2, SaveData.activeUser.RecordVideoView(VideoContent.VideoCategory.ClassicSongs, 3));
            Assert.Equal(1, SaveData.activeUser.RecordVideoView(VideoContent.VideoCategory.ClassicSongs, 4));
            SaveData.navigationGoto = "LOCATION_RENEW_SUBSCRIPTION";
            SaveData.Save();

            Assert.True(SaveData.Load());
            Assert.Equal("Ben", SaveData.activeUser.name);
            Assert.Equal(1, SaveData.FindUserIndex("2002"));
            Assert.Equal(-1, SaveData.FindUserIndex("9999"));
            Assert.True(SaveData.activeUser.IsFavorite(VideoContent.VideoCategory.ClassicSongs, 3));
            Assert.Single(SaveData.activeUser.favorites);
            // The counts survive Save and Load: a third view of video 3 returns 3, not 1.
            Assert.Equal(3, SaveData.activeUser.RecordVideoView(VideoContent.VideoCategory.ClassicSongs, 3));
            Assert.Equal("LOCATION_RENEW_SUBSCRIPTION", SaveData.navigationGoto);
            // Clear removes the stored data, so the next Load is false again.
            SaveData.Clear();
            Assert.False(SaveData.Load());
        }

        /// <summary>
        /// Type and shape come from pixel size and dpi. 1024/768 = 1.33 is 4:3, 1136/640 = 1.78 is
        /// 16:9, 1280/800 = 1.6 is 16:10, and 2340/1080 = 2.17 is expected as WIDE_19_9.
        /// </summary>
        [Theory]
        [InlineData(1024, 768, 132f, HandheldType.TABLET, AspectRatio.STANDARD_4_3)]
        [InlineData(1136, 640, 326f, HandheldType.PHONE, AspectRatio.WIDE_16_9)]
        [InlineData(2340, 1080, 400f, HandheldType.PHONE, AspectRatio.WIDE_19_9)]
        [InlineData(1280, 800, 149f, HandheldType.TABLET, AspectRatio.WIDE_16_10)]
        public void DeviceClassAndShapeFollowTheScreen(int width, int height, float dpi, HandheldType type, AspectRatio aspect)
        {
            Engine.Empty();
            Screen.SetHostScreen(width, height, dpi);
            Assert.Equal(type, QualityManager.GetDeviceType());
            Assert.Equal(aspect, QualityManager.GetAspectEnum());
            // Forcing portrait swaps the host screen's sides, and the device class is checked
            // again to show it does not change with orientation.
            OrientationManager.Instance.AllowPortraitOrientationOnly();
            Assert.True(OrientationManager.Instance.FinishedChangingOrientation);
            Assert.True(Screen.height > Screen.width);
            Assert.Equal(type, QualityManager.GetDeviceType());
            // The default landscape screen is restored for the tests that follow.
            Screen.SetHostScreen(1024, 768, 132f);
        }

        [Fact]
        public void AppDataComesFromItsConfigAndUserLocationsFromTheMap()
        {
            Engine.Empty();
            // The values asserted below are the ones the local config sets.
            AppData.LoadLocalConfigFile();
            Assert.True(AppData.IsConfigLoaded);
            Assert.Equal("http://127.0.0.1:8765", AppData.ServerURI);
            Assert.Equal("/mobile/v1/en-US/resource_enumerate", AppData.ResourceEnumerate);
            Assert.Equal(StoreInfo.GOOGLE, AppData.Store);
            // MarketURI is the StoreURL entry for the configured store.
            Assert.Equal(AppData.StoreURL[StoreInfo.GOOGLE], AppData.MarketURI);

            UserDataManager users = new GameObject("users").AddComponent<UserDataManager>();
            // Created so that WebServicesWrapper.instance exists for the IsLibraryAccount check
            // below.
            new GameObject("services").AddComponent<WebServicesWrapper>();
            // Before Initialize the user is routed to the non-member home.
            Assert.Equal("NonMemberHomePage", users.GetUserGoToLocation());
            // The destination depends on the account type as well as m_goTo. An expired parent
            // follows the map to SubscriptionPage. A teacher with the teacher regpath gets
            // AccountUnavailable. A library account with the same m_goTo gets StudentHomepageMain.
            users.Initialize(new UserDataModel { m_goTo = "LOCATION_RENEW_SUBSCRIPTION", m_userInfo = new AccountData { m_accountType = "parent" } });
            Assert.True(users.IsExpiredAccount());
            Assert.Equal("SubscriptionPage", users.GetUserGoToLocation());
            Assert.Equal(AccountType.PARENT, users.GetUserAccountType());
            users.Initialize(new UserDataModel { m_goTo = "LOCATION_TEACHER_REGPATH", m_userInfo = new AccountData { m_accountType = "teacher" } });
            Assert.False(users.IsExpiredAccount());
            Assert.Equal("AccountUnavailable", users.GetUserGoToLocation());
            users.Initialize(new UserDataModel { m_goTo = "LOCATION_TEACHER_REGPATH", m_userInfo = new AccountData { m_accountType = "library" } });
            Assert.True(WebServicesWrapper.instance.IsLibraryAccount());
            Assert.Equal("StudentHomepageMain", users.GetUserGoToLocation());
        }

        [Fact]
        public void KillSwitchShowsThePromptsForThisVersionAndPopupsByKey()
        {
            // A null server gives Boot an address the offline tests expect to be unreachable. The
            // kill-switch and popup handling here needs no server.
            Routes.Boot(null, Routes.NewData());
            Recorder recorder = new GameObject("recorder").AddComponent<Recorder>();
            // Which prompts apply depends on version limits, device and display limits. The
            // expected titles show that "old" (max 0.9) and "ios" never appear in this run.
            KillSwitchData data = new KillSwitchData
            {
                informative = new[]
                {
                    new KillSwitchPromptData { m_identifier = "old", m_title = "Old", m_appVersionMax = "0.9" },
                    new KillSwitchPromptData { m_identifier = "tip", m_title = "Tip", m_appVersionMin = "1.0", m_displayMax = 1 },
                    new KillSwitchPromptData { m_identifier = "ios", m_title = "iOS", m_device = "ios" }
                },
                restrictive = new[] { new KillSwitchPromptData { m_identifier = "stop", m_title = "Stop", m_appVersionMin = "1.0.0", m_appVersionMax = "1.2" } }
            };
            Transmitter.instance.Send(new KillSwitchSC(data));
            // The first send shows only the restrictive Stop and holds back Tip.
            Assert.Equal(new[] { "Stop" }, recorder.Heard.OfType<ShowMessageSC>().Select(m => m.title));
            Transmitter.instance.Send(new HideAllMessageWindowsSC());
            Host.RunFrames(2);
            Transmitter.instance.Send(new KillSwitchSC(data));
            List<ShowMessageSC> shown = recorder.Heard.OfType<ShowMessageSC>().ToList();
            // Tip comes up after the windows are hidden, and re-sending brings Stop back but no
            // second Tip, matching Tip's m_displayMax of 1.
            Assert.Equal(new[] { "Stop", "Tip", "Stop" }, shown.Select(m => m.title));
            // blockClose is true only for the restrictive prompt.
            Assert.Equal(new[] { true, false, true }, shown.Select(m => m.blockClose));

            Transmitter.instance.Send(new OpenPopupSC("POPUP_OFFLINE_WARNING"));
            // A known popup key becomes a message with a title and a single OK label.
            Assert.Equal(("You are offline", "OK"), (recorder.Last<ShowMessageSC>().title, recorder.Last<ShowMessageSC>().lables.Single()));
            Transmitter.instance.Send(new OpenPopupSC("SomeMissingScene"));
            // An unknown popup key adds no message; the count stays at the 4 seen so far.
            Assert.Equal(4, recorder.Heard.OfType<ShowMessageSC>().Count());

            Host.RunFrames(2);
            Transmitter.instance.Send(new LoadSceneSC("LoginPage"));
            Host.RunFrames(3);
            // The test expects a scene load requested while Stop is up not to make LoginPage
            // active.
            Assert.NotEqual("LoginPage", SceneManager.GetActiveScene().name);
            Transform stop = Object.FindObjectsOfType<Window>().Single(w => w.transform.Find("Content/UIPanel/title").GetComponent<Text>().text == "Stop").transform;
            Assert.Equal("OK", stop.Find("Content/UIPanel/OkButton/label_0").GetComponent<Text>().text);
            Transmitter.instance.Send(new HideAllMessageWindowsSC());
            // Hiding all windows again does not bring back a second Tip.
            Assert.Single(recorder.Heard.OfType<ShowMessageSC>(), m => m.title == "Tip");
        }
    
        [Fact]
        public void DevelopersLoginWindowRemembersWhatWasTypedUntilCleared()
        {
            Engine.Start("LoginGuiPanel");
            HostInput.Type("login", "dev@test.example");
            HostInput.Type("password", "pw");
            HostInput.Tap("Login");
            Host.RunFrames(8);
            // HostInput.Screen lists the controls as text. After the tap the status label reads
            // the request-sent state.
            Assert.Contains("Label \"STATUS: REQUEST_WAS_SENDED\"", HostInput.Screen());
            SceneManager.LoadScene("LoginGuiPanel");
            Host.RunFrames(2);
            // Reloading the scene shows the login field still holding what was typed.
            Assert.Contains("TextField \"login\" = \"dev@test.example\"", HostInput.Screen());
            HostInput.Tap("clear");
            Host.RunFrames(3);
            SceneManager.LoadScene("LoginGuiPanel");
            Host.RunFrames(2);
            // After clear and another reload the login field shows its default value instead of
            // what was typed.
            Assert.Contains("TextField \"login\" = \"guest@test.example\"", HostInput.Screen());
        }
    }
}
