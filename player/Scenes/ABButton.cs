// The ABButton scene stand-in: the A/B button that opens the ABSwitcher tool scene.
namespace Player
{
    public static partial class Scenes
    {
        [Scene("ABButton")]
        static void ABButton()
        {
            Build.Add<ABButton>("ABButton");
        }
    }
}
