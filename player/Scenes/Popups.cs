// The popup window prefab stand-ins WindowsManager opens ShowMessageSC popups from: a canvas with the
// "Content" child (where Window adds its blocker) holding "UIPanel" with the "title" and "message" texts and
// labelled buttons ("label_0", ...). The default window has one button, "OK" unless the popup names it;
// "Popup_Generic2button" has the close button and the two call-to-action buttons PopupWrapper listens for.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        public const string MessageWindow = "Windows/MessageWindow";
        public const string TwoButtonWindow = "Windows/Popup_Generic2button";

        [Prefab(MessageWindow)]
        static GameObject MessageWindowPrefab()
        {
            GameObject window = Window("MessageWindow", "OkButton");
            window.transform.Find("Content/UIPanel/OkButton/label_0").GetComponent<Text>().text = "OK";
            return window;
        }

        [Prefab(TwoButtonWindow)]
        static GameObject TwoButtonWindowPrefab()
        {
            GameObject window = Window("Popup_Generic2button", "CTAButtonLeft", "CTAButtonRight");
            Build.Add<Button>("CloseButton", window.transform.Find("Content/UIPanel"));
            return window;
        }

        static GameObject Window(string name, params string[] buttons)
        {
            GameObject window = Build.Obj(name, null, typeof(Canvas));
            Transform panel = Build.Obj("UIPanel", Build.Obj("Content", window.transform).transform).transform;
            Build.Add<Text>("title", panel);
            Build.Add<Text>("message", panel);
            for (int i = 0; i < buttons.Length; i++)
            {
                Build.Add<Text>("label_" + i, Build.Add<Button>(buttons[i], panel).transform);
            }
            return window;
        }
    }
}
