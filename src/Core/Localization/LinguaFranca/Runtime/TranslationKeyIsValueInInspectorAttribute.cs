using System;

namespace Core.Localization.LinguaFranca.Runtime
{
    /// <summary>
    /// Marks a string or Text field whose value set in the inspector is the key: TranslationManager
    /// replaces it by the key's translation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TranslationKeyIsValueInInspectorAttribute : BaseTranslationAttribute
    {
        public TranslationKeyIsValueInInspectorAttribute(string context = null) : base(null, context)
        {
        }
    }
}
