using System;

namespace Core.Localization.LinguaFranca.Runtime
{
    /// <summary>
    /// Marks a string or Text field or property whose value is the translation of the key
    /// (TranslationManager sets it). On a class it only names the class's key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class TranslationAttribute : BaseTranslationAttribute
    {
        public TranslationAttribute(string key, string context = null, string pluralForm = null, bool allowDuplicatedkey = false)
            : base(key, context, pluralForm, allowDuplicatedkey)
        {
        }
    }
}
