/*
 * Command that switches the active document's level difficulty without entering the undo history.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class SetLevelDifficultyIC : InputCommand
    {
        public SetLevelDifficultyIC()
        {
        }

        public SetLevelDifficultyIC(int levelDifficulty)
        {
            this.levelDifficulty = levelDifficulty;
        }

        public int levelDifficulty { get; set; }

        // no UnExecute: kept out of the undo history
        public override bool IsCommandForHistory()
        {
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            var outputCmds = new List<OutputCommand>();
            // Only a real change produces output: a SetLevelDifficultyOC with the new level and
            // the document's level count, followed by the model's own change commands. Setting the
            // current level again returns an empty list.
            if (model.activeDocument.currentLevelDifficulty != levelDifficulty)
            {
                outputCmds.Add(new SetLevelDifficultyOC(levelDifficulty, model.activeDocument.levelDifficultiesCount));
                outputCmds.AddRange(model.GetChangeLevelDifficultyCommands(levelDifficulty));
            }
            return outputCmds;
        }
    }
}
