// Stand-in for the Unity engine (not Unity's code): Instantiate's deep copy of an object, its children
// and components with their serialized field values; references inside the copy point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            Host.BuildScene(() =>
            {
                GameObject root = CloneTree(source, map, made);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldPositionStays);
                foreach (var pair in map.ToArray())
                {
                    Component s = pair.Key as Component;
                    if (s != null && !(s is Transform)) CopyFields(s, pair.Value, s.GetType(), map);
                }
            });
            return (GameObject)map[source];
        }

        internal static Component Counterpart(GameObject source, GameObject clone, Component comp)
        {
            Transform t = clone.transform;
            var path = new List<int>();
            for (Transform s = comp.transform; s != source.transform; s = s.parent) path.Insert(0, s.GetSiblingIndex());
            foreach (int i in path) t = t.GetChild(i);
            int index = comp.gameObject.m_components.IndexOf(comp);
            return t.gameObject.m_components[index];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            dst.m_activeSelf = src.m_activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            if (src.transform is RectTransform) dst.AddComponent<RectTransform>();
            CopyTransform(src.transform, dst.transform);
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component copy = Host.CreateComponent(c.GetType());
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children)
            {
                if (child.m_destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map, made);
                cc.transform.m_parent = dst.transform;
                dst.transform.m_children.Add(cc.transform);
            }
            made.Add(dst);
            return dst;
        }

        static void CopyTransform(Transform s, Transform d)
        {
            d.localPosition = s.localPosition;
            d.localRotation = s.localRotation;
            d.localScale = s.localScale;
            RectTransform rs = s as RectTransform, rd = d as RectTransform;
            if (rs != null)
            {
                CopyFields(rs, rd, typeof(RectTransform), null);
                rd.localPosition = rs.localPosition;
            }
        }

        /// <summary>Copies the fields Unity would serialize: everything of the engine's own types, the public and
        /// [SerializeField] fields of the project's.</summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!engine && !Host.IsSerialized(f)) continue;
                    object v = f.GetValue(src);
                    f.SetValue(dst, CopyValue(v, map, engine));
                }
            }
        }

        static bool IsEngine(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return t.Assembly == s_engine || n == "Plugins";
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engine)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
            object mapped;
            if (map != null && map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            // A struct is returned as it is, so an object reference inside it still points into
            // the source hierarchy, while Unity remaps such references inside a serialized struct
            // to the copy.
            if (t.IsValueType) return v;
            Delegate d = v as Delegate;
            if (d != null) return Remap(d, map);
            if (map == null) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, engine), i);
                return copy;
            }
            IList list = v as IList;
            if (list != null && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[v] = copy;
                foreach (object item in list) copy.Add(CopyValue(item, map, engine));
                return copy;
            }
            // A value of a project class not marked Serializable is shared with the source here;
            // Unity does not serialize such a field, so it is not copied from the source at all.
            if (!engine && !t.IsSerializable && !IsEngine(t)) return v;
            if (v is IDictionary || t.Namespace != null && t.Namespace.StartsWith("System")) return v;
            object obj = FormatterServices.GetUninitializedObject(t);
            // Registering the copy before its fields keeps shared and cyclic references shared in
            // the clone; Unity's default serialization copies a plain serializable class inline
            // for each field, so two fields holding one instance get separate copies there.
            map[v] = obj;
            CopyFields(v, obj, t, map);
            return obj;
        }

        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            if (map == null) return d;
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                object target;
                Delegate one = part;
                if (part.Target != null && map.TryGetValue(part.Target, out target))
                    one = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }

        sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
