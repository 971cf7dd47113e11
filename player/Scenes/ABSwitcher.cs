// The ABSwitcher tool scene stand-in (loaded by ABButton): the A/B version switcher panel, and the app's
// web-service layer that its download goes through.
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;
using CYDAVIK.WebServices.V1;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("ABSwitcher")]
        static void ABSwitcher()
        {
            WebServices();
            Build.Add<ABSwitcherPanel>("ABSwitcherPanel");
        }

        /// <summary>The web-service layer as the boot scene leaves it running (the app config read, the resource
        /// enumerate asked for): the config tool panels download the site's files through it.</summary>
        static void WebServices()
        {
            WebServicesWrapper wrapper = Build.Obj("WebServices", null, typeof(Transmitter), typeof(WebServicesWrapper)).GetComponent<WebServicesWrapper>();
            if (!AppData.IsConfigLoaded) AppData.LoadLocalConfigFile();
            wrapper.Initialize();
        }
    }
}
