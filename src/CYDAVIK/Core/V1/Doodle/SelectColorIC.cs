/*
 * Undoable command that sets the primary colour (index 0) or the secondary colour (any other
 * index), remembering the old colour for undo.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class SelectColorIC : InputCommand
    {
        public SelectColorIC()
        {
        }

        public SelectColorIC(int colorIndex, Color newColor)
        {
            this.colorIndex = colorIndex;
            this.newColor = newColor;
        }

        public int colorIndex { get; set; }
        public Color newColor { get; set; }
        public Color oldColor { get; set; }

        public override string ToString()
        {
            // Channels are scaled to 0–255 and truncated. For example, index 0 with r=1, g=0.5,
            // b=0 gives "SelectColor 0:(255,127,0)".
            return string.Format("SelectColor {0}:({1},{2},{3})", colorIndex, (int)(newColor.r*255),
                (int)(newColor.g*255), (int)(newColor.b*255));
        }


        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            if (colorIndex == 0)
            {
                // oldColor is captured on each Execute, so a redo saves the value that is current
                // at that moment.
                oldColor = doc.primaryColor;
                doc.primaryColor = newColor;
            }
            else
            {
                oldColor = doc.secondaryColor;
                doc.secondaryColor = newColor;
            }

            // A palette with one entry is created only when the document has none. An existing
            // palette only receives the new active id.
            if (doc.palette == null)
            {
                doc.palette = new ColorInfoContainer();
                doc.palette.Add(new ColorInfo(colorIndex, newColor));
            }
            doc.palette.ActiveColorId = colorIndex;
            return new List<OutputCommand>
            {
                new SelectColorOC(colorIndex, newColor)
            };
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();

            // Restores the same colour slot that Execute changed.
            if (colorIndex == 0)
                doc.primaryColor = oldColor;
            else
                doc.secondaryColor = oldColor;

            return new List<OutputCommand>
            {
                new SelectColorOC(colorIndex, oldColor)
            };
        }
    }
}
