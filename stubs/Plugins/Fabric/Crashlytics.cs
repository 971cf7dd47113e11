// Stand-in for the Fabric Crashlytics SDK (not its code): nothing is sent; each call is recorded in
// UnityStandIn.Plugins.PluginHost.Calls and logged.
using UnityStandIn.Plugins;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            PluginHost.Record("Crashlytics RecordCustomException " + name + " " + reason);
        }
    }
}
