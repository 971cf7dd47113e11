/*
 * Scene entry point. Awake runs Init, then Start creates a new dot-to-dot model and afterwards
 * loads document "doc_1" from streaming assets as a DotToDotDocument.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotSceneController : DrawingSceneController
    {
        void Awake()
        {
            Init();
        }

        void Start()
        {
            Facade.instance.Run(new DotToDotCreateNewModelIC());

            Facade.instance.Run(new LoadDocumentIC(DocumentFolderType.STREAMING_ASSETS, "doc_1", typeof(DotToDotDocument)));
        }
    }
}
