namespace CYDAVIK.DalneTia.Models.UserDataPayload
{
    /// <summary>
    /// Container for cookie specification data.
    /// </summary>
    public class Cookie
    {
        /// <summary>
        /// name cookie
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string m_name;

        /// <summary>
        /// value cookie
        /// </summary>
        [Newtonsoft.Json.JsonProperty("value")]
        public string m_value;

        /// <summary>
        /// epoch time (null for session cookie)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("expire")]
        public int? m_expire = null;

        /// <summary>
        /// URL path cookie only valid under (null for all paths)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("path")]
        public string m_path = null;

        /// <summary>
        /// URL domain cookie only valid under (null for all domains)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("domain")]
        public string m_domain = null;

        /// <summary>
        /// https only cookie (default false)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("secure")]
        public bool m_secure = false;

        public Cookie()
        {
            m_name = null;
            m_value = null;
            m_expire = null;
            m_path = null;
            m_domain = null;
            m_secure = false;
        }

        /// <summary>
        /// Copy constructor for an existing cookie.
        /// </summary>
        /// <param name="inCookie"></param>
        public Cookie(Cookie inCookie)
        {
            UnityEngine.Debug.LogWarning("UnityCookie: Cookie with name: " + inCookie.m_name + " // copied into a new cookie.");
            m_name = inCookie.m_name;
            m_value = inCookie.m_value;
            m_expire = inCookie.m_expire;
            m_path = inCookie.m_path;
            m_domain = inCookie.m_domain;
            m_secure = inCookie.m_secure;
        }

        /// <summary>
        /// Constructor for an existing cookie, except with a different name.
        /// </summary>
        /// <param name="inCookie"></param>
        /// <param name="inNewName"></param>
        public Cookie(Cookie inCookie, string inNewName)
        {
            UnityEngine.Debug.LogWarning("UnityCookie: New cookie with name: " + inNewName + " // created from another cookie with name: " + inCookie.m_name);
            m_name = inNewName;
            m_value = inCookie.m_value;
            m_expire = inCookie.m_expire;
            m_path = inCookie.m_path;
            m_domain = inCookie.m_domain;
            m_secure = inCookie.m_secure;
        }
    }
}
