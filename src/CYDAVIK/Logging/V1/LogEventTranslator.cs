#define DEBUG

using UnityEngine;

namespace CYDAVIK.Logging.V1
{
    /// <summary>
    /// Log event translator.
    /// Use cases: Translate between log event & all its details (e.g. from Auth) 
    ///            to a format a Logger can accept.
    /// </summary>
    public abstract class LogEventTranslator<T, U> : MonoBehaviour where T : MonoBehaviour where U : LogEventPayload
    {
        protected LogEventTranslator()
        {
        }

        private static T m_instance;
        public static T instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = GameObject.FindObjectOfType(typeof(T)) as T;
                }
                return m_instance;
            }
        }
    }
}
