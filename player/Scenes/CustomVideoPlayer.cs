// The music-video player's scene stand-in ("CustomVideoPlayer"): CustomVideoPlayerController with its scene
// content, on an Animator whose intro ends in the OnIntroMidPoint event that starts the video. And the player it
// drives, which the boot scene keeps under its persistent object (VideoController's canvas): the video surface (a tap
// collapses or expands the controls), the controls bar with play/pause, the scrubber, the elapsed and total time and
// the lyrics button, the collapsed watermark, the lyrics panel, and the back (also the back key) and favourite buttons.
using System.Collections.Generic;
using BribeRex.Utility.V1;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("CustomVideoPlayer", BehindCheck = true)]
        static void CustomVideoPlayer()
        {
            GameObject go = Build.Obj("CustomVideoPlayer", null, typeof(Canvas));
            go.SetActive(false);
            go.AddComponent<Animator>();
            UnityStandIn.AnimationEvents.Add(go, "", "OnIntroMidPoint", 0.5f);
            go.AddComponent<CustomVideoPlayerController>().m_sceneContent = Build.Obj("SceneContent", go.transform);
            go.SetActive(true);
        }

        /// <summary>The player's canvas under the boot scene's persistent object, hidden until a video loads.</summary>
        static void VideoPlayer(VideoController player)
        {
            GameObject canvas = Build.Obj("VideoCanvas", player.transform, typeof(Canvas));
            player.videoCanvas = canvas.GetComponent<Canvas>();
            GameObject video = Build.Obj("Video", canvas.transform, typeof(MediaPlayerCtrl), typeof(RawImage), typeof(Button));
            player.videoCtrl = video.GetComponent<MediaPlayerCtrl>();
            video.GetComponent<Button>().onClick.AddListener(player.ToggleUIState);
            player.localLerpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

            player.lyricsUIBG = Build.Add<Image>("LyricsPanel", canvas.transform);
            player.videoLyrics = Build.Add<Text>("LyricsText", player.lyricsUIBG.transform);
            player.lyricsUIBG.gameObject.SetActive(false);

            player.videoControlsBG = Build.Add<Image>("ControlsBar", canvas.transform);
            player.controlsBGHeightMax = 160f;
            player.controlsBGHeightMin = 60f;
            player.playerControls = Build.Obj("PlayerControls", player.videoControlsBG.transform, typeof(CanvasGroup));
            player.activeControlsGroups = new List<CanvasGroup> { player.playerControls.GetComponent<CanvasGroup>() };
            Transform controls = player.playerControls.transform;
            player.playPauseButton = Build.Add<Image>("PlayPauseButton", controls);
            player.playPauseButton.gameObject.AddComponent<Button>().onClick.AddListener(player.OnPlayToggle);
            player.spritePlay = Blank.Sprite("play");
            player.spritePause = Blank.Sprite("pause");
            player.videoScrubber = Build.Add<Slider>("Scrubber", controls);
            EventTrigger.Entry press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            press.callback.AddListener(data => player.MoveScrubber());
            player.videoScrubber.gameObject.AddComponent<EventTrigger>().triggers.Add(press);
            player.timeElapsedText = Build.Add<Text>("TimeElapsed", controls);
            player.timeTotalText = Build.Add<Text>("TimeTotal", controls);
            player.lyricsButton = Build.Add<Image>("LyricsButton", controls);
            player.lyricsButton.gameObject.AddComponent<Button>().onClick.AddListener(player.ToggleLyricsUIState);
            player.passiveControlsGroup = new List<CanvasGroup> { Build.Add<CanvasGroup>("Watermark", player.videoControlsBG.transform) };
            player.passiveControlsGroup[0].gameObject.SetActive(false);

            player.hudControls = Build.Obj("Hud", canvas.transform);
            player.backButton = Build.Add<DefaultButton>("BackButton", player.hudControls.transform);
            player.backButton.m_handleBack = true;
            player.favoriteButton = Favorite("FavoriteButton", player.hudControls.transform);
            canvas.SetActive(false);
        }

        /// <summary>A favourite toggle: its Animator shows the IsActive state.</summary>
        static FavoriteButton Favorite(string name, Transform parent)
        {
            return Build.Obj(name, parent, typeof(Image), typeof(Animator), typeof(FavoriteButton)).GetComponent<FavoriteButton>();
        }
    }
}
