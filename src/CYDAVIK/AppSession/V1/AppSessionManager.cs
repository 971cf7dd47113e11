/*
 * A singleton MonoBehaviour that listens for Synapse commands to sign members in, restore and
 * re-validate saved sessions, and sign them out. Awake takes the device name as a key and stores
 * its SHA-512 hash; the key goes with every login and validation request. A successful login or
 * validation saves the token, plus a hash of the content hash and key, in PlayerPrefs, and
 * RestoreSessionSC later sends both back for validation. Handling LogoutSC deletes them and sets
 * m_loggingOut, which the next ResourceEnumerateSC or BeginXauthAttempt consumes to either restore
 * or call LoadSceneAfterLogout. Sign-in from sibling-app tokens chains get_valid_login,
 * migrate_login and a restore, and subclasses react through the empty virtual hooks.
 */
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.ResourceEnumerate;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.UI.V1;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.WebServices.V1;
using CYDAVIK.DalneTia.Popups;
using Newtonsoft.Json;

namespace CYDAVIK.AppSession.V1
{
    using UnityEngine;

    public class AppSessionManager : MonoBehaviour, ISynapseListener<ResourceEnumerateSC>, ISynapseListener<LoginSuccessSC>, ISynapseListener<ValidateSC>, ISynapseListener<RestoreSessionSC>, ISynapseListener<LogoutSC>, ISynapseListener<ActionStackIsEmptySC>, ISynapseListener<CallLoginSC>
    {
        #region -- Fields & Properties ----------------------------------------------

        /// <summary>
        /// Both this and TOKEN_PLAYER_PREFS must hold non-empty values for
        /// HasSessionDataInPlayerPrefs to report a saved session.
        /// </summary>
        public const string CONTENT_HASH_PLAYER_PREFS = "content_hash_player_pref";
        public const string TOKEN_PLAYER_PREFS = "token_player_pref";
        /// <summary>
        /// Endpoint keys handed to WebServicesWrapper.ApiRequestWithEndpoint.
        /// </summary>
        protected const string VALIDATE_KEY = "member_revalidate";
        protected const string LOGIN_ENDPOINT_KEY = "member_login";
        protected const string MIGRATE_LOGIN = "member_migrate_login";
        /// <summary>
        /// PlayerPrefs key for the saved app version; if neither it nor a saved session exists at
        /// Awake, cookies are flagged for clearing.
        /// </summary>
        protected const string APP_VERSION = "appVersion";
        /// <summary>
        /// Field names used in the request dictionaries for the token, the device key and the hash.
        /// </summary>
        protected static readonly string TOKEN = "token";
        protected static readonly string CONTENT_TOKEN = "content_token";
        protected static readonly string CONTENT_HASH = "content_hash";
        public static readonly string GET_VALID_LOGIN = "member_get_valid_login";
        /// <summary>
        /// Assigned in Awake, so it holds whichever instance woke last and is unset before any
        /// Awake.
        /// </summary>
        public static AppSessionManager instance;
        /// <summary>
        /// Static lists filled by the two app-info responses; they stay null until then, and a
        /// failed response leaves any earlier list in place.
        /// </summary>
        protected static List<EnumeratedApp> m_enumeratedAppList;
        protected static List<EnumeratedApp> m_storeSpecificenumeratedAppList;
        protected SessionData m_data = new SessionData();
        /// <summary>
        /// Hash sent as content_hash on validation: computed from the in-memory content hash and
        /// key, or else read back from PlayerPrefs.
        /// </summary>
        protected string m_loginHash;

        /// <summary>
        /// Both start with fixed strings that Awake always replaces before any request is sent.
        /// </summary>
        protected string m_secretKey = "SECRET_KEY_PLACEHOLDER";
        protected string m_secretHash = "SECRET_HASH_PLACEHOLDER";

        /// <summary>
        /// Serialized, so the Inspector value replaces this default list; it is exposed read-only
        /// through DefaultAndroidAuthorities.
        /// </summary>
        [SerializeField] protected string[] m_defaultAndroidAuthorities =
        {
            "mobi.dalnetia.academy_goo",
            "mobi.dalnetia.academy_amz",
            "mobi.dalnetia.samsung",
            "mobi.dalnetia.baidu.china",
            "mobi.dalnetia.xiaomi.china",
            "mobi.dalnetia.wandoujia.china",
            "mobi.dalnetia.tencent.china",
            "mobi.dalnetia.cn360.china",
            "mobi.dalnetiamv.academy"
        };
        /// <summary>
        /// Set once in Awake and handed out once through ConsumeShouldClearCookies.
        /// </summary>
        protected bool m_shouldClearCookies;
        /// <summary>
        /// True from LogoutSC until the next ResourceEnumerateSC or BeginXauthAttempt chooses
        /// between a restore and LoadSceneAfterLogout.
        /// </summary>
        protected bool m_loggingOut;

        /// <summary>
        /// Never returns null: a read before OnGetAppInfo assigns the list logs an error and stores
        /// an empty list in its place.
        /// </summary>
        public static List<EnumeratedApp> EnumeratedAppList
        {
            get
            {
                if (m_enumeratedAppList == null)
                {
                    m_enumeratedAppList = new List<EnumeratedApp>();
                    Debug.LogError("Trying to access EnumeratedApps before any data was assigned!!!!, returning new empty list");
                }
                return m_enumeratedAppList;
            }
            private set { m_enumeratedAppList = value; }
        }

        public static List<EnumeratedApp> StoreSpecificEnumeratedAppList
        {
            get
            {
                if (m_storeSpecificenumeratedAppList == null)
                {
                    m_storeSpecificenumeratedAppList = new List<EnumeratedApp>();
                    Debug.LogError("Trying to access EnumeratedApps before any data was assigned!!!!, returning new empty list");
                }
                return m_storeSpecificenumeratedAppList;
            }
            private set { m_storeSpecificenumeratedAppList = value; }
        }
        /// <summary>
        /// Set on a successful password login and cleared by SetPidWasSent.
        /// </summary>
        public bool shouldSendPid { get; protected set; }

        public string[] DefaultAndroidAuthorities
        {
            get { return m_defaultAndroidAuthorities; }
        }

        #endregion


        #region -- Unity Methods -----------------------------------------------------

        /// <summary>
        /// The key must be set before its hash is made. With an empty second argument, GenerateHash
        /// hashes the device name alone, and an empty device name yields null.
        /// CheckForOutdatedCookies runs synchronously before the coroutine can save the app
        /// version, so on a first launch the version key is still absent when it is checked.
        /// </summary>
        protected void Awake()
        {
            instance = this;
            m_secretKey = SystemInfo.deviceName;
            m_secretHash = GenerateHash(m_secretKey, string.Empty);

            CheckForOutdatedCookies();
            StartCoroutine(CheckForOutdatedAppVersion());
        }

        #endregion -- /Unity Methods --------------------------------------------------

        #region -- Public Methods ---------------------------------------------------

        /// <summary>
        /// Stores the resource data, forwards its kill-switch data, and then sends the same
        /// argument array to two endpoints that fill the store-specific and general app lists. The
        /// two responses can arrive in either order.
        /// </summary>
        public void HandleSC(ResourceEnumerateSC command)
        {
            m_data.resourceData = command.resourceData;

            var killswitchData = command.resourceData.m_actionData.killSwitchData;
            Transmitter.instance.Send(new KillSwitchSC(killswitchData));
            var storeString = EnumerateAppsUtils.StringForAppsEnumerate(AppData.Store);
            if ((!string.IsNullOrEmpty(storeString)))
            {
                Dictionary<string,string> dict = new Dictionary<string, string>();
                // The arguments value is a JSON array with one string: a store string abc becomes
                // ["abc"].
                dict.Add("arguments",JsonConvert.SerializeObject(new object[]{storeString}));
               WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<ConstellationAppEnumerateApps>>("constellation_app_enumerate_apps",dict,OnStoreSpecificConstellationGetAppInfo,OnFailedOrTimeoutStoreSpecificGetAppInfo,OnFailedOrTimeoutStoreSpecificGetAppInfo);
               WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<ConstellationAppEnumerateApps>>("constellation_app_get_app_info",dict,OnGetAppInfo,OnFailedOrTimeoutGetAppInfo,OnFailedOrTimeoutGetAppInfo);
 
            }
            else
            {
                Debug.LogError("StringForAppsEnumerate used AppData.Store but did not return properly, Xauth and DeepLinks will not work");
            }

            // After a logout, a saved session in PlayerPrefs triggers a restore; otherwise the
            // subclass picks the scene. The flag is cleared so this runs once per logout.
            if (m_loggingOut)
            {
                if (HasSessionDataInPlayerPrefs())
                {
                    Transmitter.instance.Send(new RestoreSessionSC());
                }
                else
                {
                    LoadSceneAfterLogout();
                }
                m_loggingOut = false;
            }
        }

        /// <summary>
        /// Empty here; subclasses override it to leave the session once signed out.
        /// </summary>
        protected virtual void LoadSceneAfterLogout()
        {
            
        }
        
        /// <summary>
        /// The arguments value is a JSON array [login, password]. The content_hash sent here is the
        /// hash of the device key made in Awake, not a login hash.
        /// </summary>
        public void HandleSC(CallLoginSC command)
        {
            
            var dict = new Dictionary<string, string>();
            List<string> arguments = new List<string>();
            arguments.Add(command.Login);
            arguments.Add(command.Password);
            dict.Add("arguments", JsonConvert.SerializeObject(arguments));
            dict.Add(CONTENT_TOKEN, m_secretKey);
            dict.Add(CONTENT_HASH, m_secretHash);
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<UserDataModel>>(LOGIN_ENDPOINT_KEY,   dict, OnLoginComplete,OnLoginFailure,OnLoginTimeOut);
        }

        /// <summary>
        /// On success the teacher registration path only shows a popup and stores nothing. Any
        /// other success runs the OnLoginSuccess hook first, then saves the token, adopts the
        /// payload and derives and saves the login hash. It then updates the plugin token and sends
        /// LoginSuccessSC. If deriving the hash throws, the method logs and returns before the hash
        /// is saved and before LoginSuccessSC is sent.
        /// </summary>
        protected void OnLoginComplete<T>(CYDAVIKWebServicesResponse<T> payload) where T: UserDataModel
        {
            if (payload.m_success)
            {
                if (payload.m_payload.m_goTo == "LOCATION_TEACHER_REGPATH")
                {

                    Transmitter.instance.Send(new OpenPopupSC("POPUP_ACCOUNT_UNAVAILABLE"));
                    LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

                }
                else
                {
                    OnLoginSuccess();
                    shouldSendPid = true;
                    PlayerPrefs.SetString(TOKEN_PLAYER_PREFS, payload.m_payload.m_token);
                    Debug.Log("AppSessionManager: Login payload received.");
                    Debug.Log("AppSessionManager: Login Successful.");
                    if (m_data == null)
                    {
                        m_data = new SessionData();
                    }
                    m_data.loginData = payload.m_payload;
                
                    UserDataManager.instance.Initialize(m_data.loginData);
                    try
                    {
                        // For example, content hash abc with key dev hashes the string abcdev;
                        // without a content hash, the hash saved earlier is reused.
                        if (m_data.loginData != null && !string.IsNullOrEmpty(m_data.loginData.m_contentHash))
                        {
                            m_loginHash = GenerateHash(m_data.loginData.m_contentHash, m_secretKey);
                        }
                        else
                        {
                            m_loginHash = PlayerPrefs.GetString(CONTENT_HASH_PLAYER_PREFS);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("AppSessionManager: Failed to load Hash: " + e);
                        return;
                    }
                    PlayerPrefs.SetString(CONTENT_HASH_PLAYER_PREFS, instance.GetLoginHash());

                    PlayerPrefs.Save();

                    MobilePluginControl.instance.SetXauthToken(payload.m_payload.m_token);

                    Transmitter.instance.Send(new LoginSuccessSC(payload.m_payload));
                }
               
                
            }
            else
            {
                // The failure branch reads an error code from the payload, so a failed response is
                // expected to carry one.
                OnLoginUnsuccessfull(payload.m_payload.m_error.m_code);
                Transmitter.instance.Send(new CallLoginFailedSC(payload.m_payload.m_error.m_code));
            }

        }

        protected virtual void OnLoginFailure()
        {
            
        }
        
        protected virtual void OnLoginTimeOut()
        {
            
        }

        protected virtual void OnLoginSuccess()
        {
          
        }
        
        protected virtual void OnLoginUnsuccessfull(int code)
        {
            
        }

        public virtual void HandleSC(LoginSuccessSC command)
        {
            
        }

        public void HandleSC(ValidateSC command)
        {
            Validate(OnLoginValidated);
        }

        /// <summary>
        /// Requires m_data.loginData to be set, because its token is read for the request. The hash
        /// is recomputed the same way as on login, or falls back to the saved one. A hash error
        /// logs and sends nothing. Only a completion callback is registered here.
        /// </summary>
        protected void Validate(Action<SessionValidationResponse> onComplete)
        {
            try
            {
                if (m_data.loginData != null && !string.IsNullOrEmpty(m_data.loginData.m_contentHash))
                {
                    m_loginHash = GenerateHash(m_data.loginData.m_contentHash, m_secretKey);
                }
                else
                {
                    m_loginHash = PlayerPrefs.GetString(CONTENT_HASH_PLAYER_PREFS);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("Failed to load Hash: " + e);
                return;
            }
            var dict = new Dictionary<string, string>();
            dict.Add(TOKEN, m_data.loginData.m_token);
            dict.Add(CONTENT_TOKEN, m_secretKey);
            dict.Add(CONTENT_HASH, m_loginHash);
            WebServicesWrapper.instance.ApiRequestWithEndpoint<SessionValidationResponse>(VALIDATE_KEY, dict, onComplete);
        }

        /// <summary>
        /// Only a non-empty token in the response replaces loginData; the payload still initializes
        /// UserDataManager either way. The current hash and token are then saved and pushed to the
        /// plugin. A failed validation calls Logout, which sends the LogoutSC that this class
        /// itself handles.
        /// </summary>
        protected void OnLoginValidated(SessionValidationResponse response)
        {
            if (response.success)
            {

                Debug.Log("Login Validation Successful");
                if (!string.IsNullOrEmpty(response.m_token))
                {
                    response.userDataPayload.m_token = response.m_token;
                    m_data.loginData = response.userDataPayload;
                }

               

                UserDataManager.instance.Initialize(response.userDataPayload);
                
                PlayerPrefs.SetString(CONTENT_HASH_PLAYER_PREFS, instance.GetLoginHash());
                PlayerPrefs.SetString(TOKEN_PLAYER_PREFS, instance.GetToken());
                
                PlayerPrefs.Save();
                
                MobilePluginControl.instance.SetXauthToken(GetToken());

                Transmitter.instance.Send(new ValidatedSessionSC(response.userDataPayload));
            }
            else
            {
                Debug.Log("Validation Failed");
                Logout();
            }
        }

        /// <summary>
        /// On a failed response the previous store-specific list, possibly null, stays as it was.
        /// </summary>
        public void OnStoreSpecificConstellationGetAppInfo(CYDAVIKWebServicesResponse<ConstellationAppEnumerateApps> response)
        {
            if (!response.m_success || response.m_payload == null)
            {
                Debug.LogError("AppSessionManager: Get app info response returned with a false success or invalid payload. Exiting deepLink preparation.");
                return;
            }          
            
            m_storeSpecificenumeratedAppList = response.m_payload.m_apps;
        }

        /// <summary>
        /// Unlike the store-specific handler, a failure here also routes to
        /// OnMemberGetValidLoginFailed, which loads the non-member home page in the base class.
        /// </summary>
        public void OnGetAppInfo(CYDAVIKWebServicesResponse<ConstellationAppEnumerateApps> response)
        {
            if (!response.m_success || response.m_payload == null)
            {
                Debug.LogError("AppSessionManager: Get app info response returned with a false success or invalid payload. Exiting xauth preparation.");
                OnMemberGetValidLoginFailed();
                return;
            }
        
            m_enumeratedAppList = response.m_payload.m_apps;
            
        }

        /// <summary>
        /// Failure and timeout callbacks for both requests only log, so the lists keep their
        /// earlier values.
        /// </summary>
        public void OnFailedOrTimeoutGetAppInfo()
        {
            Debug.LogError("XAUTH failed to initialize since end-points did not enumerate online, Xauth will use fallback values or fail");
        }
        
        public void OnFailedOrTimeoutStoreSpecificGetAppInfo()
        {
            Debug.LogError("Deep Links failed to initialize since end-points did not enumerate online");
        }
        
        /// <summary>
        /// Tries sibling-app tokens only when nothing is saved in PlayerPrefs, because
        /// HasExplicitLogoutInPlayerPrefs always returns false. Otherwise it resolves a pending
        /// logout the same way the ResourceEnumerateSC handler does.
        /// </summary>
        public void BeginXauthAttempt()
        {
            if (!HasSessionDataInPlayerPrefs() && !HasExplicitLogoutInPlayerPrefs())
            {
                string tokens = MobilePluginControl.instance.GetXauthTokens();
                
                CallMemberGetValidLogin(tokens);
            }
            else
            {
                Debug.Log("Xauth requirements not met, should either restore session from PlayerPrefs token or transition to NMHP");
                if (m_loggingOut)
                {
                    if (HasSessionDataInPlayerPrefs())
                    {
                        Transmitter.instance.Send(new RestoreSessionSC());
                    }
                    else
                    {
                        LoadSceneAfterLogout();
                    }
                    m_loggingOut = false;
                }
            }
        }

        /// <summary>
        /// The tokens string is treated as a JSON array, since "[]" counts as empty. It is wrapped
        /// in brackets untouched, so ["a","b"] becomes [["a","b"]], a single argument holding the
        /// list.
        /// </summary>
        public void CallMemberGetValidLogin(string tokensString)
        {
            if (string.IsNullOrEmpty(tokensString) || tokensString == "[]")
            {
                OnMemberGetValidLoginFailed();
                return;
            }

            Dictionary<string,string> dict = new Dictionary<string, string>();
            dict.Add("arguments", "["+tokensString+"]");
            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<MemberGetValidLogin>>(GET_VALID_LOGIN,dict,OnMemberGetValidLogin,OnMemberGetValidLoginFailed,OnMemberGetValidLoginTimeout);
        }

        /// <summary>
        /// A usable token is passed as the single argument to migrate_login. A null response or
        /// payload, a null token, or a false success all lead to the non-member home page.
        /// </summary>
        public void OnMemberGetValidLogin(CYDAVIKWebServicesResponse<MemberGetValidLogin> response)
        {
            if (response != null && response.m_payload != null && response.m_payload.m_token != null && response.m_success)
            {
                var token = response.m_payload.m_token;
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("arguments",JsonConvert.SerializeObject(new object[]{token}));
                WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<MemberMigrateLogin>>(MIGRATE_LOGIN, dict,OnMemberMigrateLogin,OnMemberGetValidLoginFailed,OnMemberGetValidLoginTimeout);
            }
            else
            {
                Debug.LogError("OnMemberGetValidLogin API response was null or unsuccessful, calling OnXauthFailed");
                OnMemberGetValidLoginFailed();
            }
        }

        /// <summary>
        /// Saves the hash of the returned content hash and device key, together with the token, and
        /// then sends RestoreSessionSC so that the saved pair is validated. Failures here only log
        /// and do not change the scene.
        /// </summary>
        public virtual void OnMemberMigrateLogin(CYDAVIKWebServicesResponse<MemberMigrateLogin> response)
        {
            if (response.m_success && response.m_payload != null)
            {
                if (response.m_payload.m_loginInfo != null && response.m_payload.m_loginInfo.m_token != null && response.m_payload.m_loginInfo.m_contentHash != null)
                {
                    var hash = GenerateHash(response.m_payload.m_loginInfo.m_contentHash, m_secretKey);
                    PlayerPrefs.SetString(CONTENT_HASH_PLAYER_PREFS, hash);
                    PlayerPrefs.SetString(TOKEN_PLAYER_PREFS, response.m_payload.m_loginInfo.m_token);
                    PlayerPrefs.Save();

                    MobilePluginControl.instance.SetXauthToken(response.m_payload.m_loginInfo.m_token);
                    Transmitter.instance.Send(new RestoreSessionSC());
                }
                else
                {
                    Debug.LogError("Login_Info was null or invalid from MemberMigrateLogin API response");
                }
            }
            else
            {
                Debug.LogError("Failed to migrate login in OnMemberMigrateLogin callback");
            }
            
        }
        
        /// <summary>
        /// Virtual; the base version loads the non-member home page, and all sibling-token failure
        /// paths end here.
        /// </summary>
        public virtual void OnMemberGetValidLoginFailed()
        {
            Transmitter.instance.Send(new LoadSceneSC("NonMemberHomePage"));
        }

        public void OnMemberGetValidLoginTimeout()
        {
            Debug.LogWarning("X-auth request timed out: OnMemberGetValidLoginTimeout");
            OnMemberGetValidLoginFailed();
        }

        /// <summary>
        /// Starts from an empty SessionData and sends the saved token and hash. RestorePidValue is
        /// called before the request goes out. The response goes to OnLoginValidated, so a rejected
        /// session logs out.
        /// </summary>
        public void HandleSC(RestoreSessionSC command)
        {
            m_data = new SessionData();

            var hash = PlayerPrefs.GetString(CONTENT_HASH_PLAYER_PREFS);
            var token = PlayerPrefs.GetString(TOKEN_PLAYER_PREFS);
            m_loginHash = hash;

            var dict = new Dictionary<string, string>();
            dict.Add(TOKEN, token);
            dict.Add(CONTENT_TOKEN, m_secretKey);
            dict.Add(CONTENT_HASH, m_loginHash);
            WebServicesWrapper.instance.RestorePidValue();
            WebServicesWrapper.instance.ApiRequestWithEndpoint<SessionValidationResponse>(VALIDATE_KEY, dict, OnLoginValidated);
        }

        public void SetPidWasSent()
        {
            shouldSendPid = false;
        }

        /// <summary>
        /// Returns an empty string, never null, when session data, the user model or its token is
        /// missing.
        /// </summary>
        public string GetToken()
        {
            if (m_data == null)
            {
                Debug.LogWarning("AppSessionManager: GetToken: No session data found.");
                return string.Empty;
            }

            if (m_data.loginData == null)
            {
                Debug.LogWarning("AppSessionManager: GetToken: No user-data model found.");
                return string.Empty;
            }

            if (string.IsNullOrEmpty(m_data.loginData.m_token))
            {
                Debug.LogWarning("AppSessionManager: GetToken: No token found in current user-data model");
                return string.Empty;
            }

            Debug.Log("AppSessionManager: GetToken: Token found on current user-data model.");
            return m_data.loginData.m_token;
        }

        /// <summary>
        /// Does nothing when the token is unchanged or no user model exists; otherwise it updates
        /// memory, PlayerPrefs and the plugin together.
        /// </summary>
        public void SetNewToken(string szToken)
        {
            if (m_data.loginData == null)
            {
                Debug.LogWarning("AppSessionManager: SetNewToken: No user-data model found.");
                return;
            }

            if (m_data.loginData.m_token != szToken)
            {
                m_data.loginData.m_token = szToken;
                PlayerPrefs.SetString(TOKEN_PLAYER_PREFS, szToken);
                PlayerPrefs.Save();
                MobilePluginControl.instance.SetXauthToken(szToken);

                Debug.Log("Token updated.");
            }
        }

        public string GetLoginHash()
        {
            return m_loginHash;
        }

        /// <summary>
        /// Joins contentHash and token, treating null as empty, and returns null when both are
        /// empty. Otherwise it takes the SHA-512 of the UTF-8 bytes. BitConverter gives text like
        /// 0A-1B-..., which becomes 0a1b..., 128 lowercase hex characters.
        /// </summary>
        public string GenerateHash(string contentHash, string token)
        {
            var combinedHashString
                = (string.IsNullOrEmpty(contentHash) ? string.Empty : contentHash)
                  + (string.IsNullOrEmpty(token) ? string.Empty : token);
            if (string.IsNullOrEmpty(combinedHashString))
            {
                Debug.LogError("AppSessionManager: Empty string can't be turned into encoded hash.");
                return null;
            }
            var buffer = Encoding.UTF8.GetBytes(combinedHashString);


            byte[] hashed;
            using (var sha = SHA512.Create())
            {
                hashed = sha.ComputeHash(buffer);
            }

            string hash = BitConverter.ToString(hashed);
            hash = hash.Replace("-", string.Empty).ToLower();
            return hash;
        }

        public bool HasExplicitLogoutInPlayerPrefs()
        {
            // Always false here, so only a saved session blocks a sibling-token attempt.
            return false;
        }

        public bool HasSessionDataInPlayerPrefs()
        {
            var hash = PlayerPrefs.GetString(CONTENT_HASH_PLAYER_PREFS);
            var token = PlayerPrefs.GetString(TOKEN_PLAYER_PREFS);

            if (string.IsNullOrEmpty(hash) || string.IsNullOrEmpty(token))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resets memory and sends LogoutSC, whose handler resets again and deletes the saved
        /// session.
        /// </summary>
        protected void Logout()
        {
            m_data = new SessionData();

            Transmitter.instance.Send(new LogoutSC());
        }

        /// <summary>
        /// Removes both keys and the plugin's token before saving, so a later
        /// HasSessionDataInPlayerPrefs returns false.
        /// </summary>
        public void DeleteSessionDataFromPlayerPrefs()
        {
            PlayerPrefs.DeleteKey(CONTENT_HASH_PLAYER_PREFS);
            PlayerPrefs.DeleteKey(TOKEN_PLAYER_PREFS);
            MobilePluginControl.instance.DeleteXauthToken();
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The flag is set before WebServicesWrapper.Initialize is called, so the next
        /// ResourceEnumerateSC or BeginXauthAttempt resolves the logout.
        /// </summary>
        public void HandleSC(LogoutSC command)
        {
            m_data = new SessionData();
            DeleteSessionDataFromPlayerPrefs();
            Transmitter.instance.Send(new ChangeShellPanelSC(false));
            m_loggingOut = true;
            WebServicesWrapper.instance.Initialize();
        }

        protected void ShowExitMessage()
        {
            Transmitter.instance.Send(new OpenPopupSC("POPUP_END_SESSION_CONFIRM"));
        }

        #endregion -- /Public Methods ------------------------------------------------


        #region -- Private Methods --------------------------------------------------

        public void HandleSC(ActionStackIsEmptySC command)
        {
            ShowExitMessage();
        }

        /// <summary>
        /// True only when neither a saved session nor a version key exists, as on a first launch
        /// after install.
        /// </summary>
        protected void CheckForOutdatedCookies()
        {
            m_shouldClearCookies = !HasSessionDataInPlayerPrefs() && !HasUnityAppVersion();
        }
        
        /// <summary>
        /// A read-once flag: a second call returns false until Awake runs again.
        /// </summary>
        public bool ConsumeShouldClearCookies()
        {
            bool shouldClearCookies = m_shouldClearCookies;
            m_shouldClearCookies = false;
            return shouldClearCookies;
        }

        /// <summary>
        /// Runs on every launch after config loads, so the version key exists on later launches and
        /// blocks the cookie flag.
        /// </summary>
        protected IEnumerator CheckForOutdatedAppVersion()
        {
            yield return new WaitUntil(() => AppData.IsConfigLoaded);

            SaveUnityAppVersion();
        }

        protected bool HasUnityAppVersion()
        {
            return PlayerPrefs.HasKey(APP_VERSION);
        }

        protected void SaveUnityAppVersion()
        {
            PlayerPrefs.SetString(APP_VERSION, AppData.AppVersion);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// On resume, with a user model loaded and the network connected, the session is
        /// re-validated; a rejection logs out.
        /// </summary>
        protected void OnApplicationPause(bool paused)
        {
            if (!paused && m_data.loginData != null && ConstellationConnectivityManager.Instance.IsNetworkConnected())
            {
                Validate(OnLoginValidated);
            }
        }

        #endregion -- /Private Methods -------------------------------------------
    }
}
