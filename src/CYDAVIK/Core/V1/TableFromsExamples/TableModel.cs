/*
 * A model whose active document is a table document. Starting a document selects and shows the
 * table with the smallest id.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using System;
    using System.Collections.Generic;

    public class TableModel : Model
    {
        public TableModel()
        {
        }

        public TableDocument GetTableDocument()
        {
            // Returns null when the active document is missing or is not a TableDocument.
            return activeDocument as TableDocument;
        }

        public override List<OutputCommand> GetStartDocumentCommands()
        {
            List<OutputCommand> result = new List<OutputCommand>();

            // -1 makes ShowTableIC fall back to the container's smallest table id.
            result.AddRange(new ShowTableIC(-1).Invoke(this));

            return result;
        }

        public override Type GetRecomendedDocumentType()
        {
            return typeof(TableDocument);
        }
    }
}
