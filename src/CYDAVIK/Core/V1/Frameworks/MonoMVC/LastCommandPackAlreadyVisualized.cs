/*
 * Input command that changes nothing. Execute returns an empty list, so Facade.Run queues no
 * output for the view.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;
    using UnityEngine;

    // Command executed by if command queue has been complite
    public class LastCommandPackAlreadyVisualized : InputCommand
    {
        public LastCommandPackAlreadyVisualized()
        { }

        /// <summary>
        /// Kept out of history, so it never reaches Undo or Redo.
        /// </summary>
        public override bool IsCommandForHistory()
        {
            return false;
        }

        /// <summary>
        /// The Time.time stamp lets log lines for separate instances be told apart.
        /// </summary>
        public override string ToString()
        {
            return "com " + this.GetType().Name + " time=" + Time.time;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            List<OutputCommand> outputCommands = new List<OutputCommand>();
            return outputCommands;
        }
    }
}
