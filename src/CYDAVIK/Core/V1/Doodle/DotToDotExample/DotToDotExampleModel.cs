/*
 * Dot-to-dot model that extends DrawingModel. Document start selects tool containers and tools and
 * sets colour slots 0 and 1 to red and blue. A difficulty change rebuilds the drawing layer and
 * picks a tool by difficulty. It also switches the controller's auto-drawing mode, sets the helper
 * circle's visibility from the level record, and resets progress. Each step invokes an input
 * command on this model and appends its output commands after the base class's.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;
using System;
using CYDAVIK.Core.V1.Doodle.DotToDotExample;


namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotExampleModel : DrawingModel
    {

        public DotToDotDocument GetDotToDotDocument()
        {
            return activeDocument as DotToDotDocument;
        }

        public override List<OutputCommand> GetStartDocumentCommands()
        {
            var startDocumentCommands = base.GetStartDocumentCommands();

            startDocumentCommands.AddRange(new SelectToolContainerIC(int.MinValue).Invoke(this));
            startDocumentCommands.AddRange(new SelectToolIC(int.MinValue).Invoke(this));

            startDocumentCommands.AddRange(new SelectColorIC(0, Color.red).Invoke(this));
            startDocumentCommands.AddRange(new SelectColorIC(1, Color.blue).Invoke(this));

            // Runs after the int.MinValue selections, so tool 4 ends up selected when a document
            // starts.
            startDocumentCommands.AddRange(new SelectToolIC(4).Invoke(this));

            return startDocumentCommands;
        }




        public override List<OutputCommand> GetChangeLevelDifficultyCommands(int levelDifficulty)
        {
            var changeDifficultyCommands = base.GetChangeLevelDifficultyCommands(levelDifficulty);

            var drawingController = DrawingController.instance as DotToDotDrawingController;
            var currentDoc = activeDocument as DotToDotDocument;
            // Difficulties 0 and 1 use tool 4; 2 and above use tool 0.
            var diffToolIndex = (levelDifficulty < 2 ? 4 : 0);

            // The controller is changed directly, outside the command output. The level is read
            // with the document's currentLevelDifficulty, not the levelDifficulty argument.
            drawingController.ChangeAutoDrawingState(currentDoc.levels.GetById(currentDoc.currentLevelDifficulty).isClickNeeded);

            // Drops the layer at -1 and adds a fresh one, so lines drawn at the previous
            // difficulty are gone.
            changeDifficultyCommands.AddRange(new DeleteLayerIC(-1).Invoke(this));
            changeDifficultyCommands.AddRange(new AddLayerIC().Invoke(this));

            changeDifficultyCommands.AddRange(new SelectToolIC(diffToolIndex).Invoke(this));

            // The bool constructor leaves dotIndex at 0, so this command moves the circle back to
            // the first dot as well as setting its visibility.
            changeDifficultyCommands.Add(new UpdateCurrentCircleAroundDotPositionOC(currentDoc.levels.GetById(currentDoc.currentLevelDifficulty).isVisibleDotHelper));
            
            // Done after the commands are built. The circle command already targets dot 0, so the
            // two agree.
            currentDoc.ResetCurrentDotIndex();

            return changeDifficultyCommands;
        }


        public override Type GetRecomendedDocumentType()
        {
            return typeof(DotToDotDocument);
        }

    }
}
