// The ticket machine's scene stand-in ("TicketMachine"): TicketMachineSceneController on "Canvas" with its
// background, the ticket machine (its "Panel" with the earned and total texts and the favourite toggle, the GAF
// clip with the ticket sequences, and the Animator whose entry starts the clip and whose TicketAnimationComplete
// counts the tickets up and ends the presentation), the countdown ("Progress", "Label"), the ticket sound, the
// seven suggested videos ("Video 0".."Video 6", VideoButton tiles), play again, back (also the back key), the
// cart button and the tickets popup (its close button also takes the back key) with its swipe gate and the scene's
// swipe detector.
using BribeRex.AgeGateSwipe.V1;
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("TicketMachine", BehindCheck = true)]
        static void TicketMachine()
        {
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas), typeof(SwipeManager));
            Transform root = canvas.transform;
            TicketMachineSceneController scene = canvas.AddComponent<TicketMachineSceneController>();
            scene.m_background = Build.Add<Image>("Background", root);

            GameObject machine = Build.Obj("TicketMachine", root, typeof(Animator));
            UnityStandIn.AnimationEvents.Add(machine, "", "StartMainAnimation", 0.5f);
            UnityStandIn.AnimationEvents.Add(machine, "TicketAnimationComplete", "AnimateTicketCount", 0.1f);
            UnityStandIn.AnimationEvents.Add(machine, "TicketAnimationComplete", "PresentationComplete", 1.5f);
            Transform panel = Build.Obj("Panel", machine.transform).transform;
            Build.Add<Text>("TicketsEarnedText", panel);
            Build.Add<Text>("TicketsTotalText", panel);
            Favorite("Favorite", panel).m_toggled.AddListener(scene.OnFavoriteToggled);
            Build.Add<GAF.Core.GAFMovieClip>("Movie", machine.transform).sequences = new System.Collections.Generic.List<string>
            {
                "DalneTia intro", "1 ticket", "2 tickets", "3 tickets", "4 tickets", "5 tickets", "batch tickets"
            };
            scene.m_ticketMachine = machine.AddComponent<TicketMachineController>();
            scene.m_ticketMachine.m_animationDone.AddListener(scene.OnTicketMachineAnimationDone);

            scene.m_countdownTimer = Build.Add<CountdownTimerController>("Countdown", root);
            Build.Add<Image>("Progress", scene.m_countdownTimer.transform);
            Build.Add<Text>("Label", scene.m_countdownTimer.transform);
            scene.m_ticketAwardSounds = new[] { Sound("TicketSound", root, Blank.Clip("tickets", 1f), 1f) };

            GameObject tilePrefab = Resources.Load<GameObject>("VideoButton");
            for (int i = 0; i < 7; i++)
            {
                int index = i;
                GameObject tile = Object.Instantiate(tilePrefab, root);
                tile.name = "Video " + i;
                tile.GetComponent<Button>().onClick.AddListener(() => scene.OnPlayVideo(index));
            }
            Build.Add<Button>("PlayAgainButton", root).onClick.AddListener(scene.OnPlayAgainButton);
            Clicked(Build.Add<DefaultButton>("BackButton", root), scene.OnBackButton).m_handleBack = true;
            Build.Add<Button>("CartButton", root).onClick.AddListener(scene.OnCartButton);
            scene.m_ticketsPopup = TicketsPopup(root, SwipeGate("AgeGateSwipe", root));
            scene.m_ticketsPopup.m_done.AddListener(scene.OnTicketsPopupDone);
            Build.Fill(scene, 1);
        }
    }
}
