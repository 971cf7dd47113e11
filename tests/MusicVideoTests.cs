// The music-video screens behind the subscription check, from the boot scene with the backend stand-in's account
// made paid here in test code: the main menu, the browser, the player with its lyrics, the ticket machine,
// favourites and activity events, the options' browsers, gates and links, rating and analytics; then the rules
// they rest on.
using System.IO;
using System.Linq;
using BribeRex.Helpers.V1;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using Constellation.Drawers.V1;
using CYDAVIK.Core.V1.AppData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Category = BribeRex.Scene.V1.VideoContent.VideoCategory;

namespace Tests
{
    /// <summary>
    /// Each end-to-end test gets its own data folder from Routes.NewData and its own
    /// Server.Backend, closed by the using block. Several tests go on after that block, so the app
    /// then runs with the backend gone.
    /// </summary>
    public class MusicVideoTests
    {
        /// <summary>
        /// Hierarchy path of the first tile the browser builds from its prefab. The tests reach the
        /// nth tile by appending "#n": "#2" is the second tile and "#26" the last of the 26 letter
        /// tiles.
        /// </summary>
        const string Tiles = "Canvas/Scroll View/Viewport/Content/VideoButton(Clone)";

        /// <summary>Signs in over the data folder, makes the account paid and starts again: the stored session is
        /// restored past the subscription check, on to the main menu. `between` runs before the second start.</summary>
        static void MainMenu(Server.Backend server, string data, System.Action between = null)
        {
            // On the first boot there is no stored session, so the app stops at a web page.
            // LastPage becoming non-null means that page is up and can take the login message.
            Routes routes = Routes.Boot(server, data);
            Assert.True(Host.RunUntil(() => routes.LastPage != null, 15f));
            UniWebView.HostDeliverMessage("uniwebview://{\"action\":\"login\",\"emailAddress\":\"parent@example.com\",\"password\":\"parent-pass\"}");
            // LastResult is set once the login has been answered.
            Assert.True(Host.RunUntil(() => routes.LastResult != null, 5f));
            // The paid flag is set on the backend's account record, not in the app. It only takes
            // effect when the second boot asks the backend again.
            server.Accounts.Find("parent@example.com").Paid = true;
            // Runs after the session is stored and before the restart, so anything it writes to
            // saved data is loaded by the second boot. The rating test uses it to bump the prompt
            // counter.
            if (between != null) between();
            Routes.Boot(server, data);
            // A SceneMain component existing means the main menu scene is up. The extra second
            // lets its startup requests fill the labels before tests read them.
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SceneMain>() != null, 15f));
            Host.RunSeconds(1f);
        }

        static void Tap(string path, float seconds = 0.5f)
        {
            // The path is the assert message, so a failed tap names the object that was not found.
            // The host then runs for the given time so the tap's effects land before the next
            // step.
            Assert.True(HostInput.Tap(path), path);
            Host.RunSeconds(seconds);
        }

        /// <summary>
        /// GameObject.Find returns null for a missing object, and the GetComponent call then
        /// throws. Use Shown to check for absence instead.
        /// </summary>
        static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        static bool Shown(string path) { return GameObject.Find(path) != null; }

        /// <summary>Reads the parent gate's code words and taps their digits.</summary>
        static void PassParentGate()
        {
            // A word's index in this array is its digit. For a code text "Three, One", Trim drops
            // the space after the comma, and the taps go to Number3 and then Number1.
            string[] words = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
            foreach (string word in Text("ParentGate/CodeText").Split(','))
                Tap("ParentGate/Number" + System.Array.IndexOf(words, word.Trim()), 0.1f);
            // After the last digit, one second lets the gate check the code and close.
            Host.RunSeconds(1f);
        }

        /// <summary>
        /// The host logs each OpenURL call as a line, and the whole line must match.
        /// </summary>
        static bool Opened(string url) { return Host.Lines.Contains("OpenURL " + url); }

        static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }

        /// <summary>Plays the tile's video to its end, on to the ticket machine.</summary>
        static void PlayToTheEnd(string tile)
        {
            Tap(tile);
            // The logged clips are 20 s long, so 30 s covers loading plus playback. The 4 s that
            // follow let the ticket machine fill its texts.
            Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 30f));
            Host.RunSeconds(4f);
        }

        [Fact]
        public void TheMainMenuShowsTheChildsTicketsSwitchesChildAndKeepsTheChildWhenTheSwitchFails()
        {
            string data = Routes.NewData();
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, data);
                // After boot the label shows the first child's ticket count from the backend, 12.
                Assert.Equal("12", Text("TicketLabel"));
                Tap("MoreAppsButton");
                // The drawers' app names are compared in the order GetComponentsInChildren finds
                // them.
                Assert.Equal(new[] { "Learning Academy", "Zoo" }, GameObject.Find("MoreApps").GetComponentsInChildren<MoreAppsDrawerOption>().Select(o => o.appNameLabel.text));
                Tap("MoreApps/CloseButton");
                Assert.False(Shown("MoreApps"));

                Tap("UserDropdown");
                // The second dropdown entry switches the active child. The 2 s cover the backend
                // round trip, after which the label shows that child's 3 tickets.
                Tap("Item 1: Ben", 2f);
                Assert.Equal("3", Text("TicketLabel"));
                Assert.Equal("Ben", SaveData.activeUser.name);
                Tap("TicketsButton");
                // The tickets popup repeats the active child's count in a sentence. This tap is
                // also what logs the link-click analytics event checked further down.
                Assert.Equal("You have 3 tickets!", Text("TicketsPopup/TicketsText"));
                Tap("TicketsPopup/CloseButton", 1f);
                Assert.False(Shown("TicketsPopup"));

                // A changeUser message from the page switches child by member id, here back to the
                // first child, without touching the dropdown.
                UniWebView.HostDeliverMessage("uniwebview://{\"action\":\"changeUser\",\"newUserId\":\"2001\"}");
                Host.RunSeconds(3f);
                Assert.Equal("12", Text("TicketLabel"));
                Assert.Equal("Ava", SaveData.activeUser.name);
            }
            // The backend is disposed here, so this switch request fails. The 15 s let it give up,
            // after which the active child, the dropdown index 0 and the label all stay on the
            // first child.
            Tap("UserDropdown");
            Tap("Item 1: Ben", 15f);
            Assert.Equal("Ava", SaveData.activeUser.name);
            Assert.Equal(0, GameObject.Find("UserDropdown").GetComponent<Dropdown>().value);
            Assert.Equal("12", Text("TicketLabel"));
            // Only the prefix is matched because the event ends in a server time that changes on
            // every run. The event carries the link name and an "online::wifi" connection status.
            Assert.Contains(Host.Lines, l => l.StartsWith("Analytics {\"event\":\"@linkClick\",\"linkName\":\"music video:home:tickets\",\"Connection_status\":\"online::wifi\",\"Server_time\":\""));

            // Escape on the main menu asks the app to quit, which shows as QuitRequested a few
            // frames later.
            HostInput.Key("Escape");
            Host.RunFrames(3);
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void OfflineTheCachedProfilesOpenTheMainMenuAndTheThirdOfflineRunWarnsTheSubscriptionMayHaveEnded()
        {
            string data = Routes.NewData();
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, data);
                // The first child is removed from the backend account. On the next online boot,
                // the profile list no longer holds that child, so the app falls to the remaining
                // child and shows the error dialog.
                server.Accounts.Find("parent@example.com").Children.RemoveAt(0);
                Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => Shown("FavoritesErrorDialog"), 15f));
                Assert.Equal("Ben", SaveData.activeUser.name);
            }
            // Three boots with no server over the same data. The cached profiles open the menu
            // every time, and only the third offline boot shows the subscription-ended dialog.
            for (int run = 1; run <= 3; run++)
            {
                Routes.Boot(null, data);
                Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SceneMain>() != null, 15f));
                Host.RunSeconds(1f);
                Assert.Equal(run == 3, Shown("SubscriptionEndedDialog"));
            }
            // Accepting does not dismiss the dialog: it is still shown 2 s later.
            Tap("SubscriptionEndedDialog/Popup/button-accept", 2f);
            Assert.True(Shown("SubscriptionEndedDialog"));
        }

        [Fact]
        public void TheBrowserShowsACategorysTilesSwitchesCategoryAndTheFavouritesTabDropsUnfavouritedVideosOnLeaving()
        {
            string data = Routes.NewData();
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, data);
                // The main menu's CategoryButton0 opens the Browse scene on the letter category.
                // The first of its 26 tiles has the label and thumbnail sprite asserted here.
                Tap("CategoryButton0", 2f);
                Assert.Equal("Browse", Scene());
                Assert.Equal(26, Object.FindObjectsOfType<VideoButtonController>().Length);
                Assert.Equal("The Letter A Video", Text(Tiles + "/Thumbnail/Label"));
                Assert.Equal("CAMV_v01_thumb_LettersAZ_A_01", GameObject.Find(Tiles + "/Thumbnail").GetComponent<Image>().sprite.name);
                // Inside Browse, the category buttons refill the tile list in place; category 1
                // has 9 tiles.
                Tap("Category1 Button", 2f);
                Assert.Equal(9, Object.FindObjectsOfType<VideoButtonController>().Length);
                Assert.Equal("Old MacDonald", Text(Tiles + "/Thumbnail/Label"));

                // Category 3 is favourites. With none saved it has no tiles and shows its
                // tutorial.
                Tap("Category3 Button", 2f);
                Assert.Empty(Object.FindObjectsOfType<VideoButtonController>());
                Assert.True(Shown("Canvas/FavoritesTutorial"));
                // These favourites are written straight into saved data, so the tab only shows
                // them after leaving and re-entering. The tile titles then match the three adds,
                // one by one.
                SaveData.activeUser.AddFavorite(Category.ClassicSongs, 2);
                SaveData.activeUser.AddFavorite(Category.AZLetterSongs, 1);
                SaveData.activeUser.AddFavorite(Category.AZLetterSongs, 2);
                Tap("Category0 Button", 2f);
                Tap("Category3 Button", 2f);
                Assert.Equal(new[] { "The Wheels on the Bus", "The Letter B Video", "The Letter C Video" }, Object.FindObjectsOfType<VideoButtonController>().Select(b => b.video.title));
                // Unfavouriting flips the tile's heart to FavoriteOff but keeps the tile listed.
                // The video is dropped on leaving, as the reboot below shows.
                Tap(Tiles + "/FavoriteOn");
                Assert.True(Shown(Tiles + "/FavoriteOff"));
                Tap("BackButton", 2f);
                Assert.Equal("MainMenu", Scene());

                // A reboot reloads saved favourites, and only the two letter videos remain.
                Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SceneMain>() != null, 15f));
                Host.RunSeconds(1f);
                Tap("CategoryButton3", 2f);
                Assert.Equal(new[] { "The Letter B Video", "The Letter C Video" }, Object.FindObjectsOfType<VideoButtonController>().Select(b => b.video.title));
                // The second tile (letter C) is unfavourited and then played to its end. The
                // ticket machine's first suggestion is the following letter, D.
                Tap(Tiles + "/FavoriteOn#2");
                PlayToTheEnd(Tiles + "#2");
                Assert.Equal("The Letter D Video", Text("Video 0/Thumbnail/Label"));
                Assert.Equal(0, Host.ExceptionCount);
            }
            // Booted again without a backend, saved favourites hold only letter B. Letter C,
            // unfavourited before it was played, has gone too.
            Routes.Boot(null, data);
            Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SceneMain>() != null, 15f));
            Assert.Equal(new[] { "The Letter B Video" }, VideoContent.GetCategoryVideos(Category.FavoriteSongs).Select(v => v.title));
        }

        [Fact]
        public void AVideoPlaysWithItsLyricsAndControlsAndItsCompletionAwardsTicketsAtTheTicketMachine()
        {
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, Routes.NewData());
                // Tile 0 of category 1 is a classic song of 20 s, so TimeTotal reads 00:20.
                Tap("CategoryButton1", 2f);
                Tap(Tiles);
                Assert.True(Host.RunUntil(() => Shown("PlayPauseButton"), 2f));
                Tap("LyricsButton", 0.1f);
                // The current line is wrapped in a white color tag and followed by one space.
                Assert.Equal("<color=#FFFFFF>Old MacDonald had a farm, e-i-e-i-o.</color> ", Text("LyricsText"));
                Assert.Equal("00:20", Text("TimeTotal"));
                // The first tap pauses playback, so the elapsed time does not change across 2 s.
                Tap("PlayPauseButton");
                string paused = Text("TimeElapsed");
                Host.RunSeconds(2f);
                Assert.Equal(paused, Text("TimeElapsed"));
                // Dragging along the scrubber 70 px to the right seeks, and the elapsed time reads
                // 00:04 a second later.
                Assert.True(HostInput.Drag("Scrubber", 412, 384, 482, 384));
                Host.RunSeconds(1f);
                Assert.Equal("00:04", Text("TimeElapsed"));
                Tap("PlayPauseButton");
                // Playback resumes and lyrics are hidden. With no input for 6 s the controls hide,
                // leaving only the watermark.
                Tap("LyricsButton", 6f);
                Assert.False(Shown("PlayerControls"));
                Assert.True(Shown("Watermark"));
                Tap("FavoriteButton");
                Assert.True(SaveData.activeUser.IsFavorite(Category.ClassicSongs, 0));
                // The kvp field is itself a JSON string inside the event JSON, so its quotes are
                // escaped twice. The match needs content id 15927 and the @videoStart event name.
                Assert.Contains(Host.Lines, l => l.StartsWith("Analytics {\"kvp\":\"{\\\"cid\\\":\\\"15927\\\"") && l.Contains("\"event_name\":\"@videoStart\""));

                Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 20f));
                Host.RunSeconds(4f);
                // Finishing the video earns 3 tickets on top of the child's 12, so 15 are saved
                // locally and then pushed to the backend's record of the child.
                Assert.Equal("3", Text("TicketsEarnedText"));
                Assert.Equal("15", Text("TicketsTotalText"));
                Assert.Equal(15, SaveData.activeUser.ticketCount);
                Assert.True(Host.RunUntil(() => server.Accounts.Find("parent@example.com").Children[0].Tickets == 15, 5f));

                // Play again replays the same video. A second end trigger in one play would log
                // the "Video End Already triggered" line.
                Tap("PlayAgainButton");
                Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 25f));
                Assert.DoesNotContain("Video End Already triggered", Host.Lines);
                Host.RunSeconds(4f);
                // A suggestion played from the ticket machine keeps the exit scene of the first
                // play, so its back button returns to Browse.
                Tap("Video 0", 2f);
                Tap("Hud/BackButton", 2f);
                Assert.Equal("Browse", Scene());
                // Shown directly with ExitScene.Main, the player's back button and then the ticket
                // machine's go to MainMenu instead.
                CustomVideoPlayerController.Show(Category.ClassicSongs, 0, true, CustomVideoPlayerController.ExitScene.Main);
                Host.RunSeconds(2f);
                Tap("Hud/BackButton", 2f);
                Assert.Equal("MainMenu", Scene());
                TicketMachineSceneController.Show(15, 0, CustomVideoPlayerController.ExitScene.Main);
                Host.RunSeconds(4f);
                Tap("BackButton", 2f);
                Assert.Equal("MainMenu", Scene());
                Assert.Equal(0, Host.ExceptionCount);
            }
        }

        [Fact]
        public void TheTicketMachineSuggestsTheNextVideosPausesItsCountdownForTheTicketsPopupAndAutoplays()
        {
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, Routes.NewData());
                Tap("CategoryButton0", 2f);
                // Playing the last letter tile makes the suggestions wrap to A through G.
                // Substring(11, 1) takes the letter, since "The Letter " is 11 characters long.
                PlayToTheEnd(Tiles + "#26");
                Assert.Equal(new[] { "A", "B", "C", "D", "E", "F", "G" }, Enumerable.Range(0, 7).Select(i => Text("Video " + i + "/Thumbnail/Label").Substring(11, 1)));
                // The cart opens the tickets popup. The countdown label stays frozen for the 3 s
                // the popup is open and moves again once it is closed.
                Tap("CartButton", 1f);
                string countdown = Text("Countdown/Label");
                Host.RunSeconds(3f);
                Assert.Equal(countdown, Text("Countdown/Label"));
                Tap("TicketsPopup/CloseButton", 3f);
                Assert.NotEqual(countdown, Text("Countdown/Label"));
                Tap("TicketMachine/Panel/Favorite");
                // The ticket machine's heart favourites the video just played, letter index 25.
                Assert.True(SaveData.activeUser.IsFavorite(Category.AZLetterSongs, 25));

                // With no input the countdown runs out and autoplays suggestion 0, letter A, as
                // the MediaPlayerCtrl load line shows.
                Assert.True(Host.RunUntil(() => Scene() == "CustomVideoPlayer", 35f));
                Host.RunSeconds(1f);
                Assert.Contains("MediaPlayerCtrl Load Videos/AtoZ/Letter A.mp4 (20 s)", Host.Lines);
                Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 25f));
                Host.RunSeconds(4f);
                Tap("BackButton", 2f);
                Assert.Equal("Browse", Scene());
                // Back from the ticket machine lands in Browse with the letter category's
                // background sprite.
                Assert.Equal("BackgroundAZ", GameObject.Find("BackgroundImage").GetComponent<Image>().sprite.name);

                Tap("Category3 Button", 2f);
                PlayToTheEnd(Tiles);
                // Letter Z is the only favourite, so the favourites tab's first tile is Z. Its
                // heart starts selected, and tapping it empties the favourites, yet Play again
                // still reloads Z.
                Assert.True(GameObject.Find("TicketMachine/Panel/Favorite").GetComponent<FavoriteButton>().selected);
                Tap("TicketMachine/Panel/Favorite");
                Assert.Empty(SaveData.activeUser.favorites);
                Tap("PlayAgainButton", 2f);
                Assert.Equal("CustomVideoPlayer", Scene());
                Assert.Equal("MediaPlayerCtrl Load Videos/AtoZ/Letter Z.mp4 (20 s)", Host.Lines.Last(l => l.StartsWith("MediaPlayerCtrl Load")));
            }
        }

        [Fact]
        public void TicketsComeOnlyFromSixtyPercentWatchedAtMostThreeAutoplaysInARowAndFiveViewsOfAVideoADay()
        {
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, Routes.NewData());
                Tap("CategoryButton2", 2f);
                Tap(Tiles);
                Host.RunSeconds(2f);
                // After 2 s of play the video jumps to 19 s of its 20 s. Only a few seconds have
                // been watched, well under the 60% in the test name, so 0 tickets.
                VideoController.Instance.videoCtrl.SeekTo(19000);
                Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 5f));
                Host.RunSeconds(4f);
                Assert.Equal("0", Text("TicketsEarnedText"));

                // Each autoplay plays the next suggestion. The first three in a row earn 3 tickets
                // each and the fourth earns 0.
                for (int autoplay = 1; autoplay <= 4; autoplay++)
                {
                    Assert.True(Host.RunUntil(() => Scene() == "CustomVideoPlayer", 35f));
                    Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 25f));
                    Host.RunSeconds(4f);
                    Assert.Equal(autoplay <= 3 ? "3" : "0", Text("TicketsEarnedText"));
                }

                // After tile 0 and four autoplays the player is at index 4, so suggestion 0 is
                // index 5. That video was just given five views today, so its play earns 0.
                for (int view = 0; view < 5; view++) SaveData.activeUser.RecordVideoView(Category.OriginalSongs, 5);
                Tap("Video 0", 2f);
                Assert.True(Host.RunUntil(() => Scene() == "TicketMachine", 25f));
                Host.RunSeconds(4f);
                Assert.Equal("0", Text("TicketsEarnedText"));
            }
        }

        [Fact]
        public void ActivityEventsAreReportedInBatchesARejectedBatchIsKeptForARetryAndASentOneIsNotSentAgain()
        {
            // The backend keeps its files under the app's data folder, so the test can read
            // events.json and favorites.json directly.
            string data = Routes.NewData(), serverData = Path.Combine(data, "server");
            using (Server.Backend server = Backend.Start(serverData))
            {
                MainMenu(server, data);
                Server.Child ava = server.Accounts.Find("parent@example.com").Children[0];
                // The active child is removed from the account, so the backend rejects the batch.
                // Nothing reaches events.json, and all 13 events (12 favourites and 1 end
                // activity) stay in the cache file.
                server.Accounts.Find("parent@example.com").Children.Remove(ava);
                // The i % 10 step gives ids 13330 to 13339 and then 13330 and 13331 again: 12
                // events, but only 10 distinct videos.
                for (int i = 0; i < 12; i++) ActivityEventManager.instance.RecordAddFavorite("1333" + (i % 10));
                ActivityEventManager.instance.RecordEndActivity("13332", 3);
                Host.RunSeconds(2f);
                Assert.False(File.Exists(Path.Combine(serverData, "events.json")));
                Assert.Equal(13, JArray.Parse(File.ReadAllText(Path.Combine(data, "ActivityEventManagerCache"))).Count);

                // With the child back, a retry sends all 13 events and the cache is emptied. The
                // end activity's 3 tickets take 12 to 15 on both sides, and favorites.json holds
                // the 10 distinct ids.
                server.Accounts.Find("parent@example.com").Children.Insert(0, ava);
                Assert.True(Host.RunUntil(() => File.Exists(Path.Combine(serverData, "events.json")) && JArray.Parse(File.ReadAllText(Path.Combine(serverData, "events.json"))).Count == 13, 5f));
                Host.RunSeconds(1f);
                Assert.Empty(JArray.Parse(File.ReadAllText(Path.Combine(data, "ActivityEventManagerCache"))));
                Assert.Equal(15, ava.Tickets);
                Assert.Equal(15, SaveData.activeUser.ticketCount);
                Assert.Equal("15", Text("TicketLabel"));
                Assert.Equal(10, JObject.Parse(File.ReadAllText(Path.Combine(serverData, "favorites.json")))["2001"].Count());
                Assert.Contains(Host.Lines, l => l.StartsWith("Ticket Report:\nMember: 2001, tickets: 3, cid: 13332"));

                // After a reboot, one removal adds just one event, making 14 in all, so the 13
                // already sent were not sent again. Favourites drop to 9.
                Routes.Boot(server, data);
                Assert.True(Host.RunUntil(() => Object.FindObjectOfType<SceneMain>() != null, 15f));
                ActivityEventManager.instance.RecordRemoveFavorite("13330");
                Host.RunSeconds(2f);
                Assert.Equal(14, JArray.Parse(File.ReadAllText(Path.Combine(serverData, "events.json"))).Count);
                Assert.Equal(9, JObject.Parse(File.ReadAllText(Path.Combine(serverData, "favorites.json")))["2001"].Count());
            }
        }

        [Fact]
        public void TheOptionsLyricsAndParentTipsBrowsersShowASongsTextAndPlayIt()
        {
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, Routes.NewData());
                Tap("OptionsButton");
                Tap("ParentTipsButton", 1f);
                // Canvas/Background is hidden while the parent-tips panel is open and comes back
                // when the panel is closed.
                Assert.False(Shown("Canvas/Background"));
                Tap("Canvas/ParentTipsPanel/Scroll View/Viewport/Content/VideoButton(Clone)#2");
                // The second tile's text opens with a bold, sized, coloured heading naming the
                // letter B song.
                Assert.StartsWith("<b><size=26><color=#004dff>The Letter B Song", Text("Canvas/ParentTipsPanel/DialogueBoxHolder/DialogueScroll/Viewport/Content"));
                Tap("Canvas/ParentTipsPanel/DialogueBoxHolder/CloseButton");
                Tap("Canvas/ParentTipsPanel/BackButton", 1f);
                Assert.True(Shown("Canvas/Background"));

                Tap("LyricsButton", 1f);
                Tap("ClassicButton", 1f);
                Tap("Canvas/LyricsPanel/Scroll View/Viewport/Content/VideoButton(Clone)#2");
                Assert.StartsWith("<b><color=#004dff>5 Little Monkeys", Text("Canvas/LyricsPanel/DialogueBoxHolder/DialogueScroll/Viewport/Content"));
                // Play on a lyrics entry loads that song's clip into the player.
                Tap("Canvas/LyricsPanel/DialogueBoxHolder/PlayButton", 2f);
                Assert.Contains("MediaPlayerCtrl Load Videos/Classic/5 Little Monkeys.mp4 (20 s)", Host.Lines);
                // Back from the player returns to MainMenu with the lyrics panel still open and
                // its list kept, so the second tile is still the same song.
                Tap("Hud/BackButton", 3f);
                Assert.Equal("MainMenu", Scene());
                Assert.True(Shown("Canvas/LyricsPanel"));
                Assert.Equal("5 Little Monkeys", Object.FindObjectsOfType<VideoButtonController>()[1].video.title);
                Assert.Equal(0, Host.ExceptionCount);
            }
        }

        [Fact]
        public void LinksOpenOnlyPastTheParentGateOrTheSwipeGate()
        {
            using (Server.Backend server = Backend.Start())
            {
                MainMenu(server, Routes.NewData());
                Tap("OptionsButton");
                Tap("PrivacyButton");
                // Picks a digit that cannot be the code's first digit: 1 if the code starts with
                // Zero, else 0. Four such taps leave the gate open.
                string wrong = "ParentGate/Number" + (Text("ParentGate/CodeText").StartsWith("Zero") ? 1 : 0);
                for (int i = 0; i < 4; i++) Tap(wrong, 0.1f);
                Host.RunSeconds(1f);
                Assert.True(Shown("ParentGate"));
                // Clear empties the digits entered so far, so the right code can then be typed.
                Tap("ParentGate/ClearButton");
                PassParentGate();
                Assert.False(Shown("ParentGate"));
                Assert.True(Opened(AppData.ServerURI + "/privacy"));

                Tap("CustomerSupportButton");
                Tap("SupportLinkButton");
                PassParentGate();
                Assert.True(Opened(AppData.ServerURI + "/customer-support?src=musicvideosapp"));
                // The partner app sits behind a swipe gate. A right-to-left drag leaves the gate
                // shown, and a left-to-right drag passes it and opens the app-scheme link.
                Tap("PartnerAppButton");
                HostInput.Drag("AgeGateSwipe/SwipeArea", 600, 300, 100, 300);
                Host.RunSeconds(1f);
                Assert.True(Shown("AgeGateSwipe"));
                HostInput.Drag("AgeGateSwipe/SwipeArea", 100, 300, 600, 300);
                Assert.True(Host.RunUntil(() => Opened("exampleapp://app.example/launchAndroidApp"), 2f));
                // Pausing and resuming, as when the other app opens, closes the gate. The https
                // form of the link is not opened.
                Host.Broadcast("OnApplicationPause", true, true);
                Host.Broadcast("OnApplicationPause", false, true);
                Host.RunSeconds(2f);
                Assert.False(Shown("AgeGateSwipe"));
                Assert.True(Opened("exampleapp://app.example/launchAndroidApp"));
                Assert.False(Opened("https://app.example/launchAndroidApp"));
                Tap("CustomerSupport/BackButton");
                Tap("Options/CloseButton");

                // The same store link is reached through the shop's swipe gate and through a
                // more-apps entry's parent gate. Clearing the log shows that the entry alone opens
                // nothing before its gate is passed.
                const string store = "market://details?id=mobi.dalnetia.academy_goo";
                Tap("TicketsButton");
                Tap("ShopButton");
                HostInput.Drag("AgeGateSwipe/SwipeArea", 100, 300, 600, 300);
                Host.RunSeconds(2f);
                Assert.True(Opened(store));
                Tap("TicketsPopup/CloseButton");
                Host.Lines.Clear();
                Tap("MoreAppsButton");
                Tap("MoreApps/Apps/AppOption(Clone)");
                Assert.False(Opened(store));
                PassParentGate();
                Assert.True(Opened(store));
            }
        }

        [Fact]
        public void OnTheFourthDayOfANewVersionTheRatePromptShowsAndARatingOpensTheStorePageAndClosesIt()
        {
            string serverData = Path.Combine(Routes.NewData(), "server");
            using (Server.Backend server = Backend.Start(serverData))
            {
                // The callback bumps the prompt counter three times before the second boot.
                // Leaving Browse afterwards brings up the rate popup.
                MainMenu(server, Routes.NewData(), () => { for (int day = 0; day < 3; day++) SaveData.IncrementRatingPromptCounter(); });
                Tap("CategoryButton0", 2f);
                Tap("BackButton", 2f);
                Assert.True(Host.RunUntil(() => Shown("RatePopup"), 3f));
                Tap("RateButton");
                PassParentGate();
                Assert.True(Opened(AppData.MarketURI));
                Assert.False(Shown("RatePopup"));
                Assert.Equal(AppData.AppVersion, SaveData.ratingVersion);
                // The backend records the answer as a rateapp popup response with rated 1 and
                // noshow 1, and the saved rating version becomes the current app version.
                Assert.True(Host.RunUntil(() => File.Exists(Path.Combine(serverData, "popup_responses.json")), 3f));
                JToken response = JArray.Parse(File.ReadAllText(Path.Combine(serverData, "popup_responses.json")))[0];
                Assert.Equal("rateapp", (string)response["popup"]);
                Assert.Equal(1, (int)response["response"]["rated"]);
                Assert.Equal(1, (int)response["response"]["noshow"]);
                Host.RunSeconds(2f);
                Assert.Equal(0, Host.ExceptionCount);
            }
        }

        // ---- the rules ----

        [Fact]
        public void TheRatePromptComesOnTheFourthDistinctDayOfANewVersionUnlessDeclined()
        {
            // Starts from an empty engine and cleared saves. The local config file is loaded to
            // supply AppData.AppVersion.
            Engine.Empty();
            AppData.LoadLocalConfigFile();
            SaveData.Clear();
            for (int day = 1; day <= 3; day++)
            {
                // Within one day, the second call does not count again, so the counter equals the
                // day number. Setting rating_prompt_date back and reloading makes the next call
                // fall on a new day.
                Assert.False(Utilities.ProcessRatingPrompt());
                Assert.False(Utilities.ProcessRatingPrompt());
                Assert.Equal(day, SaveData.ratingPromptCounter);
                JObject saved = JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveData.json")));
                saved["rating_prompt_date"] = "01/0" + day + "/2020";
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "SaveData.json"), saved.ToString());
                SaveData.Load();
            }
            // The fourth distinct day returns true and resets the counter to 0.
            Assert.True(Utilities.ProcessRatingPrompt());
            Assert.Equal(0, SaveData.ratingPromptCounter);

            // Declining stops the prompt. After clearing, a rating version equal to the current
            // version also stops it, and the counter stays at 0.
            SaveData.SetRatingPromptNoThanks();
            Assert.False(Utilities.ProcessRatingPrompt());
            SaveData.Clear();
            SaveData.SetRatingVersion(AppData.AppVersion);
            Assert.False(Utilities.ProcessRatingPrompt());
            Assert.Equal(0, SaveData.ratingPromptCounter);
        }

        [Fact]
        public void FavouritesAndDailyViewsAreKeptPerChildAndTheSuggestionsWrapAround()
        {
            Engine.Empty();
            SaveData.Clear();
            // With one user in the cleared list, activeUser is that user.
            SaveData.allUsers.Add(new SaveData.UserData { id = "2001", name = "Ava" });
            SaveData.UserData ava = SaveData.activeUser;
            ava.AddFavorite(Category.OriginalSongs, 3);
            // Adding the same favourite twice keeps one entry, so the list holds two videos.
            ava.AddFavorite(Category.OriginalSongs, 3);
            ava.AddFavorite(Category.AZLetterSongs, 0);
            Assert.Equal(new[] { "The Colors Song", "The Letter A Video" }, VideoContent.GetCategoryVideos(Category.FavoriteSongs).Select(v => v.title));
            // GetCategoryVideo indexes into the favourites list: index 1 is the second favourite.
            Assert.Equal("The Letter A Video", VideoContent.GetCategoryVideo(Category.FavoriteSongs, 1).title);
            ava.RemoveFavorite(Category.OriginalSongs, 3);
            Assert.False(ava.IsFavorite(Category.OriginalSongs, 3));
            Assert.True(ava.IsFavorite(Category.AZLetterSongs, 0));

            // RecordVideoView returns that video's view count for today: 1, 2, 3. Another index
            // starts again at 1.
            Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, 3).Select(i => ava.RecordVideoView(Category.ClassicSongs, 4)));
            Assert.Equal(1, ava.RecordVideoView(Category.ClassicSongs, 5));
            ava.views.Find(v => v.m_videoIndex == 4).m_date = "2020-01-01";
            // A view dated on another day no longer counts, so the count restarts at 1.
            Assert.Equal(1, ava.RecordVideoView(Category.ClassicSongs, 4));

            // Index 23 is X, so suggestions start at the next video and wrap past Z: Y, Z, A to E,
            // seven in all.
            Assert.Equal(new[] { "Y", "Z", "A", "B", "C", "D", "E" }, VideoContent.GetSuggestedVideos(Category.AZLetterSongs, 23).Select(v => v.title.Substring(11, 1)));
            // With a single favourite, wrapping repeats it to fill all seven places.
            Assert.Equal(Enumerable.Repeat("The Letter A Video", 7), VideoContent.GetSuggestedVideos(Category.FavoriteSongs, 0).Select(v => v.title));
        }

        [Fact]
        public void TheLyricsShowTheLineLastStartedOneAtATime()
        {
            Engine.Empty();
            // Loads letter A's content JSON from Resources and takes its lyrics part.
            MusicVideoLyrics lyrics = JsonConvert.DeserializeObject<MusicVideoContentInfo>(Resources.Load<TextAsset>("VideoJson/AtoZ/Letter A").text).m_lyrics;
            Assert.Equal("<color=#FFFFFF>Alan ate an apple, and awesome it did taste.</color> ", lyrics.GetLyrics(0.5f));
            Assert.Equal("<color=#FFFFFF>Ava ate an apricot, and not a bite did waste.</color> ", lyrics.GetLyrics(1f));
            // A time before the first line gives an empty string.
            Assert.Equal("", lyrics.GetLyrics(-1f));
        }
    }
}
