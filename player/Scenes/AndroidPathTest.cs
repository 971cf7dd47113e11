// The AndroidPathTest test scene stand-in: the script whose IMGUI buttons read streaming assets files
// through WWW and FileSystem.
namespace Player
{
    public static partial class Scenes
    {
        [Scene("AndroidPathTest")]
        static void AndroidPathTest()
        {
            Build.Add<AndroidPathTest>("AndroidPathTest");
        }
    }
}
