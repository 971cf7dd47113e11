/*
 * Drawing document for the dot game. It holds the dots, the per-difficulty level records, and
 * currentDotIndex, the id of the next dot the player must reach.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotDocument : DrawingDocument
    {
        public DotToDotDocument() : base()
        {
        }

        public DotInfoContainer dots
        {
            get;
            set;
        }

        public LevelInfoContainer levels
        {
            get;
            set;
        }

        public int currentDotIndex
        {
            get;
            set;
        }


        public LevelInfo GetLevelInfo(int levelIndex)
        {
            // Level records are keyed by difficulty, so levelIndex is a difficulty value, not a
            // list position.
            var level = levels.GetById(levelIndex);

            return level;
        }

        public void ResetCurrentDotIndex()
        {
            // Called on a difficulty change so that progress restarts at dot 0.
            currentDotIndex = 0;
        }

    }
}
