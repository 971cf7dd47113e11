/*
 * Holds an analytics event request sent from the web page; Newtonsoft.Json fills these fields from
 * the keys logEvent, valueToSum and parameters.
 */
using System.Collections.Generic;
using CYDAVIK.DalneTia.Webview.Components;

namespace CYDAVIK.DalneTia.Facebook
{
    public class FacebookLogEventActivity : SiteToUnityCall
    {
#pragma warning disable CS0649

        [Newtonsoft.Json.JsonProperty ("logEvent")]
        public string m_eventName;

        [Newtonsoft.Json.JsonProperty ("valueToSum")]
        public float? m_valueToSum;

        [Newtonsoft.Json.JsonProperty ("parameters")]
        public Dictionary<string, object> m_parameters;

#pragma warning restore CS0649
    }

}
