/*
 * Scene entry point: Awake runs the SceneController Init, and Start runs commands through Facade
 * that create a drawing model and then load a document.
 */
using UnityEngine;
namespace CYDAVIK.Core.V1.Doodle
{


    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    public class DrawingSceneController : SceneController
    {
        protected Texture2D m_backImageFromPayload;

        void Awake()
        {
            Init();
        }


        void Start()
        {
            // Fixed at false, so Start always loads "doc_1" from streaming assets as a
            // DrawingDocument, after the model-creation command.
            var drawAnotherDocTypeFromOb = false;
            if (drawAnotherDocTypeFromOb)
            {
                Facade.instance.Run(new CreateNewDrawingModelIC());
                Facade.instance.Run(new CreateNewDrawingDocumentIC(width: 640, height: 480));
            }
            else
            {
                Facade.instance.Run(new CreateNewDrawingModelIC());
                Facade.instance.Run(new LoadDocumentIC(DocumentFolderType.STREAMING_ASSETS,
                    "doc_1", typeof(DrawingDocument)));
            }
        }
    }
}
