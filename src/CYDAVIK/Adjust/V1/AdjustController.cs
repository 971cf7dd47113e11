/*
 * Sends analytics events to Adjust by two paths: JSON from the native side supplies a token and
 * optional parameters, and each login success notification sends a fixed sign-in event. Both paths
 * end in SendEvent, which builds a new Adjust event on every call.
 */
using UnityEngine;

using System.Collections.Generic;

using com.adjust.sdk;

namespace CYDAVIK.Adjust.V1 {
    using Newtonsoft.Json;
    using CYDAVIK.Core.Synapse.V1;
    using CYDAVIK.AppSession.V1;

    public class AdjustController :
    MonoBehaviour,
    ISynapseListener<LoginSuccessSC> {
        private const string SIGN_IN_KEY = "ADJUST_SIGN_IN_EVENT_TOKEN";
        public static void LogAdjustEvent(string jsonUnityCall) {
            // A null result, as from the JSON text "null", sends nothing, while malformed JSON
            // throws from the deserializer.
            var payload = JsonConvert.DeserializeObject<AdjustEventPayload>(jsonUnityCall);
            if (payload != null) {
                SendEvent(payload.token, payload.customParameters);
            }
        }

        /// <summary>
        /// The command's contents are not read, so every login success sends the same event.
        /// </summary>
        public void HandleSC(LoginSuccessSC command) {
            SendEvent(SIGN_IN_KEY);
        }

        public static void SendEvent(
            string eventID,
            Dictionary<string, string> parameters = null
        ) {
            Debug.Log("AdjustController: SendEvent: " + eventID + ": " + JsonConvert.SerializeObject(parameters));

            AdjustEvent payload = new AdjustEvent(eventID);
            // Parameters default to null, which sends the event with no callback parameters.
            if (parameters != null ) {
                foreach (KeyValuePair<string, string> parameter in parameters) {
                    payload.addCallbackParameter(parameter.Key, parameter.Value);
                }
            }
            com.adjust.sdk.Adjust.trackEvent(payload);
        }
    }
}
