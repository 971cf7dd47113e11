/*
 * Gives each subclass T one shared component reached through Instance. The first read searches the
 * loaded scenes for T objects, logs an error if it finds more than one and keeps the first, and
 * only when none exist builds a new GameObject named after T with T attached.
 */
using UnityEngine;

namespace CYDAVIK.Core.Utils.V1
{
    public class BaseSingleton<T> : MonoBehaviour where T: MonoBehaviour
    {
        protected BaseSingleton()
        {
        }

        private static T m_instance;

        public static T Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed component as null, so the
                // search runs again after the cached one is destroyed.
                if (m_instance == null)
                {
                    Object[] support = FindObjectsOfType(typeof(T));
                    if (support.Length > 0)
                    {
                        if (support.Length > 1)
                        {
                            Debug.LogError("In the scene more then one singletons");
                        }

                        m_instance = (T) support[0];
                        return m_instance;
                    }

                    m_instance = Create();
                }

                return m_instance;
            }
        }

        private static T Create()
        {
            var go =new GameObject(typeof (T).Name);
            m_instance = go.AddComponent<T>();

            return m_instance;
        }
    }
}
