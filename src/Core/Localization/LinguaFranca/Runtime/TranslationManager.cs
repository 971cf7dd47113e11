/*
 * Finds every live MonoBehaviour and uses reflection to walk its fields and properties class by
 * class. It writes translated text from TranslationInterpreter into each member of type string or
 * Text that carries a BaseTranslationAttribute. For a Text member, the component's text changes
 * and the member itself is untouched. Keys of [TranslationKeyIsValueInInspector] members are
 * captured on their first pass and reused, so later passes translate the original key rather than
 * text that is already translated.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Core.Localization.LinguaFranca.Runtime
{
    /// <summary>
    /// Keeps the current language and translates the scene. SendTranslationMessage sets every string
    /// or Text field and property of the live components marked [Translation] to its key's text, and
    /// every one marked [TranslationKeyIsValueInInspector] to the text of the value it first held.
    /// Changing the language translates again. The instance is the first one awakened, or one made
    /// on demand and kept across scene loads.
    /// </summary>
    public class TranslationManager : MonoBehaviour
    {
        /// <summary>
        /// DeclaredOnly makes each type report just its own members, private ones included; the
        /// walks in Translate supply the inherited ones.
        /// </summary>
        private const BindingFlags MEMBERS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static TranslationManager m_instance;
        private Language m_currentLanguage = Language.en_US;
        // the inspector value of each [TranslationKeyIsValueInInspector] member: its key
        private readonly Dictionary<KeyValuePair<object, MemberInfo>, string> m_inspectorKeys = new Dictionary<KeyValuePair<object, MemberInfo>, string>();

        public static TranslationManager instance
        {
            get
            {
                if (m_instance == null)
                {
                    // A manager already in the scene is adopted as it is; unlike the one created
                    // below, it is not marked DontDestroyOnLoad.
                    m_instance = FindObjectOfType<TranslationManager>();
                    if (m_instance == null)
                    {
                        GameObject holder = new GameObject("TranslationManager");
                        DontDestroyOnLoad(holder);
                        m_instance = holder.AddComponent<TranslationManager>();
                    }
                }
                return m_instance;
            }
        }

        public Language currentLanguage
        {
            get { return m_currentLanguage; }
            set
            {
                // Assigning the language already in use makes no pass; a real change retranslates
                // every live component at once.
                if (m_currentLanguage != value)
                {
                    m_currentLanguage = value;
                    SendTranslationMessage();
                }
            }
        }

        private void Awake()
        {
            // Only the first manager to wake becomes the instance; any later one stays in the
            // scene but is never reached through instance.
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        public void SendTranslationMessage()
        {
            // FindObjectsOfType returns components of active objects only, so inactive UI keeps
            // its old text until a pass runs while it is active.
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                Translate(behaviour);
            }
        }

        private void Translate(MonoBehaviour target)
        {
            foreach (FieldInfo field in target.GetType().GetFieldInfosIncludingBaseClasses(MEMBERS))
            {
                BaseTranslationAttribute attribute = GetAttribute(field, field.FieldType);
                if (attribute != null)
                {
                    TranslateMember(target, field, field.FieldType, attribute, field.GetValue(target), value => field.SetValue(target, value));
                }
            }
            // Climbs base types and stops at MonoBehaviour, so properties declared by
            // MonoBehaviour and its ancestors are never visited.
            for (System.Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (PropertyInfo property in type.GetProperties(MEMBERS))
                {
                    BaseTranslationAttribute attribute = GetAttribute(property, property.PropertyType);
                    // Indexers and read-only or write-only properties are skipped, because the
                    // value is read once and written back once.
                    if (attribute == null || property.GetIndexParameters().Length > 0 || !property.CanRead || !property.CanWrite)
                    {
                        continue;
                    }
                    // A static property is read and written with a null owner, so it is translated
                    // again for each component of its type.
                    object owner = property.GetGetMethod(true).IsStatic ? null : target;
                    TranslateMember(target, property, property.PropertyType, attribute, property.GetValue(owner, null), value => property.SetValue(owner, value, null));
                }
            }
        }

        private static BaseTranslationAttribute GetAttribute(MemberInfo member, System.Type type)
        {
            // The type test runs before the attribute lookup, so an attributed member of any other
            // type is ignored.
            if (type != typeof(string) && type != typeof(Text))
            {
                return null;
            }
            return (BaseTranslationAttribute)System.Attribute.GetCustomAttribute(member, typeof(BaseTranslationAttribute));
        }

        private void TranslateMember(MonoBehaviour target, MemberInfo member, System.Type type, BaseTranslationAttribute attribute, object current, System.Action<string> setText)
        {
            Text text = current as Text;
            if (type == typeof(Text))
            {
                // An unassigned Text member is left alone. Otherwise the setter is replaced so
                // that the Text component's text changes and the member keeps pointing at the same
                // component.
                if (text == null)
                {
                    return;
                }
                setText = value => text.text = value;
            }
            string key = attribute.key;
            if (attribute is TranslationKeyIsValueInInspectorAttribute)
            {
                // Remembered per Text component when there is one, else per owning component, each
                // paired with the member. For example, the first pass reads "menu.play" from a
                // label and stores it; after the label shows the translation, later passes still
                // look up "menu.play".
                var memberKey = new KeyValuePair<object, MemberInfo>(text != null ? (object)text : target, member);
                if (!m_inspectorKeys.TryGetValue(memberKey, out key))
                {
                    // A null string member gives a null key, which LocalizeString returns
                    // unchanged, so the member stays null.
                    key = text != null ? text.text : (string)current;
                    m_inspectorKeys.Add(memberKey, key);
                }
            }
            setText(TranslationInterpreter.instance.LocalizeString(key, attribute.context));
        }
    }
}
