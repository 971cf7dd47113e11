/*
 * Keeps a single instance that listens for session commands and keeps the webview's plog and ulog
 * cookies in step with the cookie list held by UserDataManager. A login success or a validated
 * session starts a coroutine. It waits for the persistent webview to finish initializing, writes
 * the cookies, then sends UnityWebviewValidatedSC with the payload. The validationStarted flag
 * lets only the first of those two commands through until a restore, validate, call-login or
 * logout command resets it. Call-login and logout also wipe the webview's cookies and cache.
 * User-data updates and server changes rewrite the cookies only when names or values differ from
 * the list last written.
 */
using System.Linq;
using UnityEngine;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.Synapse.V1;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.DalneTia.UserData;

namespace CYDAVIK.DalneTia.Webview
{
    public class UnityWebviewSessionHandler : MonoBehaviour, 
        ISynapseListener<LoginSuccessSC>,
        ISynapseListener<ValidateSC>,
        ISynapseListener<RestoreSessionSC>,
        ISynapseListener<LogoutSC>,
        ISynapseListener<CallLoginSC>,
        ISynapseListener<ValidatedSessionSC>,
        ISynapseListener<UserDataUpdatedSC>,
        ISynapseListener<ChangeServerSC>
    {
        private const string PLOG_NAME = "plog";
        private const string ULOG_NAME = "ulog";

        public const bool m_cookiesSet = false;
        /// <summary>
        /// Set in Awake by the first component; any later duplicate removes itself.
        /// </summary>
        public static UnityWebviewSessionHandler instance;

        UserDataModel loginPayload;
        /// <summary>
        /// Copies of the cookies last written to the webview. m_Ulog may be a renamed copy of plog.
        /// </summary>
        Cookie m_Plog, m_Ulog;
        bool hasUlogValue = false;
        /// <summary>
        /// The list last read from UserDataManager, used by the update handlers to detect changes.
        /// </summary>
        List<Cookie> m_currentCookies;
        /// <summary>
        /// True while a login or validated-session payload is being handled, so the second of the
        /// two commands is ignored.
        /// </summary>
        bool validationStarted;

        GameObject sessionHandlerGameObject;

        #region MonoBehaviour Handlers
        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Debug.LogWarning("UnityWebviewSessionHandler already exists on game-object " + instance.gameObject.name
                    + ". Deleting redundant UnityWebviewSessionHandler on game-object " + gameObject.name);
                // Destroys only this component; the duplicate's game object stays.
                Destroy(this);
                return;
            }

            Debug.Log("UnityWebviewSessionHandler: Instanced. Instance-ID: " + GetInstanceID());
            instance = this;
        }
        #endregion
        
        #region Synapse Handlers
        public void HandleSC(RestoreSessionSC command)
        {
            validationStarted = false;
        }

        public void HandleSC(ValidateSC command)
        {
            validationStarted = false;
        }

        public void HandleSC(CallLoginSC command)
        {
            validationStarted = false;
            // Clears the webview cookies and cache before a fresh login, so the previous session
            // does not carry over.
            UnityWebviewController.instance.m_Webview.CleanCookie(null);
            UnityWebviewController.instance.m_Webview.CleanCache();
        }

        public void HandleSC(LoginSuccessSC command)
        {
            if (validationStarted)
            {
                return;
            }
            validationStarted = true;
            Debug.Log("UnityWebviewSessionHandler: Received LoginSuccessSC command. Handling it...");
            // Runs as a coroutine because it may have to wait frames for the webview to
            // initialize.
            StartCoroutine(HandleUserDataUpdate(command.LoginResponse));
        }

        public void HandleSC(ValidatedSessionSC command)
        {
            if (validationStarted)
            {
                return;
            }
            validationStarted = true;
            Debug.Log("UnityWebviewSessionHandler: Received ValidatedSessionSC command. Handling it...");
            StartCoroutine(HandleUserDataUpdate(command.userDataPayload));
        }

        public void HandleSC(LogoutSC command)
        {
            validationStarted = false;
            UnityWebviewController.instance.m_Webview.CleanCookie(null);
            UnityWebviewController.instance.m_Webview.CleanCache();
        }

        public void HandleSC(UserDataUpdatedSC command)
        {
            // CompareCookies returns true only for matching lists, so cookies are rewritten when
            // they changed or when either list is null.
            if (CompareCookies(m_currentCookies, UserDataManager.instance.GetCookiesList()))
            {
                return;
            }
            SetCookies();
        }

        public void HandleSC(ChangeServerSC command)
        {
            if (CompareCookies(m_currentCookies, UserDataManager.instance.GetCookiesList()))
            {
                return;
            }
            SetCookies();
        }

        void SetCookies()
        {
            // Reset on every call so an earlier ulog does not suppress the plog fallback.
            hasUlogValue = false;
            // Stored before the null check. A null list stays null, so the next CompareCookies
            // call returns false and another rewrite is attempted.
            m_currentCookies = UserDataManager.instance.GetCookiesList();
            if (m_currentCookies == null)
            {
                Debug.LogWarning("UnityWebviewSessionHandler: No cookies found in UserDataManager instance.");
                return;
            }
            foreach (Cookie cookie in m_currentCookies)
            {
                // Names match exactly and case-sensitively. If a name appears twice, the later
                // cookie wins.
                if (cookie.m_name.Equals(PLOG_NAME))
                {
                    m_Plog = new Cookie(cookie);
                }
                else if (cookie.m_name.Equals(ULOG_NAME))
                {
                    hasUlogValue = true;
                    m_Ulog = new Cookie(cookie);
                }
                else
                {
                    //do nothing with other cookies
                }
            }

            // Without a ulog cookie in the list, ulog takes plog's value under the name "ulog".
            // m_Plog is whatever was last assigned, possibly from an earlier call.
            if (!hasUlogValue)
            {
                Debug.LogWarning("UnityWebviewSessionHandler: Didn't receive ulog from API. Setting plog as the value of ulog.");
                m_Ulog = new Cookie(m_Plog, ULOG_NAME);
            }

            Debug.Log("UnityWebviewSessionHandler: Setting cookies.");
            // Only name and value are written, both under m_primaryDomain. The expire, path and
            // secure fields of the source cookies are not passed on.
            UnityWebviewController.instance.m_Webview.SetCookie(UnityWebviewController.m_primaryDomain, m_Plog.m_name, m_Plog.m_value, UnityWebviewController.m_primaryDomain);
            UnityWebviewController.instance.m_Webview.SetCookie(UnityWebviewController.m_primaryDomain, m_Ulog.m_name, m_Ulog.m_value, UnityWebviewController.m_primaryDomain);
        }
        #endregion

        IEnumerator HandleUserDataUpdate(UserDataModel inUserDataPayload)
        {
            // Polls once per frame until the persistent webview reports it is initialized.
            while(!UnityWebviewController.instance.m_persistentInitialized)
            {
                Debug.LogWarning("UnityWebviewSessionHandler: Waiting while persistent webview is still initializing. Please wait...");
                yield return null;
            }

            Debug.Log("UnityWebviewSessionHandler: Initialization.");
            loginPayload = inUserDataPayload;

            SetCookies();

            Debug.Log("UnityWebviewSessionHandler: Sending a WebviewValidatedSC");
            // Sent after SetCookies so that listeners reacting to validation find the webview
            // cookies already in place.
            Transmitter.instance.Send(new UnityWebviewValidatedSC(loginPayload));
        }

        #region Debug Methods
        public void DebugClearCookies()
        {
            UnityWebviewController.instance.m_Webview.CleanCookie(null);
        }

        public void DebugClearCache()
        {
            UnityWebviewController.instance.m_Webview.CleanCache();
        }

        #endregion
        /// <summary>
        /// Returns true only when both lists are non-null, have the same count, and every old
        /// cookie's name appears in the new list with an equal value. Order does not matter: old
        /// [plog=a, ulog=b] and new [ulog=b, plog=a] match. Old [plog=a, ulog=b] against new
        /// [plog=a, plog=a] returns false at ulog.
        /// </summary>
        bool CompareCookies(List<Cookie> old_cookies, List<Cookie> new_cookies)
        {
            if(old_cookies == null || new_cookies == null)
            {
                return false;
            }
            if(old_cookies.Count != new_cookies.Count)
            {
                return false;
            }

            foreach(Cookie old_cookie in old_cookies)
            {
                // Takes the first new cookie with the same name, so a duplicated name in the new
                // list is checked only once.
                Cookie new_cookie = new_cookies.FirstOrDefault((Cookie c) => c.m_name == old_cookie.m_name);

                if (new_cookie == null)
                {
                    return false;
                }
                if(old_cookie.m_value != new_cookie.m_value)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
