// Stand-in for Unity's AnimationClip and AnimationEvent (not Unity's code): a clip keeps its curves and its events,
// which Animation sends as messages when played; its length is the last key time of any curve. Sampling sets the
// bound transform, RectTransform and Graphic colour properties (m_LocalPosition, m_LocalScale, m_LocalRotation,
// m_AnchoredPosition, m_AnchorMin, m_AnchorMax, m_SizeDelta, m_Color) of the object at each curve's path.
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
            if (!any)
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
        readonly Dictionary<(string path, Type type, string property), AnimationCurve> m_curves = new Dictionary<(string, Type, string), AnimationCurve>();
        AnimationEvent[] m_events = new AnimationEvent[0];

        public bool legacy { get; set; }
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

        /// <summary>A null curve removes the binding, as in Unity.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            var key = (relativePath ?? "", type, propertyName);
            if (curve == null) m_curves.Remove(key);
            else m_curves[key] = new AnimationCurve(curve.keys) { preWrapMode = curve.preWrapMode, postWrapMode = curve.postWrapMode };
        }

        /// <summary>Sets each bound property under the root to its curve's value at the time.</summary>
        internal void Sample(GameObject root, float time)
        {
            foreach (var c in m_curves)
            {
                Transform t = c.Key.path.Length == 0 ? root.transform : root.transform.Find(c.Key.path);
                if (t != null && c.Value.length > 0) Set(t, c.Key.type, c.Key.property, c.Value.Evaluate(time));
            }
        }

        static void Set(Transform t, Type type, string property, float v)
        {
            int dot = property.LastIndexOf('.');
            string name = dot < 0 ? property : property.Substring(0, dot);
            int i = dot < 0 ? 0 : Math.Max("xyzw".IndexOf(property[dot + 1]), "rgba".IndexOf(property[dot + 1]));
            RectTransform rt = t as RectTransform;
            // Only the property names below take effect; any other bound property is skipped
            // without notice, while Unity's legacy clips can also animate other float properties
            // of the bound component, such as a script's serialized float fields.
            switch (name)
            {
                case "m_LocalPosition": { Vector3 p = t.localPosition; p[i] = v; t.localPosition = p; break; }
                case "m_LocalScale": { Vector3 p = t.localScale; p[i] = v; t.localScale = p; break; }
                case "m_LocalRotation":
                    {
                        Quaternion q = t.localRotation;
                        if (i == 0) q.x = v; else if (i == 1) q.y = v; else if (i == 2) q.z = v; else q.w = v;
                        float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                        if (m > 0f) t.localRotation = new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
                        break;
                    }
                case "m_AnchoredPosition": if (rt != null) { Vector2 p = rt.anchoredPosition; p[i] = v; rt.anchoredPosition = p; } break;
                case "m_AnchorMin": if (rt != null) { Vector2 p = rt.anchorMin; p[i] = v; rt.anchorMin = p; } break;
                case "m_AnchorMax": if (rt != null) { Vector2 p = rt.anchorMax; p[i] = v; rt.anchorMax = p; } break;
                case "m_SizeDelta": if (rt != null) { Vector2 p = rt.sizeDelta; p[i] = v; rt.sizeDelta = p; } break;
                case "m_Color":
                    {
                        UI.Graphic g = t.GetComponent(type) as UI.Graphic;
                        if (g == null) break;
                        Color c = g.color;
                        if (i == 0) c.r = v; else if (i == 1) c.g = v; else if (i == 2) c.b = v; else c.a = v;
                        g.color = c;
                        break;
                    }
            }
        }
    }
}
