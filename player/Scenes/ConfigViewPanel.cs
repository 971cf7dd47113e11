// The ConfigViewPanel tool scene stand-in: the config example panel with its property grid, and the app's
// web-service layer its updates download through.
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("ConfigViewPanel")]
        static void ConfigViewPanel()
        {
            WebServices();
            Build.Add<ConfigViewPanel>("ConfigViewPanel");
        }
    }
}
