// Stand-in for Unity's AnimationClip and AnimationEvent (not Unity's code): a clip keeps its curves only for its
// length (the last key time of any curve) and its events, which Animation sends as messages when played.
// Curves are not applied to the animated properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public SendMessageOptions messageOptions { get; set; }

        /// <summary>Calls the event's function on each behaviour of the object that has it, with the parameter
        /// its signature asks for (float, int, string, object reference or the event), as Unity does.</summary>
        internal void Send(GameObject go)
        {
            bool any = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (!UnityStandIn.Messages.Has(mb, functionName)) continue;
                any = true;
                UnityStandIn.Messages.Invoke(mb, functionName, Argument(mb.GetType()), true);
            }
            if (!any && messageOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("AnimationEvent '" + functionName + "' on animation '" + go.name + "' has no receiver! Are you missing a component?");
        }

        object Argument(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != functionName || ps.Length != 1) continue;
                    Type p = ps[0].ParameterType;
                    if (p == typeof(float)) return floatParameter;
                    if (p == typeof(int)) return intParameter;
                    if (p == typeof(string)) return stringParameter;
                    if (p == typeof(AnimationEvent)) return this;
                    return p.IsInstanceOfType(objectReferenceParameter) ? objectReferenceParameter : null;
                }
            return null;
        }
    }

    public sealed class AnimationClip : Object
    {
        readonly Dictionary<string, AnimationCurve> m_curves = new Dictionary<string, AnimationCurve>();
        AnimationEvent[] m_events = new AnimationEvent[0];

        public bool legacy { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }

        public float length
        {
            get { return m_curves.Values.Where(c => c.length > 0).Select(c => c[c.length - 1].time).DefaultIfEmpty(0f).Max(); }
        }

        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])m_events.Clone(); }
            set { m_events = value == null ? new AnimationEvent[0] : value.OrderBy(e => e.time).ToArray(); }
        }

        public void AddEvent(AnimationEvent evt) { events = m_events.Concat(new[] { evt }).ToArray(); }

        /// <summary>A null curve removes the binding, as in Unity.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            string key = relativePath + "|" + type.FullName + "|" + propertyName;
            if (curve == null) m_curves.Remove(key);
            else m_curves[key] = new AnimationCurve(curve.keys) { preWrapMode = curve.preWrapMode, postWrapMode = curve.postWrapMode };
        }

        public void ClearCurves() { m_curves.Clear(); }
    }
}
