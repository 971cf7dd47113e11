// The webview's scene stand-in ("GenericEmptyWebview"): an empty scene the app loads under the persistent
// webview while a page shows, so no native screen stays behind it.
namespace Player
{
    public static partial class Scenes
    {
        [Scene("GenericEmptyWebview")]
        static void GenericEmptyWebview()
        {
        }
    }
}
