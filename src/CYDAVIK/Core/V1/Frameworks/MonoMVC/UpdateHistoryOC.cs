/*
 * Output command that gives the view a document's history list and current pointer. Its Execute
 * does nothing and returns 0.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Update history info of activity
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class UpdateHistoryOC : OutputCommand
    {
        public UpdateHistoryOC()
        { }

        public UpdateHistoryOC(List<InputCommand> history, int historyPointer, int tick = 0)
            : base(tick)
        {
            // Stores a reference to the document's list, not a copy, so later changes to that
            // history show through this command.
            this.history = history;
            this.historyPointer = historyPointer;
        }

        public List<InputCommand> history { get; set; }

        public int historyPointer { get; set; }

        protected override float Execute(View view)
        {
            return 0.0f;
        }
    }
}
