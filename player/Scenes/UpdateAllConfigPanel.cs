// The UpdateAllConfigPanel tool scene stand-in: the panel that updates the streaming assets listed in the
// file info container, with its property grid, and the app's web-service layer it downloads through.
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("UpdateAllConfigPanel")]
        static void UpdateAllConfigPanel()
        {
            WebServices();
            Build.Add<UpdateAllConfigPanel>("UpdateAllConfigPanel");
        }
    }
}
