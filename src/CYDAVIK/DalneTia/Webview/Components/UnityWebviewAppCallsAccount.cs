/*
 * Handles account calls from the webview: login, session validation, logout, ticket counts,
 * purchases, user changes and a library login popup. Most methods parse their JSON into a private
 * call type, then either send a Synapse command through Transmitter or call a shared manager. Two
 * flags tie the request methods to HandleSC, which receives ValidatedSessionSC.
 * SubscriptionLoginCR and ValidateLogin set m_validateLoginAndLoadScene, and OnChangeUser clears
 * m_isLibraryStarted. HandleSC acts only when either flag is in that state, then resets both. When
 * it acts, it either loads the renew-subscription location in landscape or hides the webview and
 * shows the game view.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Core.Synapse.V1;
using Newtonsoft.Json;
using UnityEngine.UI;
using CYDAVIK.UI.V1;
using CYDAVIK.AppSession.V1;
using System.Collections.Generic;

namespace CYDAVIK.DalneTia.Webview.Components
{
    public class UnityWebviewAppCallsAccount : MonoBehaviour, CYDAVIK.Core.Synapse.V1.ISynapseListener<CYDAVIK.Core.Synapse.V1.ValidatedSessionSC>
    {
        public const string CONTENT_HASH_PLAYER_PREFS = "content_hash_player_pref";
        public const string TOKEN_PLAYER_PREFS = "token_player_pref";
        /// <summary>
        /// Endpoint name that ChangeUser passes to the web-services wrapper.
        /// </summary>
        private const string CHANGE_USER_ENDPOINT = "user_change";

        /// <summary>
        /// Starts true, so HandleSC ignores validated sessions until a user change succeeds or the
        /// validate flag below is set.
        /// </summary>
        private bool m_isLibraryStarted = true;
        /// <summary>
        /// Set when the next validated session should load a scene; HandleSC clears it.
        /// </summary>
        private bool m_validateLoginAndLoadScene = false;

        public void SubscriptionLogin(string jsonUnityCall)
        {
            Debug.Log("UnityWebviewAppCallsAccount: Subscription Login called.");

            // The login call type maps the JSON keys emailAddress and password. A missing key
            // leaves its field null, and that null is passed on.
            login parsedJson = JsonConvert.DeserializeObject<login>(jsonUnityCall);

            CallLogin(parsedJson.emailAddress, parsedJson.password);
        }

        public void CallLogin(string inEmail, string inPassword)
        {
            Debug.Log("UnityWebviewAppCallsAccount: CallLogin.");

            // Stored session data short-circuits the login: the given email and password are not
            // used, and the stored session is restored instead.
            if (AppSessionManager.instance.HasSessionDataInPlayerPrefs())
            {
                Debug.Log("UnityWebviewAppCallsAccount: User is already logged in. No need to login again.");

                StartCoroutine(SubscriptionLoginCR());
            }
            else
            {
                Debug.Log("UnityWebviewAppCallsAccount: Calling Login SC.");

                Transmitter.instance.Send(new CYDAVIK.AppSession.V1.CallLoginSC(inEmail, inPassword));
            }
        }

        /// <summary>
        /// Waits one frame, raises the flag HandleSC checks, waits another frame, then requests the
        /// session restore, so the flag is already set when the restore is sent.
        /// </summary>
        private IEnumerator SubscriptionLoginCR()
        {
            yield return null;

            m_validateLoginAndLoadScene = true;

            yield return null;

            Transmitter.instance.Send(new RestoreSessionSC());
        }

        public void ValidateLogin(string jsonUnityCall)
        {
            // If isGoTo is absent from the JSON, m_isGoto stays false.
            validateLogin parsedJson = JsonConvert.DeserializeObject<validateLogin>(jsonUnityCall);

            Debug.Log("UnityWebviewAppCallsAccount: Validate Login called.");

            // If the user's go-to location already equals the location mapped to
            // LOCATION_RENEW_SUBSCRIPTION, nothing is sent and no flag changes.
            if (UserDataManager.instance.GetUserGoToLocation() == MWSDataCache.m_locationMap["LOCATION_RENEW_SUBSCRIPTION"])
            {
                Debug.Log("UnityWebviewAppCallsAccount: Current go_to already LOCATION_RENEW_SUBSCRIPTION. Not taking any action.");
                return;
            }

            if (AppSessionManager.instance.HasSessionDataInPlayerPrefs())
            {
                // With isGoTo false the restore is still requested, but HandleSC acts on it only
                // if a user change has cleared m_isLibraryStarted.
                if (parsedJson.m_isGoto == true)
                {
                    m_validateLoginAndLoadScene = true;
                }
                Transmitter.instance.Send(new RestoreSessionSC());
            }
            else
            {
                Debug.LogError("UnityWebviewAppCallsAccount: Parameters were not saved. Do something else here...");
                // No stored session, so the LoginPage scene is loaded instead of restoring one.
                Transmitter.instance.Send(new LoadSceneSC("LoginPage", null));
            }
        }

        private void OnValidateComplete(SessionValidationResponse response)
        {
            if (response.success)
            {
                Transmitter.instance.Send(new LoadSceneSC(response.userDataPayload.GetGoTo(), null));
            }
            else
            {
                Debug.LogError("Validation Error");
            }
        }

        public void Logout()
        {
            Transmitter.instance.Send(new LogoutSC());
        }

        public void SetUserTickets(string jsonUnityCall)
        {
            setUserTickets parsedJson = JsonConvert.DeserializeObject<setUserTickets>(jsonUnityCall);

            // Turns the string field into the point total, e.g. "25" becomes 25 points. A
            // non-numeric value throws FormatException and a missing key (null) throws
            // ArgumentNullException; in either case SetPoints is not called.
            int numberOfTickets = int.Parse(parsedJson.numberOfTickets);

            UserDataManager.instance.SetPoints(numberOfTickets);
        }

        public void RefreshUserInfo()
        {
            Transmitter.instance.Send(new RestoreSessionSC());
        }

        private class updateUserSettings : SiteToUnityCall
        {
            [JsonProperty("userId")]
            public string userId;

            [JsonProperty("property")]
            public int property;

            [JsonProperty("value")]
            public string value;
        }

        private class setUserTickets : SiteToUnityCall
        {
            [JsonProperty("numberOfTickets")]
            public string numberOfTickets;
        }

        private class inAppPurchase : SiteToUnityCall
        {
            [JsonProperty("productId")]
            public string productId;

            [JsonProperty("userId")]
            public string userId;
        }

        public void InAppPurchase(string jsonUnityCall)
        {
            // The progress indicator is shown before parsing, and nothing in this method hides it
            // again.
            LoadingIndicatorHandler.instance.ShowProgressIndicator(true);

            inAppPurchase parsedJson = JsonConvert.DeserializeObject<inAppPurchase>(jsonUnityCall);

            // The member id is stored on the webview controller before the purchase command is
            // sent. PlayerPrefs.Save then writes pending preference changes to disk.
            UnityWebviewController.instance.iap_memberId = parsedJson.userId;

            PlayerPrefs.Save();

            CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new CYDAVIK.Core.Synapse.V1.IAPPurchaseSC(
                parsedJson.productId
            ));
        }

        /// <summary>
        /// The JSON argument is not read; any restoreTransactions call starts a restore of
        /// purchases.
        /// </summary>
        public void RestoreTransactions(string jsonUnityCall)
        {
            Transmitter.instance.Send(new IAPRestorePurchasesSC());
        }

        private class login : SiteToUnityCall
        {
            [JsonProperty("emailAddress")]
            public string emailAddress;

            [JsonProperty("password")]
            public string password;
        }

        private class logout : SiteToUnityCall
        {
        }

        private class validateLogin : SiteToUnityCall
        {
            [JsonProperty("isGoTo")]
            public bool m_isGoto;
        }

        private class changeUser : SiteToUnityCall
        {
            [JsonProperty("newUserId")]
            public string newUserId;
        }

        private class libraryLogin : SiteToUnityCall
        {
            [JsonProperty("type")]
            public string popupType;
        }

        private class refreshUserInfo : SiteToUnityCall
        {

        }

        private class forgotPassword : SiteToUnityCall
        {

        }

        private class finishTransaction : SiteToUnityCall
        {
        }

        private class becomeAMember : SiteToUnityCall
        {

        }

        public void ChangeUser(string jsonUnityCall)
        {
            changeUser parsedJson = JsonConvert.DeserializeObject<changeUser>(jsonUnityCall);
            string newUserId = parsedJson.newUserId;
            Dictionary<string, string> post = new Dictionary<string, string>();
            // The endpoint receives one form field, arguments, holding a JSON array of the new id
            // and an empty string. For example, newUserId "42" gives ["42",""], and a missing id
            // gives ["",""].
            post.Add("arguments", JsonConvert.SerializeObject(new string[] { newUserId ?? "", "" }));
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<UserDataModel>>(CHANGE_USER_ENDPOINT, post, OnChangeUser);
        }

        private void OnChangeUser(CYDAVIKWebServicesResponse<UserDataModel> response)
        {
            // On success the new user model is stored, a session restore is requested, and
            // m_isLibraryStarted is cleared, which lets HandleSC act on the next
            // ValidatedSessionSC it receives. On failure no state changes.
            if (response.m_success)
            {
                UserDataManager.instance.UpdateUserDataModel(response.m_payload);
                Transmitter.instance.Send(new CYDAVIK.AppSession.V1.RestoreSessionSC());
                m_isLibraryStarted = false;
            }
            else
            {
                Debug.LogError("Change User fail");
            }
        }

        /// <summary>
        /// Forces a landscape screen. A non-landscape orientation becomes whichever landscape side
        /// the device is held in, falling back to LandscapeLeft, e.g. for a device lying flat. Then
        /// only the two landscape sides may autorotate, and orientation is handed to AutoRotation.
        /// </summary>
        private void SetScreenOrientation()
        {
            if (UnityEngine.Screen.orientation != UnityEngine.ScreenOrientation.Landscape && UnityEngine.Screen.orientation != UnityEngine.ScreenOrientation.LandscapeLeft && UnityEngine.Screen.orientation != UnityEngine.ScreenOrientation.LandscapeRight)
            {

                if (UnityEngine.Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
                {
                    UnityEngine.Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
                else if (UnityEngine.Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                {
                    UnityEngine.Screen.orientation = ScreenOrientation.LandscapeRight;
                }
                else
                {
                    UnityEngine.Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
            }
            UnityEngine.Screen.autorotateToLandscapeLeft = true;
            UnityEngine.Screen.autorotateToLandscapeRight = true;
            UnityEngine.Screen.autorotateToPortrait = false;
            UnityEngine.Screen.autorotateToPortraitUpsideDown = false;

            UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
        }

        public void HandleSC(CYDAVIK.Core.Synapse.V1.ValidatedSessionSC commend)
        {
            // Acts only after a user change or a validate-and-load request; otherwise validated
            // sessions are ignored.
            if (m_isLibraryStarted == false || m_validateLoginAndLoadScene == true)
            {
                // Renew-subscription users get that scene loaded, with SetScreenOrientation run
                // once the load completes. All other users get the webview hidden and the game
                // view shown.
                if (CYDAVIK.DalneTia.UserData.UserDataManager.instance.GetUserGoToLocation() == MWSDataCache.m_locationMap["LOCATION_RENEW_SUBSCRIPTION"])
                {
                    CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new LoadSceneSC(CYDAVIK.DalneTia.UserData.UserDataManager.instance.GetUserGoToLocation(), null, false) { OnComplete = SetScreenOrientation });
                }
                else
                {
                    CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new CYDAVIK.Core.V1.Scenes.LoadBlankAndHideWebviewSC());

                    LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
                    BribeRex.Scene.V1.SceneMain.Show(false); // Bring back the game view back
                }

                // Runs on both branches. Resetting both flags means the next ValidatedSessionSC is
                // ignored until one of them is set again.
                CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new ChangeShellPanelSC(true));
                m_isLibraryStarted = true;
                m_validateLoginAndLoadScene = false;
            }
        }

        public void LibraryLogin(string jsonUnityCall)
        {
            libraryLogin parsedJson = JsonConvert.DeserializeObject<libraryLogin>(jsonUnityCall);

            // Only the libraryLogin popup type opens anything; other or missing types fall through
            // silently.
            switch (parsedJson.popupType)
            {
                case "libraryLogin":
                    Transmitter.instance.Send(new OpenLibraryLoginSC(WindowsManager.instance));
                    break;
            }
        }
    }
}
