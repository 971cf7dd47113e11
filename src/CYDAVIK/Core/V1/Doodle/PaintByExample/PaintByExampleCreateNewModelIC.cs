/*
 * Builds a fresh paint-by-example model with a layer limit, a beginner difficulty and a default
 * toolbox, then returns the model's start commands for the view. InitDefaultTool builds the
 * toolbox as four tool containers with ids 0 to 3. Each container holds the same ten tool kinds in
 * the same order. The containers differ only in some numeric constructor arguments.
 */
namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class PaintByExampleCreateNewModelIC : CreateNewDrawingModelIC
    {
        /// <summary>
        /// The previous model is ignored, so nothing carries over from it. The new model is filled
        /// in fully before GetStartModelCommands turns it into output commands.
        /// </summary>
        protected override List<OutputCommand> Execute(Model oldModel)
        {
            PaintByExampleModel result = new PaintByExampleModel();
            result.maxLayerNumber = 100;
            // Called before the difficulty is set. It replaces any toolbox with a new one.
            InitDefaultTool(result);
            result.difficulty = LevelDifficulty.BEGINER;
            // The returned list is whatever the model's start commands are. This method adds none
            // of its own.
            return result.GetStartModelCommands();
        }

        /// <summary>
        /// Any existing toolbox on the model is discarded, not merged. Containers are added to the
        /// toolbox before they are filled, so the toolbox holds the same container objects that are
        /// then populated.
        /// </summary>
        public override void InitDefaultTool(DrawingModel model)
        {
            model.toolbox = new ToolBox();

            {
                ToolContainer toolcontainer = new ToolContainer();
                toolcontainer.id = 0;

                model.toolbox.Add(toolcontainer);

                // In every container the first constructor argument runs 0 through 9 in the same
                // order of tool kinds, so a given number matches the same kind of tool in all four
                // sets.
                toolcontainer.Add(new PencilTool(0, 1));
                toolcontainer.Add(new CircleBrushTool(1, 30, 0.5f, false));
                toolcontainer.Add(new EraserTool(2, 32, 0.5f));
                toolcontainer.Add(new CircleBrushTool(3, 50, 1, true));
                toolcontainer.Add(new LineTool(4, 5, 1));
                toolcontainer.Add(new RectTool(5, 2));
                // BucketTool(6, true, 32) and StampTool(7, 32) are identical in all four
                // containers. The pencil, brushes, eraser, line, rect, dropper and star arguments
                // vary between them.
                toolcontainer.Add(new BucketTool(6, true, 32));
                toolcontainer.Add(new StampTool(7, 32));
                toolcontainer.Add(new DropperTool(8, 2));
                // Across containers 0 to 3 the star's sixth argument steps 3, 4, 5, 6, and every
                // other star argument stays the same.
                toolcontainer.Add(new StarTool(9, 5, 0.31415927f, false, false, 3, 0.4f, 1));
            }

            {
                ToolContainer toolcontainer = new ToolContainer();
                toolcontainer.id = 1;

                model.toolbox.Add(toolcontainer);

                // Container 1 differs from container 0 mainly in larger numeric arguments.
                // Examples are brush 30 to 60, eraser 32 to 64 and the second brush 50 to 100.
                toolcontainer.Add(new PencilTool(0, 3));
                toolcontainer.Add(new CircleBrushTool(1, 60, 0.75f, false));
                toolcontainer.Add(new EraserTool(2, 64, 0.5f));
                toolcontainer.Add(new CircleBrushTool(3, 100, 1, true));
                toolcontainer.Add(new LineTool(4, 10, 1));
                toolcontainer.Add(new RectTool(5, 8));
                toolcontainer.Add(new BucketTool(6, true, 32));
                toolcontainer.Add(new StampTool(7, 32));
                toolcontainer.Add(new DropperTool(8, 32));
                toolcontainer.Add(new StarTool(9, 5, 0.31415927f, false, false, 4, 0.4f, 1));
            }

            {
                ToolContainer toolcontainer = new ToolContainer();
                toolcontainer.id = 2;

                model.toolbox.Add(toolcontainer);

                toolcontainer.Add(new PencilTool(0, 3));
                toolcontainer.Add(new CircleBrushTool(1, 15, 0.75f, false));
                toolcontainer.Add(new EraserTool(2, 16, 0.5f));
                toolcontainer.Add(new CircleBrushTool(3, 100, 1, true));
                toolcontainer.Add(new LineTool(4, 2, 1));
                toolcontainer.Add(new RectTool(5, 8));
                toolcontainer.Add(new BucketTool(6, true, 32));
                toolcontainer.Add(new StampTool(7, 32));
                toolcontainer.Add(new DropperTool(8, 32));
                toolcontainer.Add(new StarTool(9, 5, 0.31415927f, false, false, 5, 0.4f, 1));
            }

            {
                ToolContainer toolcontainer = new ToolContainer();
                toolcontainer.id = 3;

                model.toolbox.Add(toolcontainer);

                toolcontainer.Add(new PencilTool(0, 3));
                toolcontainer.Add(new CircleBrushTool(1, 5, 1.75f, false));
                toolcontainer.Add(new EraserTool(2, 8, 0.5f));
                toolcontainer.Add(new CircleBrushTool(3, 100, 1, true));
                toolcontainer.Add(new LineTool(4, 1, 1));
                toolcontainer.Add(new RectTool(5, 1));
                toolcontainer.Add(new BucketTool(6, true, 32));
                toolcontainer.Add(new StampTool(7, 32));
                toolcontainer.Add(new DropperTool(8, 1));
                toolcontainer.Add(new StarTool(9, 5, 0.31415927f, false, false, 6, 0.4f, 1));
            }
        }
    }
}
