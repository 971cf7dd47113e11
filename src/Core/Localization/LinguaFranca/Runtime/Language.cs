/*
 * The languages the app can be shown in; NativeToLanguage maps the native codes to them.
 */
namespace Core.Localization.LinguaFranca.Runtime
{
    public enum Language
    {
        en_US,
        zh_CN,
        zh_TW
    }
}
