/*
 * Sets the model's active document to the sample TableDocument, then returns the commands of
 * StartActivityIC run on that model.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using System.Collections.Generic;

    public class TableCreateNewDocumentIC : CreateNewDocumentIC
    {
        protected override List<OutputCommand> Execute(Model model)
        {
            model.activeDocument = TableDocument.Test_Create();
            List<OutputCommand> list = new List<OutputCommand>();
            // The document is assigned first, so StartActivityIC sees the new document.
            list.AddRange(new StartActivityIC().Invoke(model));
            return list;
        }
    }
}
