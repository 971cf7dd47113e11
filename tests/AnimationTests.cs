// The animation scripts: the PSD marker components and their parameters, the legacy-Animation dialogs and pops,
// keyframe sequences, the countdown, the particles and the clouds, the default button's press and pop, the wide
// phone's animation override, run in game time by the Player's frame loop.
using System.Collections.Generic;
using System.Linq;
using BribeRex.AgeGateSwipe.V1;
using BribeRex.Utility.V1;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Mode = BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame.InterpolationMode;

namespace Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// The object is deactivated before T is added, so the test can set T's fields before the
        /// script is enabled.
        /// </summary>
        static T Inactive<T>(string name, params System.Type[] components) where T : Component
        {
            GameObject go = new GameObject(name, components);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Counts every Error line logged so far that contains the text. Host.Lines is not cleared
        /// here, so the counts add up over the test.
        /// </summary>
        static int Errors(string text) { return Host.Lines.Count(l => l.StartsWith("Error") && l.Contains(text)); }

        [Fact]
        public void MarkersParseTheirParametersAndAnimate()
        {
            Engine.Empty();
            // Game time has already passed before the markers are enabled, so their timing starts
            // from their own enabling and not from zero.
            Host.RunSeconds(1.1f);
            AlphaAnimate alpha = Inactive<AlphaAnimate>("Alpha", typeof(MeshRenderer));
            alpha.InitWithMarkerParams("0.5,1,0.2,1");
            Assert.Equal(new List<float> { 0.5f, 1f, 0.2f, 1f }, alpha.paramsListFloat);
            FrameAnimation frames = Inactive<FrameAnimation>("Frames", typeof(MeshRenderer));
            frames.InitWithMarkerParamsListFloat(new List<float> { 2, 2, 4, -1, 0 });
            Rotate spin = Inactive<Rotate>("Spin");
            spin.InitWithMarkerParams("90,90,0");
            Scale scale = Inactive<Scale>("Scale");
            scale.InitWithMarkerParams("2,3");
            foreach (MarkerFormPSD m in new MarkerFormPSD[] { alpha, frames, spin, scale }) m.gameObject.SetActive(true);
            Material sheet = frames.GetComponent<Renderer>().material;
            // An offset of (0, 0.5) and a scale of (0.5, 0.5) show a sheet cut in half both ways.
            // The frame offset then moves to (0, 0) after 0.55 s and back by 1 s.
            Assert.Equal((new Vector2(0f, 0.5f), new Vector2(0.5f, 0.5f)), (sheet.mainTextureOffset, sheet.mainTextureScale));
            // The alpha starts at the third parameter, 0.2.
            Assert.Equal(0.2f, alpha.GetComponent<Renderer>().material.color.a);
            Host.RunSeconds(0.55f);
            Assert.Equal(new Vector2(0f, 0f), sheet.mainTextureOffset);
            Host.RunSeconds(0.45f);
            Assert.Equal(0.2f + 0.8f * (31 / 30f - 0.5f), alpha.GetComponent<Renderer>().material.color.a, 3);
            Assert.Equal(new Vector2(0f, 0.5f), sheet.mainTextureOffset);
            Assert.Equal(90f, spin.transform.localEulerAngles.z, 0);
            Assert.Equal(new Vector3(2, 3, 1), scale.transform.localScale);
            Assert.Equal(0, Host.Lines.Count(l => l.StartsWith("Error")));

            // Counts are checked against the list given, a missing maximum (-1) allows any count, a bad number is 0.
            WaveR wave = Inactive<WaveR>("Wave");
            // Of these two set-ups, exactly one logs a set-up error.
            wave.InitWithMarkerParams("2,5");
            wave.InitWithMarkerParamsListFloat(new List<float> { 1 });
            Assert.Equal(1, Errors("WaveR: Can not set up parameter"));
            Move move = Inactive<Move>("Move");
            move.InitWithMarkerParams("1,0,1,10,20,0.5,30,40,x");
            Assert.Equal(0, Errors("Move: Can not set up parameter"));
            // Route points are read in threes after the first three values. The unparsable "x"
            // logs a parse error, becomes 0 and ends the second point.
            Assert.Equal(new List<Vector3> { new Vector3(10, 20, 0.5f), new Vector3(30, 40, 0) }, move.routePointZasTime);
            Assert.Equal(1, Errors("Can not parse s = x"));
            Seed seed = Inactive<Seed>("Seed");
            seed.InitWithMarkerParams("3,4");
            // Two values log a set-up error, yet seed still takes the first, 3.
            Assert.Equal((3, 1), (seed.seed, Errors("Seed: Can not set up parameter")));
            // A marker with fewer values than the minimum keeps the defaults of the missing ones.
            Move shortMove = Inactive<Move>("ShortMove");
            shortMove.InitWithMarkerParams("2");
            Assert.Equal((2f, 0), (shortMove.angularVelocity, shortMove.routePointZasTime.Count));
            MoveSpline shortSpline = Inactive<MoveSpline>("ShortSpline");
            shortSpline.InitWithMarkerParams("50,1");
            Assert.Equal((50f, 1f, 0), (shortSpline.velocity, shortSpline.angularVelocity, shortSpline.routePoint.Count));
        }

        [Fact]
        public void DialogSlidesInFadesItsBackdropAndHidesItself()
        {
            Engine.Empty();
            DialogAnimator dialog = Inactive<DialogAnimator>("Dialog", typeof(RectTransform));
            RectTransform panel = new GameObject("Panel", typeof(RectTransform)).GetComponent<RectTransform>();
            Image fade = new GameObject("Fade", typeof(Image)).GetComponent<Image>();
            panel.SetParent(dialog.transform, false);
            fade.transform.SetParent(dialog.transform, false);
            dialog.m_panel = panel.gameObject;
            dialog.m_fade = fade.gameObject;
            int done = 0;
            dialog.m_done.AddListener(() => done++);
            dialog.gameObject.SetActive(true);
            Host.Frame();
            // One frame after enabling, the panel starts below half a screen height under its rest
            // position.
            Assert.True(panel.anchoredPosition.y < -Screen.height * 0.5f);
            Host.RunSeconds(0.4f);
            Assert.Equal((0f, 0.33f), (panel.anchoredPosition.y, fade.color.a));
            // The second hide call while hiding adds no second m_done call, so done ends at 1.
            dialog.PlayHideAnimation();
            dialog.PlayHideAnimation();
            Host.RunSeconds(0.4f);
            Assert.Equal((false, 1, -Screen.height), (dialog.gameObject.activeSelf, done, (int)panel.anchoredPosition.y));
        }

        [Fact]
        public void WipePopCountdownParticlesAndCloudsRunInGameTime()
        {
            Engine.Empty();
            CircleWipe wipe = Inactive<CircleWipe>("Wipe", typeof(Image));
            wipe.m_animationComplete = new UnityEvent();
            int wiped = 0;
            wipe.m_animationComplete.AddListener(() => wiped++);
            MainMenuAnimalPopIn pop = Inactive<MainMenuAnimalPopIn>("Animal", typeof(RectTransform));
            pop.m_delay = 0.2f;
            pop.m_animationDone = new MainMenuAnimalPopIn.AnimationDoneEvent();
            GameObject popped = null;
            pop.m_animationDone.AddListener(go => popped = go);
            CountdownTimerController countdown = Inactive<CountdownTimerController>("Countdown", typeof(RectTransform));
            Image progress = new GameObject("Progress", typeof(Image)).GetComponent<Image>();
            Text label = new GameObject("Label", typeof(Text)).GetComponent<Text>();
            progress.transform.SetParent(countdown.transform, false);
            label.transform.SetParent(countdown.transform, false);
            ParticleAnimation particles = Inactive<ParticleAnimation>("Particles", typeof(RectTransform));
            particles.m_capacity = 4;
            particles.m_sprites = new[] { Player.Blank.Sprite("star") };
            particles.m_minimumVelocity = particles.m_maximumVelocity = 30f;
            foreach (Component c in new Component[] { wipe, pop, countdown, particles }) c.gameObject.SetActive(true);
            Host.Frame();
            particles.StartParticles(1f);
            Host.RunSeconds(0.1f);
            // With a 0.2 s delay, the pop has not grown yet at 0.1 s.
            Assert.InRange(pop.transform.localScale.y, 0f, 0.001f);
            Host.RunSeconds(0.7f);
            Assert.Equal((new Vector2(-1.5f, -1.5f), new Vector2(3f, 3f), 1), (((RectTransform)wipe.transform).anchorMin, ((RectTransform)wipe.transform).anchorMax, wiped));
            Assert.Equal((new Vector3(1f, 1f, 1f), pop.gameObject), (pop.transform.localScale, popped));
            int live = particles.GetComponentsInChildren<Image>().Length;
            // Four images, the capacity, are live after the particles start.
            Assert.Equal(4, live);
            Host.RunSeconds(2.2f);
            // Three seconds into the countdown the label reads 7 and the fill 0.7. While paused,
            // the label stays at 7.
            Assert.Equal("7", label.text);
            Assert.Equal(0.7f, progress.fillAmount, 1);
            countdown.m_paused = true;
            Host.RunSeconds(1f);
            Assert.Equal("7", label.text);

            // A cloud drifts one viewport width left, then comes back from the right, in world space under any parent.
            Camera cam = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
            cam.orthographic = true;
            cam.transform.position = new Vector3(0, 0, -10);
            Transform sky = new GameObject("Sky").transform;
            sky.position = new Vector3(2, 0, 0);
            sky.localScale = new Vector3(2, 2, 2);
            MainMenuCloudController cloud = Inactive<MainMenuCloudController>("Cloud");
            cloud.transform.SetParent(sky, false);
            // The cloud's world x starts at 2 + 0.5 × 2 = 3, from the sky's position and scale.
            cloud.transform.localPosition = new Vector3(0.5f, 0, 0);
            cloud.gameObject.SetActive(true);
            Host.RunSeconds(2.5f);
            Assert.Equal(3f - 0.5f * 2f * 5f * cam.aspect, cloud.transform.position.x, 1);
        }

        [Fact]
        public void KeyFramesInterpolateByModeLoopAndSignal()
        {
            Engine.Empty();
            AgeGateSwipeArrowController arrow = new GameObject("Arrow").AddComponent<AgeGateSwipeArrowController>();
            Host.RunFrames(39);
            Assert.Equal(1.025f, arrow.transform.localScale.x, 2);

            var expected = new Dictionary<Mode, float> { { Mode.Linear, 2.5f }, { Mode.EaseIn, 0.761f }, { Mode.EaseOut, 3.827f }, { Mode.EaseInOut, 1.464f }, { Mode.SCurve, 1.5625f } };
            foreach (var mode in expected)
            {
                var animation = new KeyFrameAnimation();
                // Three keyframes of 1 s each. The first goes from x 0 to 10 under the mode under
                // test, and the second carries the signal value 4. At 0.25 s, linear gives 10 ×
                // 0.25 = 2.5, and each other mode its own curve value.
                animation.AddKeyFrame(1f, mode.Key).Initialize(0, 0, 1, 1, 0, 1, 1, 1, 1);
                animation.AddKeyFrame(1f, 4, Mode.Linear).Initialize(10, 0, 1, 1, 0, 1, 1, 1, 1);
                animation.AddKeyFrame(1f, Mode.Linear).Initialize(10, 0, 1, 1, 0, 1, 1, 1, 1);
                KeyFrameAnimation.KeyFrame frame;
                Assert.True(animation.GetKeyframeAtTime(out frame, 0.25f));
                Assert.Equal(mode.Value, frame.x, 3);
                animation.Update(0.5f);
                Assert.Equal(0u, animation.signals);
                // This update crosses t = 1, into the second keyframe, so signals read 4.
                animation.Update(0.75f);
                Assert.Equal((4u, false), (animation.signals, animation.looped));
                // Time reaches 3.25 s, past the 3 s length. It wraps to 0.25 s, sets looped and
                // clears the signals.
                animation.Update(2f);
                Assert.Equal((0u, true, 0.25f), (animation.signals, animation.looped, animation.Time));
            }
        }
    
        [Fact]
        public void DefaultButtonPopsOnATapAndClicksOnceAsThePopEnds()
        {
            Engine.Empty();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            var clicks = new List<string>();
            var buttons = new List<DefaultButton>();
            foreach (string name in new[] { "Play", "Now", "Up" })
            {
                DefaultButton button = Inactive<DefaultButton>(name, typeof(RectTransform), typeof(Image));
                button.transform.SetParent(canvas, false);
                button.m_click = new UnityEvent();
                button.m_click.AddListener(() => clicks.Add(name));
                button.gameObject.SetActive(true);
                buttons.Add(button);
            }
            buttons[1].m_activationType = DefaultButton.ActivationType.TouchDown;
            buttons[2].m_activationType = DefaultButton.ActivationType.TouchUp;
            Host.Frame();
            Transform play = buttons[0].transform;
            var press = new PointerEventData(EventSystem.current);
            // A raw pointer down shrinks the button to 0.9 scale, and a pointer up brings it back
            // to 1.
            ExecuteEvents.Execute(play.gameObject, press, ExecuteEvents.pointerDownHandler);
            Host.RunSeconds(0.15f);
            Assert.Equal(0.9f, play.localScale.x, 2);
            ExecuteEvents.Execute(play.gameObject, press, ExecuteEvents.pointerUpHandler);
            Host.RunSeconds(0.3f);
            Assert.Equal(1f, play.localScale.x, 2);

            HostInput.Tap("Canvas/Play");
            Host.RunFrames(2);
            Host.RunSeconds(0.15f);
            Assert.InRange(play.localScale.x, 1.05f, 1.1f);
            // Mathf.Repeat(z + 180, 360) - 180 turns the 0 to 360 Euler angle into -180 to 180.
            // The tilt is then checked as 2 to 10 degrees either way.
            Assert.InRange(Mathf.Abs(Mathf.Repeat(play.localEulerAngles.z + 180f, 360f) - 180f), 2f, 10f);
            HostInput.Tap("Canvas/Play");
            Host.RunFrames(2);
            // A second tap during the pop adds no click. The single click comes as the pop ends,
            // with scale and angle reset.
            Assert.Empty(clicks);
            Host.RunSeconds(0.3f);
            Assert.Equal(new[] { "Play" }, clicks);
            Assert.Equal((1f, 0f), (play.localScale.x, Mathf.Repeat(play.localEulerAngles.z + 180f, 360f) - 180f));
            HostInput.Tap("Canvas/Now");
            // TouchDown clicks within a frame, and TouchUp within 0.3 s.
            Host.RunFrames(1);
            Assert.Equal(new[] { "Play", "Now" }, clicks);
            HostInput.Tap("Canvas/Up");
            Host.RunSeconds(0.3f);
            Assert.Equal(new[] { "Play", "Now", "Up" }, clicks);
        }

        [Fact]
        public void WidePhonesOverrideTheAnimatorsDummyClip()
        {
            Engine.Empty();
            AnimationClip wide = new AnimationClip { name = "HeaderWide" };
            var controllers = new List<RuntimeAnimatorController>();
            var sizes = new List<Vector2>();
            foreach (int width in new[] { 1024, 2436 })
            {
                // controllers gets two entries per width, before and after enabling. Entries 0 and
                // 1 are for 1024, and 2 and 3 for 2436.
                Screen.SetHostScreen(width, 1125, 458);
                iPhoneXAdjuster adjuster = Inactive<iPhoneXAdjuster>("Header", typeof(RectTransform), typeof(Animator));
                Animator animator = adjuster.GetComponent<Animator>();
                animator.runtimeAnimatorController = new RuntimeAnimatorController();
                controllers.Add(animator.runtimeAnimatorController);
                Player.Build.Set(adjuster, "_overrideAnimationClip", wide);
                var update = new iPhoneXScriptUpdate();
                foreach (var field in new (string, object)[] { ("_targetRectTransform", adjuster.transform), ("_updateSizeDelta", true), ("_newSizeDelta", new Vector2(300, 40)) })
                    typeof(iPhoneXScriptUpdate).GetField(field.Item1, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(update, field.Item2);
                Player.Build.Set(adjuster, "_scriptUpdates", new[] { update });
                Player.Build.Set(adjuster, "_updatePropertiesWithScript", true);
                adjuster.gameObject.SetActive(true);
                controllers.Add(animator.runtimeAnimatorController);
                sizes.Add(((RectTransform)adjuster.transform).sizeDelta);
            }
            // At width 1024 the controller is left alone and the size is not set. At 2436 an
            // override wraps the old controller, with "DUMMY" mapped to the wide clip and the size
            // set to 300 by 40.
            Assert.Same(controllers[0], controllers[1]);
            AnimatorOverrideController over = Assert.IsType<AnimatorOverrideController>(controllers[3]);
            Assert.Equal((controllers[2], wide), (over.runtimeAnimatorController, over["DUMMY"]));
            Assert.Equal(new Vector2(300, 40), sizes[1]);
            Assert.NotEqual(sizes[1], sizes[0]);
        }
    }
}
