// The Modal prefab stand-in (Resources "Modal", instantiated by BasicModal.Create): the dialog with its canvas
// group, its title and message texts and its accept button.
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Puzzles.V1.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Prefab("Modal")]
        static GameObject ModalPrefab()
        {
            GameObject modal = Build.Obj("Modal", null, typeof(RectTransform), typeof(CanvasGroup));
            BasicModal dialog = modal.AddComponent<BasicModal>();
            Build.Set(dialog, "m_canvasGroup", modal.GetComponent<CanvasGroup>());
            Build.Set(dialog, "m_title", Build.Add<Text>("Title", modal.transform));
            Build.Set(dialog, "m_message", Build.Add<Text>("Message", modal.transform));
            GameObject accept = Build.Obj("AcceptButton", modal.transform, typeof(Image), typeof(Button));
            TextButton button = accept.AddComponent<TextButton>();
            Build.Set(button, "m_baseButton", accept.GetComponent<Button>());
            Build.Set(button, "m_text", Build.Add<Text>("Text", accept.transform));
            Build.Set(dialog, "m_acceptButton", button);
            return modal;
        }
    }
}
