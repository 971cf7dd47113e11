// The webview shell's jobs from the Player's boot scene against the backend stand-in: pages shown in the webview
// with the app's user agent and watched urls, around popups, offline content and the back key; the session cookies;
// the page's calls to the app; the app's calls to the page; purchases through the unpaid store and the site's
// purchase page; the marketing SDKs' events. Then the rules: the parser's handlers, cookie parsing and domain.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.DalneTia.Webview.Components;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandIn;
using UnityStandIn.Plugins;
using Xunit;

namespace Tests
{
    /// <summary>Keeps the commands the page's calls and the purchases send.</summary>
    public class Heard : MonoBehaviour, ISynapseListener<LoadSceneSC>, ISynapseListener<CallLoginSC>, ISynapseListener<LogoutSC>,
        ISynapseListener<RestoreSessionSC>, ISynapseListener<NativeBackButtonPressedSC>, ISynapseListener<IAPPurchaseSC>,
        ISynapseListener<IAPRestorePurchasesSC>, ISynapseListener<IAPPurchaseSucceedSC>, ISynapseListener<OpenLibraryLoginSC>,
        ISynapseListener<UnityWebviewValidatedSC>, ISynapseListener<VideoAppCallStartSC>
    {
        /// <summary>
        /// Every command any of the HandleSC methods below receives, in arrival order; tests clear
        /// it to make Last and Scene see only what follows.
        /// </summary>
        public readonly List<SynapseCommand> All = new List<SynapseCommand>();
        public void HandleSC(LoadSceneSC c) { All.Add(c); }
        public void HandleSC(CallLoginSC c) { All.Add(c); }
        public void HandleSC(LogoutSC c) { All.Add(c); }
        public void HandleSC(RestoreSessionSC c) { All.Add(c); }
        public void HandleSC(NativeBackButtonPressedSC c) { All.Add(c); }
        public void HandleSC(IAPPurchaseSC c) { All.Add(c); }
        public void HandleSC(IAPRestorePurchasesSC c) { All.Add(c); }
        public void HandleSC(IAPPurchaseSucceedSC c) { All.Add(c); }
        public void HandleSC(OpenLibraryLoginSC c) { All.Add(c); }
        public void HandleSC(UnityWebviewValidatedSC c) { All.Add(c); }
        public void HandleSC(VideoAppCallStartSC c) { All.Add(c); }
        /// <summary>
        /// Gives the newest recorded command of type T, or null when none of that type has arrived,
        /// so a null check tells whether a command was sent at all.
        /// </summary>
        public T Last<T>() where T : SynapseCommand { return All.OfType<T>().LastOrDefault(); }
        /// <summary>
        /// Name of the scene in the newest LoadSceneSC, or null when no scene load has been
        /// recorded since the list was last cleared.
        /// </summary>
        public string Scene { get { LoadSceneSC c = Last<LoadSceneSC>(); return c == null ? null : c.m_scene; } }
    }

    /// <summary>
    /// Each fact starts its own backend in a using block and boots the app through Boot. Then it
    /// drives the webview with page messages, commands sent through Transmitter, keys and taps, and
    /// checks the results in the log lines, the cookies, the recorded commands and the plugin
    /// calls.
    /// </summary>
    public class WebviewTests
    {
        /// <summary>
        /// Store product id used by every purchase message; the same string is expected back in
        /// IAPPurchaseSC.m_productId.
        /// </summary>
        const string Product = "mobi.dalnetiamv.academy.monthly";
        /// <summary>
        /// Shortcut to the controller's current webview; Boot treats a null value as not booted
        /// yet.
        /// </summary>
        static UnityWebview View { get { return UnityWebviewController.instance.m_Webview; } }

        /// <summary>Boots the app until the non-member page shows, with a listener of the commands.</summary>
        static Heard Boot(Server.Backend server, string data = null)
        {
            // Without a data folder a fresh one comes from Routes.NewData(); the first test passes
            // its own so it can look for the offline page in it.
            Routes routes = Routes.Boot(server, data ?? Routes.NewData());
            // Boot succeeds only once the webview exists, shows the non-member home url and is
            // visible, within 15 seconds; otherwise the assert fails.
            Assert.True(Host.RunUntil(() => View != null && View.currentUrl.Contains("/html5/nonmember/home") && !View.IsHidden(), 15f));
            // The listener goes on the Routes object, so tests can reach Routes.Heard with
            // heard.GetComponent<Routes>().
            return routes.gameObject.AddComponent<Heard>();
        }

        static void Page(string json)
        {
            UniWebView.HostDeliverMessage("uniwebview://" + json);
            // Three frames let the parser and its handlers act before the caller asserts; slower
            // work such as audio or the site's replies is awaited with RunUntil instead.
            Host.RunFrames(3);
        }

        static void SignIn(Heard heard)
        {
            // Signs in through the page's login action with the backend's test account.
            Page("{\"action\":\"login\",\"emailAddress\":\"parent@example.com\",\"password\":\"parent-pass\"}");
            // Sign-in counts as done once any UnityWebviewValidatedSC has been recorded, with up
            // to 5 seconds to wait.
            Assert.True(Host.RunUntil(() => heard.Last<UnityWebviewValidatedSC>() != null, 5f));
            // No log line may contain the password sent with the login.
            Assert.DoesNotContain(Host.Lines, l => l.Contains("parent-pass"));
        }

        /// <summary>
        /// The spinner state is read from the newest log line containing "LoadingIndicator: "; Last
        /// throws if no such line has been logged yet, so only call it after some page action has
        /// shown or hidden the spinner.
        /// </summary>
        static bool SpinnerShown { get { return Host.Lines.Last(l => l.Contains("LoadingIndicator: ")).EndsWith("True"); } }

        [Fact]
        public void PagesShowWithTheAppsAgentTheBackKeyGoesBackInThePageFirstAndPopupsHideThem()
        {
            using (Server.Backend server = Backend.Start())
            {
                string data = Routes.NewData();
                Heard heard = Boot(server, data);
                string root = AppData.ServerURI;
                // The start url carries the screen size and scale as query values, so only the
                // prefix is compared.
                Assert.StartsWith(root + "/html5/nonmember/home?contentWidth=1024&contentHeight=768&contentScale=0.825", View.currentUrl);
                // The user agent must carry the platform, app name, version and store fields
                // between pipes.
                Assert.Contains("|UNITY_ANDROID|appname:music video app|appversion:1.0.0|store:Google Play Store|", View.userAgent);
                // Only the non-member login url is watched.
                Assert.Equal(new[] { root + "/html5/nonmember/login" }, UniWebViewPlugin.WatchedUrls);
                // Boot must have written the offline page into the data folder.
                Assert.True(File.Exists(Path.Combine(data, "OfflineContent", "offline.html")));

                // Sets the cookie path first, so the subscription page loaded next gets it as
                // continueTo in the cookie checked below.
                Transmitter.instance.Send(new SetWebviewCookieSC("/html5/parent/home"));
                Transmitter.instance.Send(new LoadSceneSC("SubscriptionPage"));
                // Waits for both the subscription url and the scene loader to finish, so the
                // cookie read below follows the load.
                Assert.True(Host.RunUntil(() => View.currentUrl.StartsWith(root + "/html5/nonmember/subscription?") && !SceneLoader.instance.IsLoadingProcessActive, 2f));
                Assert.Contains("continueTo=/html5/parent/home", UniWebViewPlugin.GetCookie(".learning-site.example"));
                Transmitter.instance.Send(new LoadOfflineContentWebview());
                Assert.True(Host.RunUntil(() => View.currentUrl == "file://" + data + "/OfflineContent/offline.html" && !View.IsHidden(), 2f));

                // The first Escape goes back within the page history, to the subscription page,
                // and must not report an empty action stack.
                HostInput.Key("Escape");
                Assert.True(Host.RunUntil(() => View.currentUrl.StartsWith(root + "/html5/nonmember/subscription?"), 2f));
                Assert.Empty(heard.GetComponent<Routes>().Heard.OfType<ActionStackIsEmptySC>());
                // With no page history left, the second Escape sends ActionStackIsEmptySC and
                // hides the webview.
                HostInput.Key("Escape");
                Assert.True(Host.RunUntil(() => heard.GetComponent<Routes>().Heard.OfType<ActionStackIsEmptySC>().Any() && View.IsHidden(), 2f));
                // Tapping OkButton must bring the webview back within 2 seconds.
                Assert.True(HostInput.Tap("OkButton"));
                Assert.True(Host.RunUntil(() => !View.IsHidden(), 2f));

                Transmitter.instance.Send(new LoadWebviewPopupSC("/html5/nonmember/terms"));
                Assert.True(Host.RunUntil(() => View.currentUrl.StartsWith(root + "/html5/nonmember/terms?"), 2f));
                // Blanking loads about:blank and also hides the view; both are checked together.
                Transmitter.instance.Send(new LoadBlankAndHideWebviewSC());
                Assert.True(Host.RunUntil(() => View.currentUrl == "about:blank" && View.IsHidden(), 2f));
            }
        }

        [Fact]
        public void ASignInPutsTheSessionCookiesInTheWebviewAndLoginOrLogoutClearsAllButTheTrackCookie()
        {
            using (Server.Backend server = Backend.Start())
            {
                Heard heard = Boot(server);
                // The track cookie is read before any sign-in, so later steps can check that it
                // survives login and logout unchanged.
                string root = AppData.ServerURI, track = View.GetCookie(root, "track");
                Assert.NotNull(track);
                SignIn(heard);
                // Single throws unless the user data holds exactly one plog cookie; its value must
                // match a live session on the backend and the cookie the webview holds.
                string token = UserDataManager.instance.GetCookiesList().Single(c => c.m_name == "plog").m_value;
                Assert.NotNull(server.Accounts.SessionFor(token));
                Assert.Equal(token, View.GetCookie(root, "plog"));
                Assert.Equal("1001", View.GetCookie(root, "ulog"));

                // A login with a wrong password must clear plog from the webview and still leave
                // the track cookie with the same value.
                Transmitter.instance.Send(new CallLoginSC("parent@example.com", "wrong"));
                Assert.Null(View.GetCookie(root, "plog"));
                Assert.Equal(track, View.GetCookie(root, "track"));
                SignIn(heard);
                token = View.GetCookie(root, "plog");
                Assert.NotNull(token);
                // Logout from the page clears plog and ulog, while track stays.
                Page("{\"action\":\"logout\"}");
                Assert.Null(View.GetCookie(root, "plog"));
                Assert.Null(View.GetCookie(root, "ulog"));
                Assert.NotNull(View.GetCookie(root, "track"));
                // After logout a changeUser from the page must not move the old session: a second
                // later the backend still maps that token to user 1001.
                Page("{\"action\":\"changeUser\",\"newUserId\":\"2001\"}");
                Host.RunSeconds(1f);
                Assert.Equal("1001", server.Accounts.SessionFor(token).UserId);
            }
        }

        [Fact]
        public void EachPageCallReachesItsHandlerAndCommandAndASignedInUnpaidUserStaysAtTheSubscriptionPage()
        {
            using (Server.Backend server = Backend.Start())
            {
                Heard heard = Boot(server);
                string root = AppData.ServerURI;
                // From here each page action is sent once and checked through the command it
                // sends, a log line or a state change.
                Page("{\"action\":\"goBack\"}");
                Assert.NotNull(heard.Last<NativeBackButtonPressedSC>());
                Page("{\"action\":\"openUrlInApp\",\"url\":\"SubscriptionPage\"}");
                Assert.Equal("SubscriptionPage", heard.Scene);
                Page("{\"action\":\"openUrlInBrowser\",\"url\":\"" + root + "/help\"}");
                Assert.Contains("OpenURL " + root + "/help", Host.Lines);
                Page("{\"action\":\"showSpinner\"}");
                Assert.True(SpinnerShown);
                Page("{\"action\":\"hideSpinner\"}");
                Assert.False(SpinnerShown);
                Page("{\"action\":\"printFileFromURL\",\"imageUrl\":\"/cdn/icons/zoo.png\"}");
                // The print line may be logged with a "Warning: " prefix, so the prefix is
                // stripped before comparing; the relative image path is resolved against the
                // server root.
                Assert.Contains("SendToPrinter_URL szURL = " + root + "/cdn/icons/zoo.png", Host.Lines.Select(l => l.Replace("Warning: ", "")));
                // Waits a second before the next print, then checks that printing a missing file
                // still hides the spinner it showed.
                Host.RunSeconds(1f);
                Page("{\"action\":\"showSpinner\"}");
                Page("{\"action\":\"printFileFromURL\",\"imageUrl\":\"/cdn/icons/gone.png\"}");
                Assert.True(Host.RunUntil(() => !SpinnerShown, 2f));
                Page("{\"action\":\"saveFileFromURL\",\"imageUrl\":\"" + root + "/cdn/icons/zoo.png\"}");
                Assert.Contains(Host.Lines, l => l.StartsWith("SaveImageToLocalDrive\n" + root + "/cdn/icons/zoo.png"));
                // Counts the webview load lines first, so the refresh must add exactly one load
                // within a second.
                int loads = Host.Lines.Count(l => l.StartsWith("UniWebView Load "));
                Page("{\"action\":\"refreshWebView\"}");
                Assert.True(Host.RunUntil(() => Host.Lines.Count(l => l.StartsWith("UniWebView Load ")) == loads + 1, 1f));
                Page("{\"action\":\"inAppPurchase\",\"productId\":\"" + Product + "\",\"userId\":\"1001\"}");
                // The purchase sends IAPPurchaseSC with the product and keeps the page's userId as
                // the controller's member id.
                Assert.Equal((Product, "1001"), (heard.Last<IAPPurchaseSC>().m_productId, UnityWebviewController.instance.iap_memberId));
                Page("{\"action\":\"restoreTransactions\"}");
                Assert.NotNull(heard.Last<IAPRestorePurchasesSC>());
                Page("{\"action\":\"openPopup\",\"type\":\"libraryLogin\"}");
                Assert.NotNull(heard.Last<OpenLibraryLoginSC>());
                Page("{\"action\":\"validateLogin\",\"isGoTo\":true}");
                Assert.Equal("LoginPage", heard.Scene);
                // The pathid cookie set here is what the video command must carry as m_pathIdStr,
                // shown as "12" below.
                View.SetCookie(root, "pathid", "12", UnityWebviewController.m_primaryDomain);
                Page("{\"action\":\"showVideoActivity\",\"movieId\":5,\"videoPath\":\"" + root + "/cdn/v.mp4\"}");
                Assert.Equal((5, "12"), (heard.Last<VideoAppCallStartSC>().m_videoId, heard.Last<VideoAppCallStartSC>().m_pathIdStr));
                MediaPlayerCtrl video = VideoController.Instance.videoCtrl;
                // While the video plays, the spinner is off and the webview is hidden.
                Assert.True(Host.RunUntil(() => video.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && !SpinnerShown && View.IsHidden(), 2f));
                Assert.Equal(root + "/cdn/v.mp4", video.m_strFileName);
                // Within 12 seconds the video canvas must be gone and the webview shown again.
                Assert.True(Host.RunUntil(() => !View.IsHidden() && !VideoController.Instance.videoCanvas.gameObject.activeSelf, 12f));
                // An unknown action only logs an error naming it.
                Page("{\"action\":\"noSuchAction\"}");
                Assert.Contains("Error: No Action for noSuchAction", Host.Lines);

                // The older loadscene:Name message form also loads scenes.
                UniWebView.HostDeliverMessage("uniwebview://loadscene:LoginPage");
                Assert.Equal("LoginPage", heard.Scene);
                int redirects = heard.All.Count;
                // The same loadscene message sent again must add no command: the count taken after
                // the first one stays the same.
                UniWebView.HostDeliverMessage("uniwebview://loadscene:LoginPage");
                Assert.Equal(redirects, heard.All.Count);

                // Waits a second before opening the age gate.
                Host.RunSeconds(1f);
                Page("{\"action\":\"displayAgeGateWithNavTo\",\"url\":\"SubscriptionPage\",\"openBrowser\":false}");
                Assert.True(View.IsHidden());
                // Index in this array is the digit, so "Four" maps to 4.
                string[] words = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
                // The code shows as comma-separated number words, such as "Four, Two", which are
                // tapped as Number4 then Number2; a word not in the array gives index -1 and taps
                // "Number-1".
                foreach (string word in GameObject.Find("CodeText").GetComponent<Text>().text.Split(','))
                {
                    HostInput.Tap("Number" + System.Array.IndexOf(words, word.Trim()));
                    Host.RunFrames(2);
                }
                // Entering the right code goes on to the url given with the age gate.
                Assert.True(Host.RunUntil(() => heard.Scene == "SubscriptionPage", 2f));

                SignIn(heard);
                // The ticket count comes as a string and must land in the user's points as the
                // number 7.
                Page("{\"action\":\"setUserTickets\",\"numberOfTickets\":\"7\"}");
                Assert.Equal(7, UserDataManager.instance.GetCurrentUser().m_points);
                Page("{\"action\":\"changeUser\",\"newUserId\":\"2001\"}");
                Assert.True(Host.RunUntil(() => UserDataManager.instance.GetCurrentUser().m_id == "2001", 3f));
                // After switching to user 2001, an unpaid signed-in user is sent to the
                // subscription page.
                Assert.True(Host.RunUntil(() => heard.Scene == "SubscriptionPage", 3f));
                // Clears the record so the checks below see only the commands sent after it.
                heard.All.Clear();
                Page("{\"action\":\"refreshUserInfo\"}");
                Assert.NotNull(heard.Last<RestoreSessionSC>());
                Page("{\"action\":\"login\",\"emailAddress\":\"parent@example.com\",\"password\":\"parent-pass\"}");
                // Waits for any scene command, then checks that a signed-in unpaid login goes to
                // the subscription page and not further.
                Assert.True(Host.RunUntil(() => heard.Scene != null, 3f));
                Assert.Equal("SubscriptionPage", heard.Scene);
                Page("{\"action\":\"goLogin\"}");
                Assert.Equal("LoginPage", heard.Scene);
                Page("{\"action\":\"logout\"}");
                Assert.NotNull(heard.Last<LogoutSC>());
            }
        }

        [Fact]
        public void APlayersPageLineReachesTheAppOnlyAsACallTheShownPageOffersAndNoneTakesAnUnpaidSessionBehindTheCheck()
        {
            using (Server.Backend server = Backend.Start())
            {
                Heard heard = Boot(server);
                var loaded = new List<string>();
                // Records the name of every scene actually loaded, so the end of the test can
                // check that none of them is behind the check.
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
                // A message that is not JSON, and addSound without its fields, must only log an
                // exception; the log must show a NullReferenceException.
                UniWebView.HostDeliverMessage("uniwebview://not json");
                UniWebView.HostDeliverMessage("uniwebview://{\"action\":\"addSound\"}");
                Assert.Contains(Host.Lines, l => l.Contains("NullReferenceException"));
                // HostPageCall returns false for a call the shown page does not offer, so neither
                // form of MainMenu navigation reaches the app.
                Assert.False(UniWebView.HostPageCall("uniwebview://loadscene:MainMenu"));
                Assert.False(UniWebView.HostPageCall("uniwebview://{\"action\":\"openUrlInApp\",\"url\":\"MainMenu\"}"));
                // A login offered by the page is accepted and must lead to validation.
                Assert.True(UniWebView.HostPageCall("uniwebview://{\"action\":\"login\",\"password\":\"parent-pass\",\"emailAddress\":\"parent@example.com\"}"));
                Assert.True(Host.RunUntil(() => heard.Last<UnityWebviewValidatedSC>() != null, 5f));

                // Values for the empty fields of every call the pages offer; a field name missing
                // here makes the lookup below throw.
                var form = new Dictionary<string, string> { ["emailAddress"] = "parent@example.com", ["password"] = "parent-pass", ["productId"] = Product,
                    ["userId"] = "1001", ["newUserId"] = "2001", ["numberOfTickets"] = "7", ["customer_id"] = "1001" };
                // Both pages are loaded in turn, and every call each one offers is sent.
                foreach (string page in new[] { "SubscriptionPage", "NonMemberHomePage" })
                {
                    Transmitter.instance.Send(new LoadSceneSC(page));
                    Assert.True(Host.RunUntil(() => !View.IsHidden() && View.offeredCalls.Count > 0 && !SceneLoader.instance.IsLoadingProcessActive, 5f));
                    foreach (string call in View.offeredCalls.ToList())
                    {
                        // Fills each empty "name":"" field from form, so "productId":"" becomes
                        // "productId":"" plus the product id; fields already holding a value are
                        // left as they are.
                        string filled = System.Text.RegularExpressions.Regex.Replace(call, "\"(\\w+)\":\"\"", m => "\"" + m.Groups[1].Value + "\":\"" + form[m.Groups[1].Value] + "\"");
                        UniWebView.HostDeliverMessage(filled);
                        // A second after each call, so replies from the site can arrive before the
                        // next one.
                        Host.RunSeconds(1f);
                    }
                }
                // Neither an actually loaded scene nor any requested scene may be one the player's
                // scene list marks as behind the check, nor the LOCATION_PARENT_HOME target.
                Assert.DoesNotContain(loaded, Player.Scenes.IsBehindCheck);
                Assert.DoesNotContain(heard.All.OfType<LoadSceneSC>(), c => Player.Scenes.IsBehindCheck(c.m_scene) || c.m_scene == "LOCATION_PARENT_HOME");
            }
        }

        [Fact]
        public void PageAudioIsLoadedPlayedAndReportedToThePageInJavaScriptWhateverTheCulture()
        {
            // The current culture is kept so the finally block can restore it for later tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            using (Server.Backend server = Backend.Start())
            {
                try
                {
                    Boot(server);
                    // The German culture uses a comma as decimal separator, so the 0.5 checked
                    // below shows that numbers reach the JavaScript in invariant form.
                    CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                    Page("{\"action\":\"addSound\",\"audioPath\":\"" + AppData.ServerURI + "/cdn/audio/ClassroomMain/en-US/month_november.wav?v=2\",\"soundId\":7,\"type\":\"content\"}");
                    // Loading is awaited through the 'complete' message, with up to 5 seconds; the
                    // 'loaded' message must also have carried 0.5.
                    Assert.True(Host.RunUntil(() => UniWebView.JavaScript.Contains("WebviewToSiteAudioMessage(7, 'complete', 'nil')"), 5f));
                    Assert.Contains("WebviewToSiteAudioMessage(7, 'loaded', 0.5)", UniWebView.JavaScript);
                    // Cleared so the first message after play is at index 0.
                    UniWebView.JavaScript.Clear();
                    Page("{\"action\":\"play\",\"playerId\":7}");
                    Assert.Equal("WebviewToSiteAudioMessage(7, 'playing', 'nil')", UniWebView.JavaScript[0]);
                    Page("{\"action\":\"getPlayerProperties\",\"playerId\":7}");
                    Assert.Contains(UniWebView.JavaScript, js => js.StartsWith("WebviewToSiteAudioMessage(7, 'position', 0.1"));
                    // Each page sound gets its own object named after its soundId, so its
                    // AudioSource can be checked directly.
                    AudioSource source = GameObject.Find("[~Sound2D] 7").GetComponent<AudioSource>();
                    Assert.True(source.isPlaying);
                    Page("{\"action\":\"stop\",\"playerId\":7}");
                    Assert.False(source.isPlaying);
                    // Playing an id that was never added must throw nothing.
                    Page("{\"action\":\"play\",\"playerId\":9}");
                    Assert.Equal(0, Host.ExceptionCount);
                    Page("{\"action\":\"addSound\",\"audioPath\":\"" + AppData.ServerURI + "/cdn/audio/ClassroomMain/zh-CN/SpeakEnglish_CN2.wav\",\"soundId\":8,\"type\":\"content\"}");
                    Assert.True(Host.RunUntil(() => UniWebView.JavaScript.Contains("WebviewToSiteAudioMessage(8, 'complete', 'nil')"), 5f));
                    Page("{\"action\":\"play\",\"playerId\":8}");
                    // Paused right after playing, so a second later the reported position must not
                    // have reached 1.5.
                    Page("{\"action\":\"pause\",\"playerId\":8}");
                    Host.RunSeconds(1f);
                    Assert.DoesNotContain("WebviewToSiteAudioMessage(8, 'position', 1.5)", UniWebView.JavaScript);
                }
                finally
                {
                    // Restored even when an assert fails, so the German culture does not leak into
                    // other tests.
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void TheStoreAnswersUnpaidAndAPaidReceiptGoesToTheSiteWhoseReplyNavigatesOrSignsIn()
        {
            using (Server.Backend server = Backend.Start())
            {
                try
                {
                    Heard heard = Boot(server);
                    SignIn(heard);
                    string buy = "{\"action\":\"inAppPurchase\",\"productId\":\"" + Product + "\",\"userId\":\"1001\"}";
                    // With the store answering unpaid, a purchase sends no IAPPurchaseSucceedSC
                    // and leaves the spinner off.
                    Page(buy);
                    Assert.False(SpinnerShown);
                    Assert.Null(heard.Last<IAPPurchaseSucceedSC>());

                    // The store now pays, but the backend account is still unpaid, so the site
                    // rejects the receipt and the app logs that it cancels the process, again with
                    // the spinner off.
                    Store.Paid = true;
                    Page(buy);
                    Assert.NotNull(heard.Last<IAPPurchaseSucceedSC>());
                    Assert.True(Host.RunUntil(() => Host.Lines.Contains("DalneTia success FAILED, canceling process"), 3f));
                    Assert.False(SpinnerShown);

                    // With the account paid as well, the site's reply navigates to MainMenu and
                    // the marketing SDKs get the customer id and the subscribe events.
                    server.Accounts.Find("parent@example.com").Paid = true;
                    heard.All.Clear();
                    Page(buy);
                    Assert.True(Host.RunUntil(() => heard.Scene != null, 3f));
                    Assert.Equal("MainMenu", heard.Scene);
                    Assert.Contains("AppsFlyer setCustomerUserID 1001", PluginHost.Calls);
                    Assert.Contains("AppsFlyer trackRichEvent af_subscribe {}", PluginHost.Calls);
                    // The subscribe event must carry the store transaction id, which starts with
                    // GPA.
                    Assert.Contains(PluginHost.Calls, c => c.StartsWith("Adjust trackEvent subscribe {transaction_id=GPA."));

                    // Without the plog session cookie the same paid purchase sends the user to the
                    // login page instead.
                    View.CleanCookie("plog");
                    heard.All.Clear();
                    Page(buy);
                    Assert.True(Host.RunUntil(() => heard.Scene != null, 3f));
                    Assert.Equal("LoginPage", heard.Scene);

                    // A fresh boot with no sign-in; restoring purchases must then send CallLoginSC
                    // with the account's saved login and password.
                    heard = Boot(server);
                    Page("{\"action\":\"restoreTransactions\"}");
                    Assert.True(Host.RunUntil(() => heard.Last<CallLoginSC>() != null, 3f));
                    Assert.Equal(("parent@example.com", "parent-pass"), (heard.Last<CallLoginSC>().Login, heard.Last<CallLoginSC>().Password));
                }
                finally
                {
                    // Store state is static, so it is reset here to keep the unpaid default for
                    // other tests.
                    Store.Paid = false;
                    Store.Owned.Clear();
                }
            }
        }

        [Fact]
        public void SignInAndPageEventsReachTheMarketingSdks()
        {
            using (Server.Backend server = Backend.Start())
            {
                Heard heard = Boot(server);
                SignIn(heard);
                // Sign-in alone already sends the sign-in event to the SDK.
                Assert.Contains("Adjust trackEvent ADJUST_SIGN_IN_EVENT_TOKEN {}", PluginHost.Calls);
                Page("{\"action\":\"trackAppsFlyerEventWithParameters\",\"eventName\":\"af_view\"}");
                Page("{\"action\":\"setAppsFlyerCustomerID\",\"customer_id\":\"1001\"}");
                Page("{\"action\":\"setAppsFlyerCurrencyCode\",\"currency_code\":\"USD\"}");
                Page("{\"action\":\"logAdjustEvent\",\"token\":\"tok1\",\"customParameters\":{\"a\":\"b\"}}");
                // The last four plugin calls must match the four page events, in the order sent,
                // with custom parameters written as {a=b}.
                Assert.Equal(new[] { "AppsFlyer trackRichEvent af_view {}", "AppsFlyer setCustomerUserID 1001", "AppsFlyer setCurrencyCode USD", "Adjust trackEvent tok1 {a=b}" },
                    PluginHost.Calls.Skip(PluginHost.Calls.Count - 4));
            }
        }

        [Fact]
        public void TheParserUsesHandlersAlreadyOnItsObjectAndCookiesKeepTheirWholeValue()
        {
            using (Server.Backend server = Backend.Start())
            {
                Heard heard = Boot(server);
                GameObject go = new GameObject("parser");
                // The handler component is added before the parser, on the same object.
                go.AddComponent<UnityWebviewAppCallsGeneric>();
                // Destroying the existing parser and running a frame lets Unity finish the
                // destroy, so the parser added next is the one in use.
                Object.Destroy(ConstellationAppCallParser.Instance);
                Host.Frame();
                // goBack through the new parser must still send NativeBackButtonPressedSC, through
                // the handler already on its object.
                go.AddComponent<ConstellationAppCallParser>().IdentifyUnityCall("uniwebview://{\"action\":\"goBack\"}");
                Assert.NotNull(heard.Last<NativeBackButtonPressedSC>());

                string root = AppData.ServerURI;
                // A value ending in "==" must come back whole, not cut at its first equals sign.
                View.SetCookie(root, "token", "YWJj==", UnityWebviewController.m_primaryDomain);
                Assert.Equal("YWJj==", View.GetCookie(root, "token"));
                // The cookie domain drops the www host and the query, even though the query holds
                // a dot, and gets a leading dot.
                Assert.Equal(".learnsite.example", UnityWebviewController.instance.GetMainCookieDomain("https://www.learnsite.example?x=1.5"));
            }
        }
    }
}
