/*
 * Scene entry point: Awake runs Init, then Start either builds the table model and document from
 * code or loads them from streaming assets.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;

    public class TableSceneController : SceneController
    {
        private void Awake()
        {
            Init();
        }

        private void Start()
        {
            if (Facade.testCreateModelAndDocumentFromCode)
            {
                // The model is created before the document, because TableCreateNewDocumentIC
                // assigns the document to the current model.
                Facade.instance.Run(new TableCreateNewModelIC());
                Facade.instance.Run(new TableCreateNewDocumentIC());
            }
            else
            {
                // The loads use the same order, model first and then document, with the files
                // "tablemodel" and "doc_1".
                Facade.instance.Run(new LoadModelIC(DocumentFolderType.STREAMING_ASSETS, "tablemodel", typeof(TableModel)));
                Facade.instance.Run(new LoadDocumentIC(DocumentFolderType.STREAMING_ASSETS, "doc_1", typeof(TableDocument)));
            }
        }
    }
}
