namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using UnityEngine;

    public class PaintByExampleModel : DrawingModel
    {
        public LevelDifficulty difficulty { get; set; }

        public PaintByDocument GetPaintBytDocument()
        {
            return activeDocument as PaintByDocument;
        }

        public override List<OutputCommand> GetStartDocumentCommands()
        {
            PaintByDocument doc = GetPaintBytDocument();
            List<OutputCommand> list = base.GetStartDocumentCommands();

            list.AddRange(new SelectToolContainerIC(int.MinValue).Invoke(this));
            list.AddRange(new SelectToolIC(int.MinValue).Invoke(this));

            list.AddRange(new SelectColorIC(1, Color.red).Invoke(this));
            list.Add(new SelectPaletteOC(doc.palette));
            list.AddRange(new SelectToolIC(6).Invoke(this));

            list.AddRange(new SelectColorIC(0, Color.red).Invoke(this));
            list.AddRange(new SelectColorIC(1, Color.blue).Invoke(this));
            return list;
        }

        public override Type GetRecomendedDocumentType()
        {
            return typeof(PaintByDocument);
        }
    }
}
