using System;
using UnityEngine;

namespace Core.Localization.LinguaFranca.Runtime
{
    /// <summary>
    /// Attribute that indicates that the attributed code element is for localization.
    /// </summary>
    public class BaseTranslationAttribute : Attribute
    {
        /// <summary>
        /// the key of the to-translate text
        /// </summary>
        public string key;

        /// <summary>
        /// the context of this to-translate text
        /// </summary>
        public string context;

        /// <summary>
        /// plural name of translation text (if using)
        /// </summary>
        public string pluralForm;
        
        /// <summary>
        /// Is the key value is allowed to duplicated
        /// </summary>
        public bool allowDuplicatedkey;

        public BaseTranslationAttribute(string key, string context = null, string pluralForm = null, bool allowDuplicatedkey = true)
        {
            this.key = key;
            this.context = context;
            this.pluralForm = pluralForm;
            this.allowDuplicatedkey = allowDuplicatedkey;
        }
    }
}
