/*
 * Output command that carries the chosen difficulty level and the number of levels;
 * ChangeLevelDifficultyPanel reads both through its listener, and Execute itself returns 0.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class SetLevelDifficultyOC : OutputCommand
    {

        public SetLevelDifficultyOC()
        {

        }


        public SetLevelDifficultyOC(int levelDifficulty, int countLevelDifficulty)
        {
            // Both values are stored as given, with no check that the level is below the count.
            this.levelDifficulty = levelDifficulty;
            this.countLevelDifficulty = countLevelDifficulty;
        }

        public int levelDifficulty
        {
            get;
            set;
        }


        public int countLevelDifficulty
        {
            get;
            set;
        }


        protected override float Execute(View view)
        {


            return 0f;
        }
    }
}
