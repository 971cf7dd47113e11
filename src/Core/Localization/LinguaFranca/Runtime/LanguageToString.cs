/*
 * The language codes the backend names its localized content by ("<context>_en-US"), one for each Language.
 */
using System.Collections.Generic;

namespace Core.Localization.LinguaFranca.Runtime
{
    public static class LanguageToString
    {
        public static Dictionary<Language, string> languageToString = new Dictionary<Language, string>()
        {
            {Language.en_US, "en-US"},
            {Language.zh_CN, "zh-CN"},
            {Language.zh_TW, "zh-TW"}
        };
    }
}
