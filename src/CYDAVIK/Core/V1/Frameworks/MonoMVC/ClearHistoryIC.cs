/*
 * Input command that empties the active document's history. It sets historyPointer to -1, which
 * UndoIC reads as nothing to undo, clears the list, and reports the new state through
 * UpdateHistoryOC.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Command for clear history of last commands
    public class ClearHistoryIC : InputCommand
    {
        public ClearHistoryIC()
        { }

        /// <summary>
        /// Kept out of history, so the clear itself cannot be undone, and UnExecute returns no
        /// output.
        /// </summary>
        public override bool IsCommandForHistory()
        {
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            Document doc = model.activeDocument;
            doc.historyPointer = -1;
            doc.history.Clear();
            return new List<OutputCommand> { new UpdateHistoryOC(doc.history, doc.historyPointer) };
        }

        protected override List<OutputCommand> UnExecute(Model model)
        {
            return new List<OutputCommand>();
        }
    }
}
