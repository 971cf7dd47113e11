/*
 * Creates an empty TableModel, ignores the previous model, and returns that model's start
 * commands.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using System.Collections.Generic;

    public class TableCreateNewModelIC : CreateNewModelIC
    {
        protected override List<OutputCommand> Execute(Model modelOld)
        {
            TableModel model = new TableModel();
            return model.GetStartModelCommands();
        }
    }
}
