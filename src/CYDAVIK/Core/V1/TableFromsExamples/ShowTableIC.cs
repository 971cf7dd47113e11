/*
 * Makes a table the selected one in the active table document and emits a ShowTableOC for it. A
 * negative id selects the table with the smallest id.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using System.Collections.Generic;

    public class ShowTableIC : InputCommand
    {
        public ShowTableIC(int cardId)
        {
            this.cardId = cardId;
        }

        public int cardId { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, cardId);
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            TableModel tableModel = model as TableModel;
            TableDocument doc = tableModel.GetTableDocument();

            TableContainer container = doc.tables;
            // The property itself is overwritten, so after this runs cardId and ToString show the
            // id actually used.
            if (cardId < 0) {
                cardId = container.GetMinId();
            }
            // Assigned before the lookup, so an id with no table still becomes the selected id.
            doc.selectedTableId = cardId;
            List<OutputCommand> result = new List<OutputCommand>();
            Table table = container.GetById(cardId);
            // An unknown id returns an empty list, and nothing is shown.
            if (table != null) {
                result.Add(new ShowTableOC(table));
            }
            return result;
        }
    }
}
