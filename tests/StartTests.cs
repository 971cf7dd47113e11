// The start and sign-in jobs from the Player's boot scene, against the backend stand-in: the splash and
// the routing of a signed-out user, a stored session restored behind the subscription check, the login
// page's results, logout, going offline and back, popups, and the scene router.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BribeRex.Utility.V1;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.ConnectivityManager;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.DalneTia.Popups;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>Keeps the navigation and result commands the start sends.</summary>
    public class Routes : MonoBehaviour, ISynapseListener<LoadWebviewSceneSC>, ISynapseListener<LoginRequestCompleteSC>,
        ISynapseListener<LoadSceneRequiresPasswordSC>, ISynapseListener<ActionStackIsEmptySC>
    {
        /// <summary>
        /// Heard keeps the commands of one boot only, because each Boot creates a new Routes.
        /// </summary>
        public readonly List<SynapseCommand> Heard = new List<SynapseCommand>();
        public void HandleSC(LoadWebviewSceneSC command) { Heard.Add(command); }
        public void HandleSC(LoginRequestCompleteSC command) { Heard.Add(command); }
        public void HandleSC(LoadSceneRequiresPasswordSC command) { Heard.Add(command); }
        public void HandleSC(ActionStackIsEmptySC command) { Heard.Add(command); }
        /// <summary>
        /// LastPage is the scene name of the newest webview load, or null when this boot has loaded
        /// none.
        /// </summary>
        public string LastPage { get { LoadWebviewSceneSC c = Heard.OfType<LoadWebviewSceneSC>().LastOrDefault(); return c == null ? null : c.sceneName; } }
        /// <summary>
        /// The result is nullable, so tests can wait for any result with != null before checking
        /// which one arrived.
        /// </summary>
        public LoginRequestCompleteSC.Result? LastResult { get { LoginRequestCompleteSC c = Heard.OfType<LoginRequestCompleteSC>().LastOrDefault(); return c == null ? (LoginRequestCompleteSC.Result?)null : c.result; } }

        /// <summary>Boots the Player's first scene over the data folder, with the app pointed at the server.</summary>
        public static Routes Boot(Server.Backend server, string data, int width = 1024, int height = 768, float dpi = 132f)
        {
            Host.Echo = false;
            // The default size and dpi are the landscape tablet of the first theory row.
            Player.Program.Boot(Player.Program.BootScene, data, width, height, dpi);
            // The trailing slash is trimmed so the app's paths can be appended directly. The URI
            // is set after Player.Program.Boot returns.
            AppData.ServerURI = server != null ? server.Uri.ToString().TrimEnd('/') : "http://127.0.0.1:1";
            Routes routes = new GameObject("routes").AddComponent<Routes>();
            // DontDestroyOnLoad keeps the recorder alive across scene loads, so commands sent
            // after navigation are still heard.
            Object.DontDestroyOnLoad(routes.gameObject);
            return routes;
        }

        /// <summary>
        /// Each call returns a new folder under the temp path, so a boot starts with no saved data.
        /// Tests that pass the same path twice rely on that data surviving between boots.
        /// </summary>
        public static string NewData() { return Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N")); }
    }

    public class StartTests
    {
        /// <summary>
        /// These are the web paths the router reports for the non-member home and the subscription
        /// page.
        /// </summary>
        const string NonMemberPage = "/html5/nonmember/home", SubscriptionPage = "/html5/nonmember/subscription";

        /// <summary>The non-member page's sign-in form, as the page hands it to the app.</summary>
        static void SignIn(string password)
        {
            // The password is inserted into the JSON text as is, so the values passed here contain
            // no quotes or backslashes.
            UniWebView.HostDeliverMessage("uniwebview://{\"action\":\"login\",\"emailAddress\":\"parent@example.com\",\"password\":\"" + password + "\"}");
        }

        [Fact]
        public void SplashThenThumbnailsThenASignedOutUserGoesToTheNonMemberPage()
        {
            using (Server.Backend server = Backend.Start())
            {
                Routes routes = Routes.Boot(server, Routes.NewData());
                // A landscape screen picks the _land splash video.
                Assert.Contains("MediaPlayerCtrl Load splash_video_960_notm_land.mp4 (3 s)", Host.Lines);
                Assert.False(GameObject.Find("BlackScreen"));
                // Up to 15 seconds are allowed for the splash, the thumbnails and the enumeration
                // to finish before the first page is routed.
                Assert.True(Host.RunUntil(() => routes.LastPage != null, 15f));
                Assert.Equal(NonMemberPage, routes.LastPage);
                Assert.NotNull(CYDAVIK.WebServices.V1.WebServicesWrapper.instance.resourcePayload);
                // By the time the first page is routed, category thumbnails can already be looked
                // up by category and index.
                Assert.Equal("CAMV_v01_thumb_Original_SevenDaystoPlay_19", BribeRex.Scene.V1.VideoContent.GetCategoryVideo(BribeRex.Scene.V1.VideoContent.VideoCategory.OriginalSongs, 23).thumbnail.name);

                // A second boot at phone size in portrait picks the _port video instead.
                routes = Routes.Boot(server, Routes.NewData(), 1136, 640, 326f);
                Assert.Contains("MediaPlayerCtrl Load splash_video_960_notm_port.mp4 (3 s)", Host.Lines);
                Assert.True(Screen.height > Screen.width);
                Host.RunSeconds(0.5f);
                // Tapping the splash video skips it, and the loading screen appears within a
                // second.
                Assert.True(HostInput.Tap("SplashVideo"));
                Assert.True(Host.RunUntil(() => GameObject.Find("LoadingScreen") != null, 1f));
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 10f));
                Screen.SetHostScreen(1024, 768, 132f);
            }
        }

        [Fact]
        public void AnInformativeUpdatePromptStaysOnThePageTheAppGoesOnToUntilItsButtonOpensTheStore()
        {
            string dir = Path.Combine(Routes.NewData(), "server");
            using (Server.Backend server = Backend.Start(dir))
            {
                string file = Path.Combine(dir, "resource_enumerate.json");
                // The server's enumeration file is edited before boot, so the enumeration the app
                // fetches carries one informative prompt for version 1.0 and above with a store
                // action.
                File.WriteAllText(file, File.ReadAllText(file).Replace("\"inform\": []",
                    "\"inform\": [{\"identifier\":\"update\",\"title\":\"Update available\",\"app_vers_min\":\"1.0\",\"action\":\"https://store.example/app\"}]"));
                Routes routes = Routes.Boot(server, Routes.NewData());
                // The prompt stays up while the app goes on to the non-member page.
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 15f));
                Host.RunSeconds(1f);
                Assert.True(HostInput.Tap("PersistentManager/MessageWindow(Clone)/Content/UIPanel/OkButton"));
                Host.RunFrames(2);
                // Its OK button opens the action URL and closes the window.
                Assert.Contains("OpenURL https://store.example/app", Host.Lines);
                Assert.Null(GameObject.Find("MessageWindow(Clone)"));
            }
        }

        [Fact]
        public void AStoredSessionIsRestoredAndOnlyAPaidAccountGetsPastTheSubscriptionCheck()
        {
            using (Server.Backend server = Backend.Start())
            {
                string data = Routes.NewData();
                Routes routes = Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 15f));
                // Signing in an unpaid account gives Renew, stores a session and saves the
                // account's two profiles.
                SignIn("parent-pass");
                Assert.True(Host.RunUntil(() => routes.LastResult != null, 5f));
                Assert.Equal(LoginRequestCompleteSC.Result.Renew, routes.LastResult);
                Assert.True(ConstellationSessionManager.Instance.HasSessionDataInPlayerPrefs());
                Assert.Equal(new[] { "Ava", "Ben" }, SaveData.allUsers.Select(u => u.name));

                // A new boot on the same data folder restores the stored session without a
                // sign-in, and the unpaid account still lands on the subscription page.
                routes = Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => routes.LastPage != null, 15f));
                Assert.Equal(LoginRequestCompleteSC.Result.Renew, routes.LastResult);
                Assert.Equal(SubscriptionPage, routes.LastPage);

                // Once the account is paid on the server, the restore reports Success and this
                // boot's Routes sees no webview page at all.
                server.Accounts.Find("parent@example.com").Paid = true;
                routes = Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => routes.LastResult != null, 15f));
                Assert.Equal(LoginRequestCompleteSC.Result.Success, routes.LastResult);
                Assert.Null(routes.LastPage);
            }
        }

        [Fact]
        public void TheLoginPageChecksItsFormAndRoutesEachResult()
        {
            using (Server.Backend server = Backend.Start())
            {
                Routes routes = Routes.Boot(server, Routes.NewData());
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 15f));
                // Navigate waits for the router to be idle before and after, so the typing below
                // hits the loaded LoginPage.
                Navigate(new LoadSceneSC("LoginPage"));
                HostInput.Type("LoginLandscape/Email", "parent@example.com");
                HostInput.Type("LoginLandscape/Password", "wrong");
                HostInput.Tap("LoginButton");
                Assert.True(Host.RunUntil(() => routes.LastResult != null, 5f));
                Assert.Equal(LoginRequestCompleteSC.Result.NotAuthorized, routes.LastResult);
                // A wrong password reports NotAuthorized and shows the incorrect-credentials text.
                Assert.Equal("The email address or password you have entered is incorrect.", GameObject.Find("InvalidCredentials").GetComponent<Text>().text);

                // Results sent straight onto the bus drive the page's dialogs just as real login
                // results would.
                Transmitter.instance.Send(new LoginRequestCompleteSC(LoginRequestCompleteSC.Result.UnsupportedAccount));
                Host.RunFrames(2);
                Assert.True(GameObject.Find("UnsupportedAccountDialog"));
                Transmitter.instance.Send(new LoginRequestCompleteSC(LoginRequestCompleteSC.Result.NetworkError));
                Host.RunFrames(2);
                Assert.True(GameObject.Find("LoginCanvas/OfflineDialog"));

                HostInput.Tap("PrivacyPolicyButton");
                Host.RunFrames(3);
                // The gate shows a code as comma-separated number words. Each word's index in
                // words picks the button, so "Three" taps Number3.
                string code = GameObject.Find("CodeText").GetComponent<Text>().text;
                string[] words = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
                foreach (string word in code.Split(','))
                {
                    HostInput.Tap("Number" + System.Array.IndexOf(words, word.Trim()));
                    Host.RunFrames(2);
                }
                Host.RunSeconds(1f);
                // Finishing the gate opens the privacy path on the configured server.
                Assert.Contains("OpenURL " + AppData.ServerURI + "/privacy", Host.Lines);

                // The app is paused and resumed, and the accept button on the unsupported-account
                // dialog then leads to a second gate.
                Host.Broadcast("OnApplicationPause", true, true);
                Host.Broadcast("OnApplicationPause", false, true);
                HostInput.Tap("UnsupportedAccountDialog/Popup/button-accept");
                Host.RunSeconds(1f);
                foreach (string word in GameObject.Find("CodeText").GetComponent<Text>().text.Split(','))
                {
                    HostInput.Tap("Number" + System.Array.IndexOf(words, word.Trim()));
                    Host.RunFrames(2);
                }
                Host.RunSeconds(2f);
                // Solving the second gate opens the learning app URL.
                Assert.Contains("OpenURL https://learning.example/launchAndroidLearningApp", Host.Lines);

                HostInput.Tap("LoginLandscape/ForgotPasswordButton");
                Host.RunSeconds(1f);
                HostInput.Type("ForgotPasswordLandscape/Popup/Email", "parent@example.com");
                HostInput.Tap("ForgotPasswordLandscape/Popup/SendButton");
                // Sending the forgot-password form shows the sent dialog within 5 seconds.
                Assert.True(Host.RunUntil(() => GameObject.Find("ForgotPasswordSent") != null, 5f));
                // A reply whose payload is a plain true is read as the wrapper reads every reply.
                Assert.True(Newtonsoft.Json.JsonConvert.DeserializeObject<ForgotPasswordController.ForgotPasswordResponse>("{\"success\":true,\"payload\":true}").m_success);
                HostInput.Tap("ForgotPasswordSent/Popup/button-accept");
                Host.RunSeconds(1f);
                HostInput.Tap("LoginLandscape/ForgotPasswordButton");
                Host.RunSeconds(1f);
                HostInput.Tap("ForgotPasswordLandscape/Popup/CloseButton");
                Host.RunSeconds(1f);
                // Reopening the form and closing it leaves no sent dialog behind.
                Assert.Null(GameObject.Find("ForgotPasswordSent"));

                HostInput.Type("LoginLandscape/Password", "parent-pass");
                HostInput.Tap("LoginButton");
                // The right password for the unpaid account routes to the subscription page.
                Assert.True(Host.RunUntil(() => routes.LastPage == SubscriptionPage, 5f));
            }
        }

        [Fact]
        public void LogoutForgetsTheSessionAndTheProfilesAndGoesBackToTheSignedOutStart()
        {
            using (Server.Backend server = Backend.Start())
            {
                string data = Routes.NewData();
                Routes routes = Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 15f));
                SignIn("parent-pass");
                Assert.True(Host.RunUntil(() => routes.LastResult == LoginRequestCompleteSC.Result.Renew, 5f));
                // Signing in writes SaveData.json into the boot's data folder.
                Assert.True(File.Exists(Path.Combine(data, "SaveData.json")));

                // Logout clears the session and deletes the saved profiles, then routes back to
                // the non-member page.
                ConstellationSessionManager.Instance.LogoutAndClearSaveData();
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 5f));
                Assert.False(ConstellationSessionManager.Instance.HasSessionDataInPlayerPrefs());
                Assert.False(File.Exists(Path.Combine(data, "SaveData.json")));
                Assert.False(SaveData.Load());
            }
        }

        [Fact]
        public void DebugPanelOptionsReportTheConnectionAndChangeTheServerWithALogout()
        {
            using (Server.Backend server = Backend.Start())
            {
                Routes routes = Routes.Boot(server, Routes.NewData());
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 15f));
                SignIn("parent-pass");
                Assert.True(Host.RunUntil(() => routes.LastResult == LoginRequestCompleteSC.Result.Renew, 5f));
                // After a sign-in the debug panel's ping reports OK, and LogDetails writes the
                // connectivity manager's text to the log.
                Assert.Equal("OK", SROptions.Current.PingStatus);
                SROptions.Current.LogDetails();
                Assert.Contains(ConnectivityManager.Instance.ToString(), Host.Lines);
                // Disconnect is expected to reach the connectivity manager as a connection change
                // status command.
                SROptions.Current.Disconnect();
                Assert.Contains("ConstellationConnectivityManager: HandleSC-ConnectionChangeStatusSC", Host.Lines);

                Assert.True(ConstellationSessionManager.Instance.HasSessionDataInPlayerPrefs());
                // Setting the server, even to the same URI, logs out: the stored session and the
                // saved profiles are gone.
                SROptions.Current.APIServer = server.Uri.ToString().TrimEnd('/');
                SROptions.Current.SetServer();
                Assert.True(Host.RunUntil(() => !ConstellationSessionManager.Instance.HasSessionDataInPlayerPrefs(), 5f));
                Assert.False(SaveData.Load());
            }
        }

        [Fact]
        public void OfflineTheRetryPopupShowsAndGoesOnOnceTheServerAnswers()
        {
            Routes routes = Routes.Boot(null, Routes.NewData());
            // With the null server the offline dialog appears and no page is routed.
            Assert.True(Host.RunUntil(() => GameObject.Find("OfflineDialog") != null, 15f));
            Assert.Null(routes.LastPage);
            HostInput.Tap("OfflineDialog/Popup/button-accept");
            Host.RunSeconds(1f);
            // Accepting while still offline leaves the dialog up.
            Assert.True(GameObject.Find("OfflineDialog"));
            using (Server.Backend server = Backend.Start())
            {
                // With a server now running, accepting retries and routes to the non-member page,
                // and the dialog closes.
                HostInput.Tap("OfflineDialog/Popup/button-accept");
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 10f));
                Host.RunSeconds(1f);
                Assert.False(GameObject.Find("OfflineDialog"));
            }
        }

        [Fact]
        public void TheOfflineWarningComesOnTheThirdOfflineRunAndAValidationEndsTheStrikes()
        {
            string data = Routes.NewData();
            // Every run is a fresh boot on the same data folder, so the count persists between
            // runs. Each run sends two offline events, yet the warning appears only on run 3. The
            // count therefore rises once per run, not once per event.
            for (int run = 1; run <= 3; run++)
            {
                Routes.Boot(null, data);
                Assert.False(ConstellationSessionManager.Instance.ShouldShowOfflineWarning());
                ConnectivityManager.Instance.OnConnectivityEvent("false");
                ConnectivityManager.Instance.OnConnectivityEvent("true");
                ConnectivityManager.Instance.OnConnectivityEvent("false");
                Assert.Equal(run == 3, ConstellationSessionManager.Instance.ShouldShowOfflineWarning());
            }
            var validated = new CYDAVIK.DalneTia.Models.UserDataPayload.UserDataModel { m_goTo = "LOCATION_PARENT_HOME", m_userInfo = new CYDAVIK.DalneTia.Models.UserDataPayload.AccountData { m_id = "2001" } };
            // A validated session clears the count, and the warning is off again.
            CYDAVIK.DalneTia.UserData.UserDataManager.instance.Initialize(validated);
            Transmitter.instance.Send(new ValidatedSessionSC(validated));
            Assert.False(ConstellationSessionManager.Instance.ShouldShowOfflineWarning());
        }

        [Fact]
        public void PopupsOpenFromTheirPrefabRefuseRepeatsAndCloseOnBack()
        {
            Routes routes = Routes.Boot(null, Routes.NewData());
            // The second send repeats title and message with no labels and is refused as a
            // duplicate. Three sends therefore give two windows: First and the account-unavailable
            // popup.
            Transmitter.instance.Send(new ShowMessageSC { title = "Hello", message = "First", lables = new List<string> { "OK" } });
            Transmitter.instance.Send(new ShowMessageSC { title = "Hello", message = "First" });
            Transmitter.instance.Send(new OpenPopupSC("POPUP_ACCOUNT_UNAVAILABLE"));
            Host.RunFrames(2);
            Window[] windows = Object.FindObjectsOfType<Window>();
            Assert.Equal(2, windows.Length);
            // windows[0] is the First message. It has the OK label it was sent with and a Blocker
            // behind its content.
            Assert.Equal("First", windows[0].transform.Find("Content/UIPanel/message").GetComponent<Text>().text);
            Assert.Equal("OK", windows[0].transform.Find("Content/UIPanel/OkButton/label_0").GetComponent<Text>().text);
            Assert.NotNull(windows[0].transform.Find("Content/Blocker"));
            // Sending the same message while it is open still adds no window.
            Transmitter.instance.Send(new ShowMessageSC { title = "Hello", message = "First" });
            Host.RunFrames(2);
            Assert.Equal(2, Object.FindObjectsOfType<Window>().Length);

            // Back closes the top popup and leaves First.
            Transmitter.instance.Send(new NativeBackButtonPressedSC());
            Host.Frame();
            Assert.Equal(new[] { "First" }, Object.FindObjectsOfType<Window>().Select(w => w.transform.Find("Content/UIPanel/message").GetComponent<Text>().text));
            // Tapping the blocker closes First, leaving no windows.
            HostInput.Tap("Blocker");
            Host.RunFrames(3);
            Assert.Empty(Object.FindObjectsOfType<Window>());
            // the back press that closes the last popup does not also go back
            Transmitter.instance.Send(new ShowMessageSC { title = "Hello", message = "Last" });
            Host.RunFrames(2);
            Transmitter.instance.Send(new NativeBackButtonPressedSC());
            Host.RunFrames(2);
            Assert.Empty(Object.FindObjectsOfType<Window>());
            Assert.Empty(routes.Heard.OfType<ActionStackIsEmptySC>());
        }

        /// <summary>Sends the navigation once the router is free and runs frames until it has finished loading it.</summary>
        static void Navigate(SynapseCommand command)
        {
            // Commands are never sent while a load is running, and the helper waits until the load
            // it started has finished.
            Assert.True(Host.RunUntil(() => !SceneLoader.instance.IsLoadingProcessActive, 5f));
            Transmitter.instance.Send(command);
            Assert.True(Host.RunUntil(() => !SceneLoader.instance.IsLoadingProcessActive, 5f));
        }

        [Fact]
        public void TheRouterMapsAliasesGuardsPasswordScenesAndGoesBack()
        {
            using (Server.Backend server = Backend.Start())
            {
                Routes routes = Routes.Boot(server, Routes.NewData());
                Assert.True(Host.RunUntil(() => routes.LastPage == NonMemberPage, 15f));
                // A LOCATION_ alias goes through the location map to the subscription page.
                Navigate(new LoadSceneSC("LOCATION_RENEW_SUBSCRIPTION"));
                Assert.Equal(SubscriptionPage, routes.LastPage);

                // ParentHomepage needs a password, so the first request only emits
                // LoadSceneRequiresPasswordSC.
                Navigate(new LoadSceneSC("ParentHomepage"));
                Assert.Single(routes.Heard.OfType<LoadSceneRequiresPasswordSC>());
                Dictionary<string, string> unlocked = new Dictionary<string, string> { { SceneLoader.PASSWORD_VALIDATED_KEY, "" } };
                // Passing PASSWORD_VALIDATED_KEY lets the load through without a second request.
                // The key is consumed, leaving the dictionary empty.
                Navigate(new LoadSceneSC("ParentHomepage", unlocked));
                Assert.Single(routes.Heard.OfType<LoadSceneRequiresPasswordSC>());
                Assert.Empty(unlocked);

                // A full URL to the app's server is cut to its path with the query kept. The cid
                // value "7,8" is expected to read as "7".
                Navigate(new LoadSceneSC("http://127.0.0.1:8765/html5/nonmember/home?cid=7,8"));
                Assert.Equal(NonMemberPage + "?cid=7,8", routes.LastPage);
                Assert.Equal("7", SceneLoader.instance.navigateParameters["cid"]);

                // LoginPage is a real scene, while the other pages are webview loads.
                Navigate(new LoadSceneSC("LoginPage"));
                Assert.Equal("LoginPage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                // Back walks the history: from LoginPage it returns to the query page, three more
                // backs reach the non-member home, and one further back reports an empty stack.
                Navigate(new NativeBackButtonPressedSC());
                Assert.Equal(NonMemberPage + "?cid=7,8", routes.LastPage);
                for (int i = 0; i < 3; i++)
                {
                    Navigate(new NativeBackButtonPressedSC());
                }
                Assert.Equal(NonMemberPage, routes.LastPage);
                Assert.Empty(routes.Heard.OfType<ActionStackIsEmptySC>());
                Navigate(new NativeBackButtonPressedSC());
                Assert.NotEmpty(routes.Heard.OfType<ActionStackIsEmptySC>());
            }
        }
    }
}
