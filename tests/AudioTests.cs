// The audio jobs: the audio player's test scene, Sound2D on its mixer group, the audio rules (and the page's own
// on the non-member page), the download queue, release by tag, localized audio and counting from the backend
// stand-in, the legacy audio player, and the puzzle narration with its highlighted caption word.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Audio;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Puzzles.V1.Audio;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.WebServices.V1;
using UnityEngine;
using UnityEngine.Events;
using UnityStandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own engine state through Engine.Start or Engine.Empty and drives frames
    /// through Host, so sounds, rules and singletons from one test do not reach the next;
    /// assertions read the player's state, the scene's AudioSource objects and the lines Host has
    /// collected.
    /// </summary>
    public class AudioTests
    {
        /// <summary>
        /// Every sound built in these tests plays this one clip, so waits such as the 1.2 s for a
        /// play-once sound depend on its length.
        /// </summary>
        const string Clip = Player.Scenes.TestClip;

        /// <summary>
        /// Resets the engine to an empty scene and puts the channel controller and the player on
        /// one object; the mixer group checks later reach the channel controller through
        /// Sound2dChannelController.instance, so it has to exist.
        /// </summary>
        static UnityAudioPlayerController Controller()
        {
            Engine.Empty();
            GameObject go = new GameObject("audio");
            go.AddComponent<Sound2dChannelController>();
            return go.AddComponent<UnityAudioPlayerController>();
        }

        static SoundConfigParamObject Sound(string id, AudioGroupType group, string tag = null)
        {
            // Play on awake is off, so preloading only loads the clip and each test chooses when
            // it starts.
            return new SoundConfigParamObject(Clip, id, tag, isPlayOnAwake: false, groupType: group);
        }

        static void Preload(UnityAudioPlayerController player, params SoundConfigParamObject[] configs)
        {
            foreach (SoundConfigParamObject config in configs) player.PreloadSound(config);
            // Waits up to 2 seconds of host time until every config reports ready; a slow or
            // failed load fails the test here rather than in a later play assertion.
            Assert.True(Host.RunUntil(() => configs.All(c => player.IsSoundReady(c.m_uniqueId)), 2f));
            Host.Frame();
        }

        static AudioSource Source(string id)
        {
            // Each Sound2D object is named with the "[~Sound2D] " prefix and the sound id; when no
            // such object exists GameObject.Find returns null and the GetComponent call throws, so
            // callers only ask for sounds known to be loaded.
            return GameObject.Find("[~Sound2D] " + id).GetComponent<AudioSource>();
        }

        [Fact]
        public void TestSceneLoadsPlaysPausesAndFinishesItsSound()
        {
            // The scene's own buttons drive its "moi" sound; the taps below find them by name.
            Engine.Start("TestUnityAudio");
            UnityAudioPlayerController player = UnityAudioPlayerController.instance;
            HostInput.Tap("TestWasLoadedCallback");
            Host.RunFrames(4);
            // After loading, the sound is ready but not yet started.
            Assert.True(player.IsSoundReady("moi"));
            Assert.False(player.IsPlaying("moi"));
            // The first tap of this button starts the sound; after the pause, the second tap lets
            // it run to its end, which the scene reports as the log line checked below.
            HostInput.Tap("TestFinishedPlayingCallback");
            Host.RunFrames(3);
            Assert.True(player.IsPlaying("moi"));
            HostInput.Tap("PauseButton");
            Host.RunSeconds(1.5f);
            Assert.True(player.IsPaused("moi"));
            HostInput.Tap("TestFinishedPlayingCallback");
            Host.RunSeconds(1.5f);
            Assert.Contains("Sound finished playingm, soundUniqueID = moi", Host.Lines);
            HostInput.Tap("TestPlaylist");
            Host.RunSeconds(1.5f);
            // A playlist plays its sounds one after another: the first is playing while the second
            // has not started, and the success line follows within three more seconds.
            Assert.True(player.IsPlaying("UAPC-Playlist0Sound1") && !player.IsPlaying("UAPC-Playlist0Sound2"));
            Assert.True(Host.RunUntil(() => Host.Lines.Contains("Success playing playlist"), 3f));
            Assert.Equal(0, Host.ExceptionCount);
        }

        [Fact]
        public void Sound2DPlaysOnItsGroupCallsBackAndGoesAfterPlayingOnce()
        {
            UnityAudioPlayerController player = Controller();
            string finished = null, stopped = null;
            // "once" is destroyed after playing and reports its id through the finished callback;
            // "held" reports through the stopped callback instead.
            player.PlaySound(new SoundConfigParamObject(Clip, "once", destroyAfterPlaying: true, groupType: AudioGroupType.EFFECT_AUDIO,
                finishedPlayingCallback: id => finished = id));
            player.PlaySound(new SoundConfigParamObject(Clip, "held", groupType: AudioGroupType.BGM, stoppedPlayingCallback: id => stopped = id));
            Assert.True(Host.RunUntil(() => player.IsPlaying("once") && player.IsPlaying("held"), 0.5f));
            // Effect sounds are routed to the mixer group named effect_audio.
            Assert.Equal("effect_audio", Source("once").outputAudioMixerGroup.name);
            player.StopSound("held");
            // The stopped callback fires within the StopSound call itself, with no frame run in
            // between.
            Assert.Equal("held", stopped);
            // After 1.2 s the play-once clip has ended: its callback gave "once" and its object is
            // gone, while the stopped "held" sound stays loaded and can play again.
            Host.RunSeconds(1.2f);
            Assert.Equal("once", finished);
            Assert.Null(GameObject.Find("[~Sound2D] once"));
            Assert.True(player.IsSoundReady("held"));

            Sound2dChannelController channels = Sound2dChannelController.instance;
            channels.ChangeAudioGroupVolume(AudioGroupType.EFFECT_AUDIO, 0.5f);
            // A linear volume of 0.5 reads back as -30 dB on the group, compared to three decimal
            // places.
            Assert.Equal(-30f, channels.GetAudioGroupVolume(AudioGroupType.EFFECT_AUDIO), 3);
            channels.ChangeAudioGroupVolumeDb(AudioGroupType.EFFECT_AUDIO, 40f);
            // A request of 40 dB reads back as 20, so the group does not keep the value as given.
            Assert.Equal(20f, channels.GetAudioGroupVolume(AudioGroupType.EFFECT_AUDIO));
        }

        [Fact]
        public void DefaultRulesStopPreventDuckAndLoop()
        {
            UnityAudioPlayerController player = Controller();
            // One sound for each group the default rules treat differently.
            SoundConfigParamObject bg = Sound("bg", AudioGroupType.BACKGROUND_AUDIO), roll = Sound("roll", AudioGroupType.ROLLOVER_AUDIO),
                first = Sound("first", AudioGroupType.CONTENT_AUDIO), second = Sound("second", AudioGroupType.CONTENT_AUDIO),
                fx = Sound("fx", AudioGroupType.EFFECT_AUDIO);
            Preload(player, bg, roll, first, second, fx);
            player.PlaySound(bg);
            // Background audio is set to loop when it plays.
            Assert.True(Source("bg").loop);
            player.PlaySound(roll);
            player.PlaySound(first);
            // Starting content audio stops the rollover sound that was playing.
            Assert.False(player.IsPlaying("roll"));
            player.PlaySound(roll);
            // And a rollover cannot start while content plays.
            Assert.False(player.IsPlaying("roll"));
            player.PlaySound(second);
            // A second content sound replaces the first, while background audio keeps playing.
            Assert.False(player.IsPlaying("first"));
            Assert.True(player.IsPlaying("second") && player.IsPlaying("bg"));
            // The effect is played at half time scale, stopped and played again, and the time
            // scale is restored before the asserts: the source keeps pitch 0.5 from when it
            // started, and volume 0.5 because default rules duck effects while content plays.
            Time.timeScale = 0.5f;
            player.PlaySound(fx);
            player.StopSound("fx");
            player.PlaySound(fx);
            Time.timeScale = 1f;
            Assert.Equal(0.5f, Source("fx").volume);
            Assert.Equal(0.5f, Source("fx").pitch);
        }

        [Fact]
        public void RulesFollowRuleChangesChannelsAppPauseAndSceneChanges()
        {
            UnityAudioPlayerController player = Controller();
            SoundConfigParamObject content = Sound("content", AudioGroupType.CONTENT_AUDIO), fx = Sound("fx", AudioGroupType.EFFECT_AUDIO),
                music = Sound("music", AudioGroupType.BACKGROUND_AUDIO);
            // Marked to survive a scene load, which the check after LoadSceneSC relies on.
            music.m_isPlayedThroughSceneLoad = true;
            Preload(player, content, fx, music);
            player.PlaySound(content);
            player.PlaySound(fx);
            player.PlaySound(music);
            // The webview rule set, sent through the Transmitter, takes effect at once: the effect
            // sound is no longer ducked while content plays, unlike the 0.5 volume under default
            // rules.
            Transmitter.instance.Send(new ChangeAudioRulesSC(new WebviewAudioRules()));
            Assert.Equal(1f, Source("fx").volume);

            player.ToggleChannelAudio(AudioGroupType.CONTENT_AUDIO);
            // Switching the content channel off stops its sound and reports the channel off; plays
            // are refused until it is switched on again below.
            Assert.False(player.IsPlaying("content") || player.GetChannelAudioState(AudioGroupType.CONTENT_AUDIO));
            player.PlaySound(content);
            Assert.False(player.IsPlaying("content"));
            player.ToggleChannelAudio(AudioGroupType.CONTENT_AUDIO);

            Host.Broadcast("OnApplicationPause", true, true);
            // Pausing the application pauses every playing sound, and resuming plays them again.
            Assert.True(player.IsPaused("fx") && player.IsPaused("music"));
            Host.Broadcast("OnApplicationPause", false, true);
            Assert.True(player.IsPlaying("fx") && player.IsPlaying("music"));

            // After a scene load only the sound marked to play through it remains; the effect
            // sound is unloaded, so the plays below load it again, hence the waits.
            Transmitter.instance.Send(new LoadSceneSC("Next", null));
            Host.Frame();
            Assert.True(player.IsPlaying("music"));
            Assert.False(player.IsSoundReady("fx"));
            player.PlaySound(content);
            Assert.True(Host.RunUntil(() => player.IsPlaying("content"), 0.5f));
            player.PlaySound(fx);
            Assert.True(Host.RunUntil(() => player.IsPlaying("fx"), 0.5f));
            // Rules are back to defaults after the scene load: the effect is ducked again while
            // content plays.
            Assert.Equal(0.5f, Source("fx").volume);

            Transmitter.instance.Send(new ChangeAudioRulesSC(new WebviewAudioRules()));
            SoundConfigParamObject roll = Sound("roll", AudioGroupType.ROLLOVER_AUDIO);
            Preload(player, roll);
            player.PlaySound(roll);
            // Under webview rules a rollover plays alongside content.
            Assert.True(player.IsPlaying("roll"));
            Transmitter.instance.Send(new ChangeAudioRulesSC(new DefaultAudioRules()));
            // Switching back to default rules stops the rollover at once, since those rules allow
            // none during content.
            Assert.False(player.IsPlaying("roll"));
            Assert.Equal(0, Host.ExceptionCount);
        }

        [Fact]
        public void TheNonMemberPageKeepsThePagesRulesSoItsContentSoundsPlayTogether()
        {
            // The backend serves both the page and the clip; disposing it at the end of the using
            // block stops it.
            using (Server.Backend server = Backend.Start())
            {
                Routes.Boot(server, Routes.NewData());
                // Boot runs through the real scenes until the webview shows the non-member home
                // page, which can take up to 15 s of host time.
                Assert.True(Host.RunUntil(() => UnityWebviewController.instance != null && UnityWebviewController.instance.m_Webview != null &&
                    UnityWebviewController.instance.m_Webview.currentUrl.Contains("/html5/nonmember/home"), 15f));
                UnityAudioPlayerController player = UnityAudioPlayerController.instance;
                foreach (string id in new[] { "1", "2" })
                {
                    // Each message mirrors the page's addSound call with a content clip from the
                    // backend's CDN; the id goes out as a JSON number and is read back as the
                    // string "1" or "2".
                    UniWebView.HostDeliverMessage("uniwebview://{\"action\":\"addSound\",\"audioPath\":\"" + server.Uri +
                        "cdn/audio/ClassroomMain/en-US/SpeakEnglish_CN2.wav\",\"soundId\":" + id + ",\"type\":\"content\"}");
                    Assert.True(Host.RunUntil(() => player.IsSoundReady(id), 5f));
                    UniWebView.HostDeliverMessage("uniwebview://{\"action\":\"play\",\"playerId\":" + id + "}");
                    Assert.True(Host.RunUntil(() => player.IsPlaying(id), 0.5f));
                }
                // The first content sound still plays after the second started, which default
                // rules would have stopped, so the page's own rules are in force.
                Assert.True(player.IsPlaying("1"));
            }
        }

        [Fact]
        public void QueueFillsEverySlotAndReleaseByTagKeepsPlayingAndKeptSounds()
        {
            UnityAudioPlayerController player = Controller();
            // Eight copies of the test clip in persistent data, loaded through file URLs, give the
            // queue more requests than it takes at once.
            string dir = Path.Combine(Application.persistentDataPath, "clips");
            Directory.CreateDirectory(dir);
            int loaded = 0;
            for (int i = 0; i < 8; i++)
            {
                string file = Path.Combine(dir, i + ".wav");
                File.Copy(Path.Combine(Application.dataPath, "Resources", Clip + ".wav"), file);
                player.PreloadSound(new SoundConfigParamObject("file://" + file, "q" + i, isPlayOnAwake: false), (ok, id) => loaded++);
            }
            Assert.True(Host.RunUntil(() => loaded > 0, 1f));
            // The first callbacks arrive together: the test waits for any and expects exactly five
            // of the eight, the number of requests the queue loads in one round.
            Assert.Equal(5, loaded);

            // Three sounds share tag "a": one plain, one kept alive, one that will be playing;
            // "other" carries tag "b".
            SoundConfigParamObject kept = Sound("kept", AudioGroupType.EFFECT_AUDIO, "a"), playing = Sound("playing", AudioGroupType.BGM, "a");
            kept.m_isKeepAlive = true;
            Preload(player, Sound("dropped", AudioGroupType.EFFECT_AUDIO, "a"), kept, playing, Sound("other", AudioGroupType.EFFECT_AUDIO, "b"));
            player.PlaySound(playing);
            player.ReleaseByTag("a");
            // Releasing tag "a" unloads only the plain sound; the kept-alive, the playing and the
            // differently tagged sounds stay ready.
            Assert.False(player.IsSoundReady("dropped"));
            Assert.True(player.IsSoundReady("kept") && player.IsSoundReady("playing") && player.IsSoundReady("other"));
        }

        /// <summary>
        /// Starts the web services and waits up to 5 s for the resource payload; the counting and
        /// legacy player tests call it before they ask for CDN paths.
        /// </summary>
        static WebServicesWrapper Services()
        {
            WebServicesWrapper wrapper = new GameObject("services").AddComponent<WebServicesWrapper>();
            wrapper.Initialize();
            Assert.True(Host.RunUntil(() => wrapper.resourcePayload != null, 5f));
            return wrapper;
        }

        [Fact]
        public void LocalizedTesterPlaysTheCurrentLanguageOrFallsBackToEnglish()
        {
            using (Backend.Start())
            {
                // The tester scene's buttons are found by path under PLAY and STOP.
                Engine.Start("UnityAudioPlayerLocalizedTester");
                UnityAudioPlayerController player = UnityAudioPlayerController.instance;
                HostInput.Tap("PLAY/SpeakEnglish_zh_CN");
                // The sound id joins clip name, module and language, so the id alone shows which
                // language was loaded.
                Assert.True(Host.RunUntil(() => player.IsPlaying("SpeakEnglish_CN2_ClassroomMain_zh-CN"), 5f));
                // The zh-CN clip lasts 1.5 s, compared to three decimal places.
                Assert.Equal(1.5f, player.GetTimeDuration("SpeakEnglish_CN2_ClassroomMain_zh-CN"), 3);
                HostInput.Tap("PLAY/November_zh_CN");
                // For November the test expects the en-US id: the English clip is played when the
                // current language has none.
                Assert.True(Host.RunUntil(() => player.IsPlaying("month_november_ClassroomMain_en-US"), 5f));
                HostInput.Tap("STOP/November_zh_CN");
                // Three frames are given for the stop to take effect.
                Host.RunFrames(3);
                Assert.False(player.IsPlaying("month_november_ClassroomMain_en-US"));
                Assert.Equal(0, Host.ExceptionCount);
            }
        }

        [Fact]
        public void CountingSpeaksMillionsThousandsAndHundredsWithTheirKeysFromTheCdn()
        {
            UnityAudioPlayerController player = Controller();
            using (Server.Backend server = Backend.Start())
            {
                Services();
                Counting counting = new GameObject("counting").AddComponent<Counting>();
                string cdn = server.Uri + "cdn/audio/counting/";
                // Turns the clip list for a number into a readable line: each clip's CDN path
                // without the CDN prefix and the .mp3 suffix, or "?" for a clip without a path.
                Func<int, bool, string> spoken = (n, daily) => string.Join(" ", counting.GetOrderedNumber(n, daily)
                    .Select(c => c.m_pathToClip == null ? "?" : c.m_pathToClip.Replace(cdn, "").Replace(".mp3", "")));
                // Waits until zero resolves to the key "0", that is until the keys have arrived
                // from the CDN.
                Assert.True(Host.RunUntil(() => spoken(0, false) == "0", 5f));
                // With the daily flag, 2,345,021 splits into 2 million, 345 thousand and 21; 345
                // is spoken as 300 then 45, the numbers take their "t" keys and the words appear
                // as million1 and thousand.
                Assert.Equal("2t million1 300t 45t thousand 21t", spoken(2345021, true));
                // Without the flag, 1,110 is 1 thousand, then 100 and 10, with plain keys.
                Assert.Equal("1 thousand 100 10", spoken(1110, false));
                bool? played = null;
                // The same clip list plays as a playlist and reports success through the callback.
                player.PlayPlaylist(counting.GetOrderedNumber(1110, false), ok => played = ok);
                Assert.True(Host.RunUntil(() => played != null, 5f));
                Assert.True(played);
            }
        }

        [Fact]
        public void LegacyPlayerPlaysWebSoundsAndSkipsOnesThatFailToLoad()
        {
            // The legacy player needs no scene, only the engine and the services below.
            Engine.Empty();
            using (Backend.Start())
            {
                Services();
                AudioPlayerController player = new GameObject("legacy").AddComponent<AudioPlayerController>();
                bool started = false, finished = false, failed = false;
                // A real clip with started and finished callbacks and a missing one with only a
                // failure callback; the wait needs both the start and the failure.
                player.AddSound("word", "audio/ClassroomMain/en-US/month_november.wav", true, true, false, s => started = true, null, null, () => finished = true);
                player.AddSound("missing", "audio/none.wav", true, true, false, null, null, s => failed = true);
                Assert.True(Host.RunUntil(() => started && failed, 5f));
                // Playing the same path lets the finished callback fire within a second.
                player.PlayOrLoadAndPlay("audio/ClassroomMain/en-US/month_november.wav");
                Assert.True(Host.RunUntil(() => finished, 1f));
                player.PlayWebMapSound("word");
                Assert.Contains(player.GetComponents<AudioSource>(), a => a.isPlaying);
                Transmitter.instance.Send(new LoadSceneSC("Next", null));
                // A scene load stops every AudioSource on the player's object.
                Assert.DoesNotContain(player.GetComponents<AudioSource>(), a => a.isPlaying);
                Assert.Equal(0, Host.ExceptionCount);
            }
        }

        [Fact]
        public void NarrationHighlightsOneMoreWordAtEachTimestamp()
        {
            Engine.Empty();
            GameObject go = new GameObject("narration");
            CaptionText caption = go.AddComponent<CaptionText>();
            // Four words with "b" twice, lit in red; the flag is off, so earlier words stay lit.
            caption.InitializeCaptionText("a b ab b", false, Color.red, new Font("caption"));
            AudioData narration = go.AddComponent<AudioData>();
            // 3 × 44100 samples at 44100 Hz on one channel make a 3 s clip, with timestamps at
            // 0.5, 1 and 1.5 s.
            narration.InitializeAudioData(AudioClip.Create("narration", 3 * 44100, 1, 44100, false), caption,
                new List<float> { 0.5f, 1f, 1.5f }, new List<UnityEvent>());
            int fired = 0;
            // One event per timestamp, each counting a passed timestamp.
            for (int i = 0; i < 3; i++) narration.AddTimestampEvent(() => fired++);
            Host.RunSeconds(1.2f);
            const string on = "<color=#ff0000ff>";
            Assert.Equal(2, fired);
            // At 1.2 s two timestamps have passed and three words are lit: one more lit word than
            // timestamps passed, the first word being lit before any timestamp.
            Assert.Equal(on + "a</color> " + on + "b</color> " + on + "ab</color> b", go.GetComponent<TextMesh>().text);
            Host.RunSeconds(0.5f);
            // After 1.7 s all three timestamps have passed and all four words are lit.
            Assert.Equal(on + "a</color> " + on + "b</color> " + on + "ab</color> " + on + "b</color>", go.GetComponent<TextMesh>().text);
            caption.Previous();
            caption.SkipTo(3);
            Host.Frame();
            // Stepping back then skipping to index 3, the second "b", leaves "ab" unlit and lights
            // the last word rather than the first "b".
            Assert.Equal(on + "a</color> " + on + "b</color> ab " + on + "b</color>", go.GetComponent<TextMesh>().text);
        }

        [Fact]
        public void CaptionSkipsAndStepsBackToTheRightOccurrence()
        {
            Engine.Empty();
            CaptionText kept = new GameObject("kept").AddComponent<CaptionText>(), moving = new GameObject("moving").AddComponent<CaptionText>();
            kept.InitializeCaptionText("a b ab b", false, Color.red, new Font("caption"));
            // Same text with the flag on, where only the current word is lit.
            moving.InitializeCaptionText("a b ab b", true, Color.red, new Font("caption"));
            CaptionText dash = new GameObject("dash").AddComponent<CaptionText>();
            // A caption whose last word is a dash.
            dash.InitializeCaptionText("go -", false, Color.red, new Font("caption"));
            // One frame so the captions finish their setup before they are stepped.
            Host.Frame();
            for (int i = 0; i < 3; i++) kept.Next();
            // Three steps forward and one back leave three words lit on the kept caption, which
            // started with one.
            kept.Previous();
            moving.SkipTo(3);
            Host.Frame();
            const string on = "<color=#ff0000ff>";
            // Skipping to index 3 lights only the second "b", not the "b" at index 1.
            Assert.Equal("a b ab " + on + "b</color>", moving.GetComponent<TextMesh>().text);
            moving.Previous();
            Host.Frame();
            // Stepping back lights "ab" alone.
            Assert.Equal("a b " + on + "ab</color> b", moving.GetComponent<TextMesh>().text);
            Assert.Equal(on + "a</color> " + on + "b</color> " + on + "ab</color> b", kept.GetComponent<TextMesh>().text);
            // The dash after the first word is left unlit.
            Assert.Equal(on + "go</color> -", dash.GetComponent<TextMesh>().text);
        }
    }
}
