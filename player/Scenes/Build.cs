// The generic builder of the scene and prefab stand-ins: makes objects with components and fills the
// serialized component, GameObject and art fields that a scene file would have set, with child objects
// of the declared type and blank placeholder art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class Build
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A new object (under the parent, if any) with the components, each filled one level deep.</summary>
        public static GameObject Obj(string name, Transform parent, params Type[] components)
        {
            bool ui = parent != null && parent.GetComponentInParent<Canvas>() != null || Array.Exists(components, IsUi);
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) Fill(go.AddComponent(t), 1);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Obj(name, parent, typeof(T)).GetComponent<T>();
        }

        static bool IsUi(Type t)
        {
            return t.Namespace == "UnityEngine.UI" || t.Namespace == "TMPro" || t == typeof(Canvas) || t == typeof(RectTransform)
                || typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(t);
        }

        /// <summary>Fills the component's empty serialized fields: components and objects become child objects
        /// named after the field, sprites, textures and clips blank placeholders; `depth` levels down.</summary>
        public static void Fill(Component c, int depth)
        {
            if (depth <= 0 || c == null) return;
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    if (!UnityStandIn.Host.IsSerialized(f)) continue;
                    object current = f.GetValue(c);
                    if (current is UnityEngine.Object && (UnityEngine.Object)current != null) continue;
                    object made = Make(f.FieldType, FieldName(f.Name), c.transform, depth);
                    if (made != null) f.SetValue(c, made);
                }
            }
        }

        /// <summary>Sets a serialized field (private ones included) as the scene file would.</summary>
        public static void Set(Component c, string field, object value)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(c, value); return; }
            }
            throw new MissingFieldException(c.GetType().Name, field);
        }

        static string FieldName(string name)
        {
            if (name.StartsWith("m_")) name = name.Substring(2);
            name = name.TrimStart('_');
            return name.Length == 0 ? "Field" : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        static object Make(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(GameObject)) return Obj(name, parent);
            if (type == typeof(Transform)) return Obj(name, parent).transform;
            if (type == typeof(RectTransform))
            {
                GameObject go = new GameObject(name, typeof(RectTransform));
                go.transform.SetParent(parent, false);
                return go.transform;
            }
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
            {
                GameObject go = Obj(name, parent);
                Component made = go.AddComponent(type);
                Fill(made, depth - 1);
                return made;
            }
            if (type == typeof(Sprite)) return Blank.Sprite(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Blank.Texture(name);
            if (type == typeof(AudioClip)) return Blank.Clip(name, 1f);
            return null;
        }
    }

    /// <summary>Blank placeholder art where the code needs a sprite, texture or clip.</summary>
    public static class Blank
    {
        public static Texture2D Texture(string name)
        {
            return new Texture2D(4, 4) { name = name };
        }

        public static Sprite Sprite(string name)
        {
            Sprite s = UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
