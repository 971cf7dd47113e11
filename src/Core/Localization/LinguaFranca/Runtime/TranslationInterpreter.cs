/*
 * Resolves a key and optional context to display text, loading each language's JSON table on first
 * use and caching it. LocalizeString tries the current language, read from
 * TranslationManager.instance, and then en_US, through TryGetText, which reads tables via
 * GetTable.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Core.Localization.LinguaFranca.Runtime
{
    /// <summary>
    /// Looks texts up by key (and context) in the current language's table, the resource
    /// Localization/&lt;language&gt; (JSON: context, "" for none, to key to text). A key the table
    /// lacks falls back to the en_US table, then to the key itself.
    /// </summary>
    public class TranslationInterpreter
    {
        private const Language FALLBACK_LANGUAGE = Language.en_US;

        private static TranslationInterpreter m_instance;
        /// <summary>
        /// Cached by language, then context, then key. Only GetTable fills it and nothing clears
        /// it, so a resource is parsed once per run.
        /// </summary>
        private readonly Dictionary<Language, Dictionary<string, Dictionary<string, string>>> m_tables =
            new Dictionary<Language, Dictionary<string, Dictionary<string, string>>>();

        public static TranslationInterpreter instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new TranslationInterpreter();
                }
                return m_instance;
            }
        }

        public string LocalizeString(string key, string context = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            string text;
            // Reading currentLanguage can create a TranslationManager GameObject. When the current
            // language is en_US, the fallback repeats the same lookup.
            if (TryGetText(TranslationManager.instance.currentLanguage, key, context, out text)
                || TryGetText(FALLBACK_LANGUAGE, key, context, out text))
            {
                return text;
            }
            return key;
        }

        private bool TryGetText(Language language, string key, string context, out string text)
        {
            Dictionary<string, string> texts;
            text = null;
            // A null context is looked up as "". The key must be in that exact context's map, so a
            // key stored only under another context is not found.
            return GetTable(language).TryGetValue(context ?? string.Empty, out texts) && texts.TryGetValue(key, out text);
        }

        private Dictionary<string, Dictionary<string, string>> GetTable(Language language)
        {
            Dictionary<string, Dictionary<string, string>> table;
            if (!m_tables.TryGetValue(language, out table))
            {
                TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
                // A missing resource yields an empty table that is not cached, so Resources.Load
                // runs again on every later lookup for that language.
                if (asset == null)
                {
                    return new Dictionary<string, Dictionary<string, string>>();
                }
                table = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);
                m_tables.Add(language, table);
            }
            return table;
        }
    }
}
