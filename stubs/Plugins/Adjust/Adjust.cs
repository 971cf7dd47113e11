// Stand-in for the Adjust SDK (not its code): nothing is sent; each tracked event is recorded in
// UnityStandIn.Plugins.PluginHost.Calls and logged ("Adjust trackEvent token {k=v}").
using System.Collections.Generic;
using UnityStandIn.Plugins;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal readonly string m_token;
        internal readonly Dictionary<string, string> m_callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken) { m_token = eventToken; }
        public void addCallbackParameter(string key, string value) { m_callbackParameters[key] = value; }
    }

    public static class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (adjustEvent == null) return;
            PluginHost.Record("Adjust trackEvent " + adjustEvent.m_token + " " + PluginHost.Text(adjustEvent.m_callbackParameters));
        }
    }
}
