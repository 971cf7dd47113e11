// The SaveAndLoadPanel tool scene stand-in: a MonoMVC view (View, the base SceneController, the
// ShowMessagePanel listener) with the save and load panel under it.
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("SaveAndLoadPanel")]
        static void SaveAndLoadPanel()
        {
            Build.Add<SaveAndLoadPanel>("SaveAndLoadPanel", MonoMvcView());
        }

        /// <summary>The View with the base scene controller and the message window listening under it.</summary>
        static Transform MonoMvcView()
        {
            Transform view = Build.Add<View>("View").transform;
            Build.Add<SceneController>("SceneController", view);
            Build.Add<ShowMessagePanel>("ShowMessagePanel", view);
            return view;
        }
    }
}
