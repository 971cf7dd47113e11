// The UnityAudioPlayerLocalizedTester scene stand-in: the audio player with its channels, the localized audio
// player, the translation manager and the web services, and one tester for each of its function types
// (PRELOAD, PLAY, PLAY_BY_ID, STOP, PAUSE), each with a button for each of its public tests
// ("PLAY/SpeakEnglish_zh_CN"). The scene stands where the app's start leaves the web services: in its first
// frame AppData's config is loaded (unless it is) and the wrapper asks the backend stand-in for the resource
// enumerate, whose reply (ResourceEnumerateSC) makes the localized player fetch its maps.
using System;
using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.WebServices.V1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        static readonly string[] LocalizedTests = { "SpeakEnglish_en_US", "SpeakEnglish_zh_CN", "November_en_US", "November_zh_CN" };

        [Scene("UnityAudioPlayerLocalizedTester")]
        static void UnityAudioPlayerLocalizedTesterScene()
        {
            Build.Obj("Services", null, typeof(Transmitter), typeof(WebServicesWrapper), typeof(TranslationManager),
                typeof(Sound2dChannelController), typeof(UnityAudioPlayerController), typeof(UnityAudioPlayerLocalized));
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas));
            foreach (UnityAudioPlayerLocalizedTester.AudioFunctionType type in Enum.GetValues(typeof(UnityAudioPlayerLocalizedTester.AudioFunctionType)))
            {
                UnityAudioPlayerLocalizedTester tester = Build.Add<UnityAudioPlayerLocalizedTester>(type.ToString(), canvas.transform);
                tester.type = type;
                foreach (string test in LocalizedTests)
                {
                    Button button = Build.Add<Button>(test, tester.transform);
                    button.onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), tester, test));
                }
            }
            UnityStandIn.Host.RunOnMainThread(() =>
            {
                if (!AppData.IsConfigLoaded) AppData.LoadLocalConfigFile();
                WebServicesWrapper.instance.Initialize();
            });
        }
    }
}
