/*
 * Builds a test dot-to-dot document and makes it the model's active document. Execute loads a
 * background texture from streaming assets and fills a new DotToDotDocument with five dots, a
 * palette and four level records. It sizes the document to that texture and then runs nested input
 * commands to add the layers and start the activity, collecting their output commands in order.
 * The document must be active before the AddLayerIC and StartActivityIC calls, because they
 * operate on the model passed to them.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Doodle.DotToDotExample;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotCreateNewDocumentIC : CreateNewDrawingDocumentIC
    {
        protected override List<OutputCommand> Execute(Model model)
        {
            Texture2D backTexture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "dottodotexamplemodel/initialdocs/doc_0_for_test_from_code", "test_back");
            DotToDotDocument doc = new DotToDotDocument();

            CreateEmptyDotToDot(doc, backTexture.width, backTexture.height);

            //Add new test doc to model
            model.activeDocument = doc;

            // The document takes the background texture's pixel size, so layers built afterwards
            // match it.
            doc.width = backTexture.width;
            doc.height = backTexture.height;

            List<OutputCommand> outputCommands = new List<OutputCommand>();

            // The background texture becomes the first layer, then a second layer is added with
            // the default constructor.
            outputCommands.AddRange(new AddLayerIC(backTexture, false, -1).Invoke(model));
            outputCommands.AddRange(new AddLayerIC().Invoke(model));

            outputCommands.AddRange(new StartActivityIC().Invoke(model));


            return outputCommands;
        }

        public void CreateEmptyDotToDot(DotToDotDocument doc, int width, int height)
        {
            // Base initialisation comes first, so the dots, palette and levels set afterwards are
            // not overwritten by it.
            InitTestDrawingDocument(doc, width, height);

            CreateTestDots(doc);

            doc.palette = CreateTestPallet();
            CreateTestLayers(doc);
        }

        public void CreateTestDots(DotToDotDocument doc)
        {
            doc.dots = new DotInfoContainer();
            doc.dots.ClearChildren();

            // Ids must run 0, 1, 2… without gaps, because the drawing commands only accept a move
            // from currentDotIndex to the next id. Positions are local offsets inside the dot
            // container.
            doc.dots.Add(new DotInfo(0, new Vector2(-201, -117)));
            doc.dots.Add(new DotInfo(1, new Vector2(44, -153)));
            doc.dots.Add(new DotInfo(2, new Vector2(67, -27)));
            doc.dots.Add(new DotInfo(3, new Vector2(-188, 38)));
            doc.dots.Add(new DotInfo(4, new Vector2(-52, 84)));
        }

        public void CreateTestLayers(DotToDotDocument doc)
        {
            doc.levels = new LevelInfoContainer();
            doc.levels.ClearChildren();

            // Arguments are id, isClickNeeded, isVisibleDotHelper and levelToolId. Ids equal
            // difficulty values, because lookups use GetById(currentLevelDifficulty).
            doc.levels.Add(new LevelInfo(0, true, true, 4));
            doc.levels.Add(new LevelInfo(1, true, false, 4));
            doc.levels.Add(new LevelInfo(2, false, true, 0));
            doc.levels.Add(new LevelInfo(3, false, false, 0));
        }

    }
}
