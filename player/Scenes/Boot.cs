// The app's boot scene stand-in ("AppInit"): the persistent manager object with the services the start
// finds (the web-services wrapper, connectivity and session managers, the popup and kill-switch handlers,
// what PersistentManager requires, the network wrapper, error handler, asset storage, font restorer,
// memory manager, the updaters run after server init and login, the parent gate the web pages open, the
// pages' video activity player, the Adjust event sender, the activity event reporter and the video player's
// canvas, see CustomVideoPlayer.cs),
// the offline popup under it, the audio player with its channels controller,
// the container of kept-alive scenes, AppInitController with its loading screen and splash video,
// "BlackScreen", the transition manager and the thumbnail store (a blank thumbnail and voice clip for each
// video of the catalogue). As a Unity scene names its scripts, classes are named here: one that is not in
// the build yet is a missing script, skipped with Unity's warning, and its fields are set by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene(Program.BootScene)]
        static void AppInit()
        {
            GameObject persistent = Scripts("PersistentManager", null, "CYDAVIK.Core.Synapse.V1.Transmitter", "ConstellationWebServicesWrapper", "CYDAVIK.Analytics.V1.AnalyticsReceiver",
                "ConstellationConnectivityManager", "ConstellationSessionManager", "CYDAVIK.WebServices.V1.MWSDataCache", "CYDAVIK.UI.V1.MobilePluginControl",
                "CYDAVIK.DalneTia.Popups.PopupsController", "CYDAVIK.ResourceEnumerate.KillSwitchController", "BackButtonManager",
                "CYDAVIK.DalneTia.UserData.UserDataManager", "CYDAVIK.WebServices.V1.Network.NetworkWrapper", "CYDAVIK.Error.V1.ErrorHandler",
                "CYDAVIK.Assets.V2.BundleStorage", "CYDAVIK.Fonts.V1.RuntimeFontRestorer", "CYDAVIK.Memory.V1.MemoryManager",
                "CYDAVIK.Assets.V2.BundleStorageUpdater", "CYDAVIK.Assets.V2.AssetStorageUpdater",
                "CYDAVIK.DalneTia.Webview.Components.ConstellationAppCallParser", "CYDAVIK.DalneTia.Webview.Components.VideoActivityPlayer",
                "BribeRex.Helpers.V1.ActivityEventManager", "PersistentManager");
            VideoPlayer(persistent.GetComponent<VideoController>());
            Set(persistent, "WindowsManager", "m_defaultMessageWindowsInBuild", Resources.Load<GameObject>(MessageWindow));
            Set(persistent, "UnityWebviewController", "m_appCallParser", persistent.GetComponent("ConstellationAppCallParser"));
            Set(persistent, "ConstellationAppCallParser", "m_parentGateCodeController", ParentGate("ParentGate", Build.Obj("ParentGateCanvas", persistent.transform, typeof(Canvas)).transform));
            persistent.AddComponent<CYDAVIK.Adjust.V1.AdjustController>();
            Set(persistent, "WindowsManager", "m_windowsPrefabInBuild", new List<GameObject> { Resources.Load<GameObject>(TwoButtonWindow) });

            Scripts("UnityAudioPlayerController", null, "CYDAVIK.UnityAudio.V1.UnityAudioPlayerController", "CYDAVIK.UnityAudio.V1.Sound2dChannelController");
            Scripts("PersistentContainer", null, "CYDAVIK.Core.V1.Scenes.PersistentScenesContainer");

            GameObject offline = Scripts("OfflinePopup", persistent.transform, "OfflinePopupHandler");
            offline.AddComponent<Canvas>();
            BasicDialogController dialog = Dialog("OfflineDialog", offline.transform, "You are offline", "Please connect to the internet and try again.", "Retry");
            Set(offline, "OfflinePopupHandler", "m_offlineDialog", dialog);
            Button retry = dialog.transform.Find("Popup/button-accept").GetComponent<Button>();
            retry.onClick.RemoveAllListeners();
            Tapped(retry.transform, offline, "RetryConnection");

            GameObject init = Scripts("AppInitController", null, "AppInitController");
            GameObject loading = Build.Obj("LoadingScreen", null, typeof(Canvas));
            Build.Add<Text>("LoadingText", loading.transform).text = "Loading...";
            loading.SetActive(false);
            GameObject video = Build.Obj("SplashVideo", null, typeof(Canvas), typeof(MediaPlayerCtrl), typeof(RawImage), typeof(Button));
            video.GetComponent<Canvas>().enabled = false;
            Tapped(video.transform, init, "AttemptToSkipVideo");
            Set(init, "AppInitController", "m_loadingScreen", loading);
            Set(init, "AppInitController", "m_splashVideo", video);
            Set(init, "AppInitController", "m_mediaPlayerController", video.GetComponent<MediaPlayerCtrl>());
            Set(init, "AppInitController", "m_splashVideoOverlays", Build.Add<Canvas>("SplashVideoOverlays"));
            Build.Obj("BlackScreen", null, typeof(Canvas));

            GameObject transition = Scripts("TransitionManager", null, "BribeRex.Utility.V1.TransitionManager");
            transition.AddComponent<Canvas>().worldCamera = Build.Add<Camera>("TransitionCamera", transition.transform);
            Build.Obj("TransitionPlaceholder", transition.transform, typeof(RawImage), typeof(TransitionPlaceholder));

            VideoContentAssetManager thumbnails = Build.Add<VideoContentAssetManager>("VideoContentAssetManager");
            thumbnails.sprites = new List<Sprite>();
            thumbnails.audioClips = new List<AudioClip>();
            foreach (VideoContent.VideoCategory category in Enum.GetValues(typeof(VideoContent.VideoCategory)))
            {
                if (category == VideoContent.VideoCategory.FavoriteSongs) continue;
                foreach (VideoContent.Video v in VideoContent.GetCategoryVideos(category))
                {
                    string thumbnail = (string)typeof(VideoContent.Video).GetField("m_thumbnail", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(v);
                    thumbnails.sprites.Add(Blank.Sprite(thumbnail.Substring(thumbnail.LastIndexOf('/') + 1)));
                    thumbnails.audioClips.Add(Blank.Clip(System.IO.Path.GetFileName(v.lyricsPath), 1f));
                }
            }
        }

        /// <summary>A stand-in dialog as BasicDialogController finds its parts: "Popup" with header, body and the accept
        /// button, shown and hidden by its DialogAnimator.</summary>
        static BasicDialogController Dialog(string name, Transform parent, string title, string message, string button)
        {
            GameObject go = Build.Obj(name, parent);
            DialogAnimator animator = go.AddComponent<DialogAnimator>();
            Transform popup = Build.Obj("Popup", go.transform).transform;
            animator.m_panel = popup.gameObject;
            animator.m_fade = Build.Obj("Fade", go.transform, typeof(Image));
            Build.Add<Text>("text-header", popup).text = title;
            Build.Add<Text>("text-body", popup).text = message;
            Button accept = Build.Add<Button>("button-accept", popup);
            Build.Add<Text>("Text", accept.transform).text = button;
            go.SetActive(false);
            BasicDialogController dialog = go.AddComponent<BasicDialogController>();
            accept.onClick.AddListener(dialog.OnAccept);
            return dialog;
        }

        static Type Script(string name)
        {
            Type type = typeof(Transmitter).Assembly.GetType(name);
            if (type == null) Debug.LogWarning("The referenced script (" + name + ") on this Behaviour is missing!");
            return type;
        }

        /// <summary>An object with the named scripts that are in the build; their fields are set by the scene.</summary>
        static GameObject Scripts(string name, Transform parent, params string[] scripts)
        {
            GameObject go = Build.Obj(name, parent);
            foreach (string script in scripts)
            {
                Type type = Script(script);
                if (type != null) go.AddComponent(type);
            }
            return go;
        }

        /// <summary>Sets a serialized field of the object's component with that class name, when it is there.</summary>
        static void Set(GameObject go, string script, string field, object value)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c.GetType().Name != script) continue;
                c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
            }
        }

        /// <summary>The button's click calls the method on the target object, as a scene's persistent listener does.</summary>
        static void Tapped(Transform button, GameObject target, string method, object argument = null)
        {
            button.GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method, argument));
        }
    }
}
