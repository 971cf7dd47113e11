/*
 * Builds a test paint-by document from code. It loads a background texture from streaming assets,
 * sizes the document to that texture and fills in five fixed regions. It then makes the document
 * the model's active document, runs the add-layer and start-activity commands, and returns their
 * combined output.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
	public class PaintByExampleCreateNewDocumentIC : CreateNewDrawingDocumentIC
	{
		public PaintByExampleCreateNewDocumentIC()
		{
		}

		protected override List<OutputCommand> Execute(Model model)
		{
            Texture2D backgroundTexture = FileSystem.instance.LoadTextureForCurrentDocument(
                DocumentFolderType.STREAMING_ASSETS,
                "paintbymodel/initialdocs/doc_0_for_test_from_code",
                "test_back");

            PaintByDocument document = new PaintByDocument();
            InitTestDrawingDocument(document, backgroundTexture.width, backgroundTexture.height);
            CreateTestRegionForColor(document);
			// The document is assigned before the nested commands below are invoked on the model.
			model.activeDocument = document;

            // Width and height are set again from the texture after initialisation, so they always
            // match the loaded background.
            document.width = backgroundTexture.width;
            document.height = backgroundTexture.height;
            document.levelDifficultiesCount = 4;

            List<OutputCommand> outputCommands = new List<OutputCommand>();
            outputCommands.AddRange(new AddLayerIC(backgroundTexture).Invoke(model));
            outputCommands.AddRange(new StartActivityIC().Invoke(model));

            return outputCommands; 
		 }

		public void CreateTestRegionForColor(PaintByDocument doc)
		{
            doc.elements = new PaintByElementContainer();
            // Arguments are the palette colour id, the number position, and the texture pixel that
            // DoesChangedPixelCorrect samples. Colour ids 5 and 7 each appear in two regions. The
            // container is new, so clearing it leaves it empty either way.
            doc.elements.ClearChildren();
            doc.elements.Add(new PaintByElement(2, new Vector2(-298, -219), new Vector2(10, 10)));
            doc.elements.Add(new PaintByElement(5, new Vector2(-222, -116), new Vector2(5, 259)));
            doc.elements.Add(new PaintByElement(5, new Vector2(238, -25), new Vector2(625, 259)));
            doc.elements.Add(new PaintByElement(7, new Vector2(-240, 100), new Vector2(11, 370)));
            doc.elements.Add(new PaintByElement(7, new Vector2(113, 100), new Vector2(600, 370)));
		}
	}
}
