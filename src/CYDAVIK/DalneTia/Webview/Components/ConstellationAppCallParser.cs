/*
 * Receives calls from the web page shown in the webview and routes each one to a handler component
 * by its action name. Awake makes this component the single shared instance and makes sure the
 * media, generic and account handlers exist on the same GameObject, adding any that are missing.
 * IdentifyUnityCall strips a fixed prefix from the raw message, URL-decodes the rest into a JSON
 * string, reads only its action field, and passes the whole decoded string on, so each handler
 * parses its own fields. The other three overrides skip the JSON step and forward plain strings or
 * credentials straight to a handler.
 */
using CYDAVIK.DalneTia;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1;
using CYDAVIK.Core.V1.Scenes;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.DalneTia.Webview.Components
{
    public class ConstellationAppCallParser : AppCallParser
    {
        /* Getters */
        public UnityWebviewAppCallsMedia mediaAppCalls { get; private set; }
        /// <summary>
        /// Handler components for the three groups of actions. They are assigned only in Awake, and
        /// dispatch checks each one before use, so a handler that is removed later turns its
        /// actions into no-ops.
        /// </summary>
        public UnityWebviewAppCallsGeneric genericAppCalls { get; private set; }
        public UnityWebviewAppCallsAccount accountAppCalls { get; private set; }

        /// <summary>
        /// Public and set from outside this class. Here it is read only by the
        /// displayAgeGateWithNavTo case, which forwards it even when it is null.
        /// </summary>
        public BribeRex.Scene.V1.ParentGateCodeController m_parentGateCodeController;
        public BribeRex.AgeGateSwipe.V1.AgeGateSwipeController m_ageGateSwipeController;
        public MediaPlayerCtrl m_mediaPlayerCtrl;

        /* Singleton Pattern Components */
        private static ConstellationAppCallParser m_instance;
        /// <summary>
        /// Holds the first parser to run Awake. It is null until then, so callers that read
        /// Instance earlier get null.
        /// </summary>
        public static ConstellationAppCallParser Instance { get { return m_instance; } }

        private void Awake()
        {
            // A second parser removes only its own component (Destroy(this), not the GameObject)
            // and returns before touching m_instance or the handlers, so the first instance keeps
            // its handlers.
            if (m_instance != null)
            {
                Debug.LogError("ConstellationAppCallParser: Instance already exists. Deleting redundant controller.");

                Destroy(this);

                return;
            }

            Debug.Log("ConstellationAppCallParser: Instanced");

            m_instance = this;

            // Reuse a handler already on this GameObject or add one; after these three blocks,
            // each handler property is non-null for the surviving instance.
            mediaAppCalls = gameObject.GetComponent<UnityWebviewAppCallsMedia>();
            if (mediaAppCalls == null)
            {
                mediaAppCalls = gameObject.AddComponent<UnityWebviewAppCallsMedia>();
            }

            genericAppCalls = gameObject.GetComponent<UnityWebviewAppCallsGeneric>();
            if (genericAppCalls == null)
            {
                genericAppCalls = gameObject.AddComponent<UnityWebviewAppCallsGeneric>();
            }

            accountAppCalls = gameObject.GetComponent<UnityWebviewAppCallsAccount>();
            if (accountAppCalls == null)
            {
                accountAppCalls = gameObject.AddComponent<UnityWebviewAppCallsAccount>();
            }
        }

        public override void IdentifyUnityCall(string rawMessage)
        {
            // Drops the first 13 characters, the prefix in front of the payload, then reverses URL
            // escaping. For example, the prefix plus %7B%22action%22%3A%22goBack%22%7D becomes
            // {"action":"goBack"}. A message shorter than 13 characters makes Substring throw
            // ArgumentOutOfRangeException.
            string trimmedMessage = rawMessage.Substring(13);
            trimmedMessage = WWW.UnEscapeURL(trimmedMessage);

            Debug.Log("AppCallParser: Unity-call JSONobject received.");

            // Only the action field is read here. The full decoded string, not this parsed object,
            // goes to the handler, which deserializes it again into its own call type.
            string action = JsonConvert.DeserializeObject<SiteToUnityCall>(trimmedMessage).action;

            Debug.Log("AppCallParser: Unity-call action identified: " + action);

            // Matching is exact and case-sensitive. Handlers are tested with Unity's object truth
            // check, which is false for a null or destroyed component, so a missing handler
            // silently skips the action. Some handlers receive trimmedMessage; the others take no
            // arguments.
            switch (action)
            {
                case "addSound":
                    if (mediaAppCalls)
                    {
                        mediaAppCalls.AddAudio(trimmedMessage);
                    }

                    break;
                case "play":
                    if (mediaAppCalls)
                    {
                        mediaAppCalls.PlayAudio(trimmedMessage);
                    }

                    break;
                case "stop":
                    if (mediaAppCalls)
                    {
                        mediaAppCalls.StopAudio(trimmedMessage);
                    }

                    break;
                case "pause":
                    if (mediaAppCalls)
                    {
                        mediaAppCalls.PauseAudio(trimmedMessage);
                    }

                    break;
                case "getPlayerProperties":
                    if (mediaAppCalls)
                    {
                        mediaAppCalls.GetAudioProperties(trimmedMessage);
                    }

                    break;
                case "setPlayerProperties":
                    if (mediaAppCalls)
                    {
                        mediaAppCalls.SetAudioPosition(trimmedMessage);
                    }

                    break;
                case "goBack":
                    if (genericAppCalls)
                    {
                        genericAppCalls.Back();
                    }

                    break;
                case "refreshUserInfo":
                    if (accountAppCalls)
                    {
                        accountAppCalls.RefreshUserInfo();
                    }

                    break;
                case "printFileFromURL":
                    Debug.Log("case: printImageFromURL");

                    if (genericAppCalls)
                    {
                        genericAppCalls.PrintImageFromURL(trimmedMessage);
                    }

                    break;
                case "inAppPurchase":
                    if (accountAppCalls)
                    {
                        accountAppCalls.InAppPurchase(trimmedMessage);
                    }

                    break;
                case "restoreTransactions":
                    if (accountAppCalls != null)
                    {
                        accountAppCalls.RestoreTransactions(trimmedMessage);
                    }

                    break;
                // Accepted but ignored, so it does not reach the default error log.
                case "flushCollection":
                    break;
                case "login":
                    if (accountAppCalls)
                    {
                        accountAppCalls.SubscriptionLogin(trimmedMessage);
                    }
                    break;
                case "goLogin":
                    if (genericAppCalls)
                    {
                        genericAppCalls.GoLogin();
                    }
                    break;
                // This is the only case that also passes a field of this class, the parent gate
                // controller, along with the JSON.
                case "displayAgeGateWithNavTo":
                    if (genericAppCalls)
                    {
                        genericAppCalls.DisplayAgeGateWithNavTo(
                            trimmedMessage,
                            m_parentGateCodeController
                        );
                    }
                    break;
                case "logout":
                    if (accountAppCalls)
                    {
                        accountAppCalls.Logout();
                    }
                    break;
                case "validateLogin":
                    if (accountAppCalls)
                    {
                        accountAppCalls.ValidateLogin(trimmedMessage);
                    }
                    break;
                case "openUrlInBrowser":
                    if (genericAppCalls)
                    {
                        genericAppCalls.OpenUrlInBrowser(trimmedMessage);
                    }
                    break;
                case "openUrlInApp":
                    if (genericAppCalls)
                    {
                        genericAppCalls.OpenUrlInApp(trimmedMessage);
                    }
                    break;
                case "refreshWebView":
                    if (genericAppCalls)
                    {
                        genericAppCalls.RefreshWebview();
                    }
                    break;
                // showVideo and addVideo run the same coroutine. The video handlers return
                // IEnumerators that run as coroutines on this parser, so they depend on this
                // component's GameObject staying active.
                case "showVideo":
                    if (mediaAppCalls)
                    {
                        StartCoroutine(mediaAppCalls.PlayVideoWeb(trimmedMessage));
                    }
                    break;
                case "addVideo":
                    if (mediaAppCalls)
                    {
                        StartCoroutine(mediaAppCalls.PlayVideoWeb(trimmedMessage));
                    }
                    break;
                case "showVideoActivity":
                    if (mediaAppCalls)
                    {
                        StartCoroutine(mediaAppCalls.PlayVideoActivity(trimmedMessage));
                    }
                    break;
                case "changeUser":
                    if (accountAppCalls)
                    {
                        accountAppCalls.ChangeUser(trimmedMessage);
                    }
                    break;
                // openPopup goes to LibraryLogin, which reads the popup type from the JSON and
                // acts on only one type.
                case "openPopup":
                    if (accountAppCalls)
                    {
                        accountAppCalls.LibraryLogin(trimmedMessage);
                    }
                    break;
                case "showSpinner":
                    if (genericAppCalls)
                    {
                        genericAppCalls.ShowSpinner();
                    }
                    break;
                case "hideSpinner":
                    if (genericAppCalls)
                    {
                        genericAppCalls.HideSpinner();
                    }
                    break;
                case "setUserTickets":
                    if (accountAppCalls)
                    {
                        accountAppCalls.SetUserTickets(trimmedMessage);
                    }
                    break;
                // Both spellings, with and without a trailing colon, are accepted and ignored.
                case "facebookLogEvent:":
                case "facebookLogEvent":
                    break;
                case "trackAppsFlyerEventWithParameters":
                    if (genericAppCalls)
                    {
                        genericAppCalls.AppsFlyerEvent(trimmedMessage);
                    }
                    break;
                case "setAppsFlyerCustomerID":
                    if (genericAppCalls)
                    {
                        genericAppCalls.AppsFlyerCustomerID(trimmedMessage);
                    }
                    break;
                case "setAppsFlyerCurrencyCode":
                    if (genericAppCalls)
                    {
                        genericAppCalls.AppsFlyerCurrencyCode(trimmedMessage);
                    }
                    break;
                case "logAdjustEvent":
                    // Calls a static method with the JSON and has no handler check, so it runs
                    // even if the generic handler is missing.
                    CYDAVIK.Adjust.V1.AdjustController.LogAdjustEvent(trimmedMessage);
                    break;
                case "saveFileFromURL":
                    if (genericAppCalls)
                    {
                        genericAppCalls.SaveToDevice(trimmedMessage);
                    }
                    break;
                // Unknown actions are logged as errors and dropped. No exception is thrown and
                // nothing is sent back to the page.
                default:
                    Debug.LogError("No Action for " + action);
                    break;
            }
        }

        /// <summary>
        /// These entry points take values that are already extracted. Unlike IdentifyUnityCall,
        /// they log an error instead of skipping silently when the handler is absent.
        /// </summary>
        public override void AppsFlyerCustomerIDAsString(string customerID)
        {
            if (genericAppCalls != null)
            {
                genericAppCalls.AppsFlyerCustomerIDAsString(customerID);
            }
            else
            {
                Debug.LogError("ConstellationAppCallParser: Generic App-calls handler not found.");
            }
        }

        public override void AppsFlyerEventAsString(string eventName)
        {
            if (genericAppCalls != null)
            {
                genericAppCalls.AppsFlyerEventAsString(eventName);
            }
            else
            {
                Debug.LogError("ConstellationAppCallParser: Generic App-calls handler not found.");
            }
        }

        /// <summary>
        /// Forwards raw credentials to the account handler. Its CallLogin ignores them when a
        /// stored session exists and restores that session instead.
        /// </summary>
        public override void CallLogin(string inEmail, string inPassword)
        {
            if (accountAppCalls != null)
            {
                accountAppCalls.CallLogin(inEmail, inPassword);
            }
            else
            {
                Debug.LogError("ConstellationAppCallParser: Account App-calls handler not found.");
            }
        }
    }
}
