/*
 * Moves the selection to the table before or after the currently selected one. If there is no
 * neighbor it emits a message; otherwise it hands off to ShowTableIC.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using System.Collections.Generic;

    public class ShowNextTableIC : InputCommand
    {
        public ShowNextTableIC(bool toPreviosTable)
        {
            this.toPreviosTable = toPreviosTable;
        }

        private bool toPreviosTable { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:toPreviosTable={1}", GetType().Name, toPreviosTable);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            TableDocument doc = (modelBase.activeDocument as TableDocument);
            List<OutputCommand> result = new List<OutputCommand>();

            int tableId;
            if (toPreviosTable)
            {
                tableId = doc.tables.GetPrevChildId(doc.selectedTableId);
            }
            else
            {
                tableId = doc.tables.GetNextChildId(doc.selectedTableId);
            }
            // A negative id from GetPrevChildId or GetNextChildId is treated as having no neighbor
            // in that direction. The selection is then left unchanged.
            if (tableId < 0)
            {
               result.Add(new ShowMessageOC("No Table", "This is a " + (toPreviosTable ? "first" : "last") + " table of " + doc.tables.count + ")", 0));
            } else
            {
                // Delegating to ShowTableIC means the selected id is updated and the ShowTableOC
                // is built there, not here.
                result.AddRange(new ShowTableIC(tableId).Invoke(modelBase));
            }
            return result;
        }
    }
}
