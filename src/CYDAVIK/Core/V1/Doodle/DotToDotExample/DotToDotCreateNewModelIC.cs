/*
 * Discards the old model, builds and initialises a fresh DotToDotExampleModel, and returns that
 * model's start commands for the view to run.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Doodle.DotToDotExample;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotCreateNewModelIC : CreateNewDrawingModelIC
    {
        protected override List<OutputCommand> Execute(Model oldModel)
        {
            var model = new DotToDotExampleModel();
            InitDrawingModel(model);

            return model.GetStartModelCommands();
        }

    }
}
