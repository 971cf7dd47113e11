// The ChangeLevelDifficultyPanel tool scene stand-in: the level buttons under a MonoMVC view.
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("ChangeLevelDifficultyPanel")]
        static void ChangeLevelDifficultyPanel()
        {
            Build.Add<ChangeLevelDifficultyPanel>("ChangeLevelDifficultyPanel", MonoMvcView());
        }
    }
}
