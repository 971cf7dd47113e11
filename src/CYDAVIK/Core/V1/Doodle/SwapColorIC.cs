/*
 * Undoable command that swaps the primary and secondary colours and reports both slots.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SwapColorIC : InputCommand
    {
        public SwapColorIC()
        {
        }

        public override string ToString()
        {
            return string.Format("{0}", GetType().Name);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            // For example, primary blue and secondary red become primary red and secondary blue.
            var temp = doc.primaryColor;
            doc.primaryColor = doc.secondaryColor;
            doc.secondaryColor = temp;

            return new List<OutputCommand>
            {
                new SelectColorOC(0, doc.primaryColor),
                new SelectColorOC(1, doc.secondaryColor)
            };
        }

        /// <summary>
        /// Swapping is its own inverse, so undo runs Execute again and needs no saved state.
        /// </summary>
        protected override List<OutputCommand> UnExecute(Model model)
        {
            return Execute(model);
        }
    }
}
