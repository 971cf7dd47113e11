// Stand-in for the Unity engine (not Unity's code): finds and calls the message methods (Awake, Update,
// SendMessage targets, animation events...) by name on a component's concrete type, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods called `name` on the type, most derived first (a base method hidden by a derived one is left out).</summary>
        static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] found;
            if (s_cache.TryGetValue((type, name), out found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (list.Exists(x => x.GetParameters().Length == n)) continue;
                    list.Add(m);
                }
            }
            found = list.ToArray();
            s_cache[(type, name)] = found;
            return found;
        }

        public static bool Has(Component c, string name) { return Find(c.GetType(), name).Length > 0; }

        static MethodInfo Pick(MethodInfo[] methods, object arg, bool hasArg)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                if (ps.Length == 0) none = m;
                if (ps.Length == 1 && !hasArg && ps[0].ParameterType.IsValueType && none == null) none = m;
            }
            return none;
        }

        /// <summary>Calls the message on one component; an exception is logged as Unity does. A method returning
        /// IEnumerator is started as a coroutine. Returns whether a receiver existed.</summary>
        public static bool Invoke(Component c, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Pick(Find(c.GetType(), name), arg, hasArg);
            if (m == null) return false;
            object[] args;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) args = null;
            else args = new[] { hasArg ? arg : Activator.CreateInstance(ps[0].ParameterType) };
            try
            {
                object r = m.Invoke(c, args);
                IEnumerator e = r as IEnumerator;
                if (e != null && c is MonoBehaviour) Coroutines.Start((MonoBehaviour)c, e, null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex, c);
            }
            return true;
        }

        /// <summary>Calls a method by name and returns the IEnumerator it gives (StartCoroutine(string)).</summary>
        public static IEnumerator InvokeForEnumerator(Component c, string name, object arg)
        {
            MethodInfo m = Pick(Find(c.GetType(), name), arg, arg != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            return (IEnumerator)m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>SendMessage: every live component of the object that has the method.</summary>
        public static bool Send(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (Component c in go.GetComponents<Component>())
                any |= Invoke(c, name, arg, arg != null);
            return any;
        }
    }
}
