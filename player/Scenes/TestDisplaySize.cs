// The TestDisplaySize test scene stand-in: the script with its two labels (the diagonal with the DPI, and
// the phone-or-tablet verdict).
namespace Player
{
    public static partial class Scenes
    {
        [Scene("TestDisplaySize")]
        static void TestDisplaySize()
        {
            Build.Add<TestDisplaySize>("TestDisplaySize");
        }
    }
}
