// The TestUnityAudio scene stand-in (the audio player's test scene) and the audio controller prefab its
// TestUnityAudio component instantiates: the controller, the channel controller, the test's buttons and
// texts, its two sliders, and its clip paths (a blank clip in src/Resources, by path and as a file:// url).
using System.Collections.Generic;
using CYDAVIK.UnityAudio.V1;
using CYDAVIK.UnityAudio.V1.Tests;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        public const string TestClip = "TestUnityAudio/Moi";

        [Prefab("UnityAudioPlayerController")]
        static GameObject UnityAudioPlayerControllerPrefab()
        {
            return Build.Obj("UnityAudioPlayerController", null, typeof(UnityAudioPlayerController));
        }

        [Scene("TestUnityAudio")]
        static void TestUnityAudioScene()
        {
            Build.Add<Sound2dChannelController>("Sound2dChannelController");
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas));
            TestUnityAudio test = canvas.AddComponent<TestUnityAudio>();
            Build.Set(test, "m_pathToAudio", TestClip);
            Build.Set(test, "m_pathToAudioStreamed", "file://" + Application.dataPath + "/Resources/" + TestClip + ".wav");
            Build.Set(test, "m_playlist", new List<SoundConfigParamObject>
            {
                new SoundConfigParamObject(TestClip, isPlayOnAwake: false), new SoundConfigParamObject(TestClip, isPlayOnAwake: false),
                new SoundConfigParamObject(TestClip, isPlayOnAwake: false)
            });
            Build.Set(test, "m_audioControllerPrefab", Resources.Load<UnityAudioPlayerController>("UnityAudioPlayerController"));
            Build.Fill(test, 1);
            Slider decibels = Build.Add<Slider>("DecibelsSlider", canvas.transform);
            decibels.minValue = -80f;
            decibels.maxValue = 20f;
            decibels.onValueChanged.AddListener(test.OnSliderValueChangedDecibels);
            Build.Add<Slider>("ZeroOneSlider", canvas.transform).onValueChanged.AddListener(test.OnSliderValueChanged);
        }
    }
}
