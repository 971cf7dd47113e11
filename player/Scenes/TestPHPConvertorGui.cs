// The TestPHPConvertorGui test scene stand-in: the IMGUI panel whose "test" button exports a sample bundle
// build description as PHP.
using CYDAVIK.Core.V1.Frameworks.Serialization.PHP;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("TestPHPConvertorGui")]
        static void TestPHPConvertorGui()
        {
            Build.Add<TestPHPConvertorGui>("TestPHPConvertorGui");
        }
    }
}
