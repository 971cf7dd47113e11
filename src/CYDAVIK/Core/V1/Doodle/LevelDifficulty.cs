/*
 * The difficulty a drawing activity model starts with.
 */
namespace CYDAVIK.Core.V1.Doodle
{
    public enum LevelDifficulty
    {
        BEGINER
    }
}
