// The LoginGuiPanel tool scene stand-in: the developers' login window.
using CYDAVIK.WebServices.V1;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("LoginGuiPanel")]
        static void LoginGuiPanel()
        {
            Build.Add<LoginGuiPanel>("LoginGuiPanel");
        }
    }
}
