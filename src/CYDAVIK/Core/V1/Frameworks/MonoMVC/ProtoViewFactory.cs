/*
 * Builds a lookup from protoId to the ProtoView entries assigned in the inspector and serves them
 * by id through a static instance. Awake publishes the instance and fills the map, so GetProtoById
 * only works after this component has woken. Null entries and later duplicates of an id are logged
 * and skipped, so the first entry with each id wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class ProtoViewFactory : MonoBehaviour 
    {
        [SerializeField] protected List<ProtoView> protoObjectViews;
        protected Dictionary<int, ProtoView> m_protoObjectMap;
        protected Dictionary<int, List<ProtoView>> m_protoObjectPool;

        /// <summary>
        /// Set in Awake; if several factories wake, the one that woke last is the one returned.
        /// </summary>
        public static ProtoViewFactory instance { get; private set; }

        private void Awake()
        {
            instance = this;
            Init();
        }

        void Init()
        {
            m_protoObjectPool = new Dictionary<int, List<ProtoView>>();
            m_protoObjectMap = new Dictionary<int, ProtoView>();

            int index = 0;
            foreach (var protoObject in protoObjectViews)
            {
                if (protoObject == null)
                {
                    Debug.LogError("Null ElementDetected in ProtoViewFactory index=" + index++);
                    continue;
                }
                if (m_protoObjectMap.ContainsKey(protoObject.protoId))
                {
                    Debug.LogError("Two protoView with sane protoiId found protoId = " + protoObject.protoId + " (second object will be ignored obj= " + protoObject.gameObject.name + ") first is " + m_protoObjectMap[protoObject.protoId].gameObject.name);
                }
                else
                {
                    m_protoObjectMap.Add(protoObject.protoId, protoObject);
                }
                index++;
            }
        }

        /// <summary>
        /// Returns null and logs an error for an unknown id, so callers must check the result.
        /// </summary>
        public ProtoView GetProtoById(int protoId)
        {
            if (m_protoObjectMap.ContainsKey(protoId))
            {
                return m_protoObjectMap[protoId];
            }
            Debug.LogError("Try to get object with protoId = " + protoId + " but object this protoId not found  in ProtoViewFactory");
            return null;
        }
    }
}
