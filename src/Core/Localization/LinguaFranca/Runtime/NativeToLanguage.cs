/*
 * Maps short language codes to Language values, and using the indexer with an unlisted code throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

namespace Core.Localization.LinguaFranca.Runtime
{
    public static class NativeToLanguage
    {
        public static Dictionary<string, Language> mapping = new Dictionary<string, Language>()
        {
            {"en",Language.en_US},
            {"zhs",Language.zh_CN },
            {"zht",Language.zh_TW }
        };
    }
}
