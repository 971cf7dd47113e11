/*
 * Undoes the command at historyPointer in the active document's history and steps the pointer
 * back, so the pointer always marks the last applied command.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Command to undo last action device
    public class UndoIC : InputCommand
    {
        public UndoIC()
        { }

        public override bool IsCommandForHistory()
        {
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            Document doc = model.activeDocument;
            // A pointer of -1 means every entry has already been undone, or ClearHistoryIC has
            // reset the history.
            if (doc.history.Count == 0 || doc.historyPointer == -1)
            {
                return new List<OutputCommand>();
            }

            InputCommand undoCom = doc.history[doc.historyPointer];

            // Example: 3 entries with the pointer at 2 undo history[2] and leave the pointer at 1.
            // A following RedoIC moves it back to 2 and re-invokes that command.
            doc.historyPointer--;
            List<OutputCommand> outputCommands = undoCom.UnInvoke(model);
            outputCommands.Add(new UpdateHistoryOC(doc.history, doc.historyPointer));
            return outputCommands;
        }

        protected override List<OutputCommand> UnExecute(Model model)
        {
            return new List<OutputCommand>();
        }
    }
}
