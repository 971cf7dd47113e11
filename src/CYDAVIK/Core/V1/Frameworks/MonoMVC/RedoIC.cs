/*
 * Re-applies the next command in the active document's history and moves historyPointer forward to
 * it.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Input command to redo last action
    public class RedoIC : InputCommand
    {
        public RedoIC()
        { }

        public override bool IsCommandForHistory()
        {
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            Document doc = model.activeDocument;
            // Nothing to redo when the pointer is at the last entry. This includes an empty
            // history, where Count - 1 and the pointer are both -1.
            if (doc.historyPointer == doc.history.Count - 1)
            {
                return new List<OutputCommand>();
            }

            // Example: 3 entries with the pointer at 1 move the pointer to 2 and invoke history[2]
            // again.
            doc.historyPointer++;
            InputCommand restoreCom = doc.history[doc.historyPointer];

            List<OutputCommand> outputCommands = restoreCom.Invoke(model);
            // The history update is queued after the re-invoked command's own output.
            outputCommands.Add(new UpdateHistoryOC(doc.history, doc.historyPointer));
            return outputCommands;
        }

        protected override List<OutputCommand> UnExecute(Model model)
        {
            return new List<OutputCommand>();
        }
    }
}
