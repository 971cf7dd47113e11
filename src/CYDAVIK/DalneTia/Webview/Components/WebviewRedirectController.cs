using UnityEngine;
using System.Text.RegularExpressions;

using CYDAVIK.Core.Synapse.V1;

using CYDAVIK.DalneTia.Webview;

namespace CYDAVIK.DalneTia.Webview.Components
{
    /// <summary>
    /// Watches for ALL! redirect calls. THis is an important point, because if Player Added redirects, or anyother redirects are missed in your case, it could be a clue about what to do their, instead of creating lots of functions to handle redirects.
    /// </summary>
    public class WebviewRedirectController : MonoBehaviour
    {

        public string m_prevRawMessage = string.Empty;

        // If kicking starts getting called to many and to fast it could cause a kick loop where the same loadscene call gets called over and over.

        public void IdentifyRedirectCall(string rawMessage, string[] rawMessageValueArray)
        {
            if (rawMessage.Equals(m_prevRawMessage))
            {
                Debug.LogWarning("WebviewRedirectController: Received same message twice. Not following redirect on second message.");
                return;
            }

            Debug.Log("Webview redirect to loadscene: " + rawMessage);

            if (rawMessageValueArray.Length < 3)
            {
                Debug.LogError("No loadscene arguments found, in message: " + rawMessage);
                return;
            }

            m_prevRawMessage = rawMessage;
            Transmitter.instance.Send(new LoadSceneSC(Regex.Replace(rawMessage, @".*loadscene:\s*", string.Empty, RegexOptions.IgnoreCase), null, false));
        }

        public void IdentifyRedirectCallFromEditor(string rawMessage)
        {
            string[] seperator = { ":" };
            string[] rawMessageValueArray = rawMessage.Split(seperator, System.StringSplitOptions.RemoveEmptyEntries);
            
            IdentifyRedirectCall(rawMessage, rawMessageValueArray);
        }
    }
}
