// Stand-in for the AppsFlyer SDK (not its code): nothing is sent; each call is recorded in
// UnityStandIn.Plugins.PluginHost.Calls and logged ("AppsFlyer trackRichEvent name {k=v}").
using System.Collections.Generic;
using UnityStandIn.Plugins;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        PluginHost.Record("AppsFlyer trackRichEvent " + eventName + " " + PluginHost.Text(eventValues));
    }

    public static void setCustomerUserID(string id) { PluginHost.Record("AppsFlyer setCustomerUserID " + id); }
    public static void setCurrencyCode(string currencyCode) { PluginHost.Record("AppsFlyer setCurrencyCode " + currencyCode); }
}
