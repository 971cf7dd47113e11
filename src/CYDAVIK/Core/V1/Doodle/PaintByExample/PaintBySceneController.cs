/*
 * Scene entry point for the paint-by activity. It initialises on Awake, and on Start it uses a
 * Facade flag to choose between building the model and a test document from code or loading both
 * from streaming assets.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;


using CYDAVIK.Core.V1.Doodle.PaintByExample;


namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
	public class PaintBySceneController : DrawingSceneController
	{
		public PaintBySceneController () {
		}

		void Awake()
		{
			Init ();
		}

		// Use this for initialization
		void Start () 
		{
            if (Facade.testCreateModelAndDocumentFromCode)
			{
                // In both branches the model is created or loaded before the document.
                Facade.instance.Run(new PaintByExampleCreateNewModelIC());
                Facade.instance.Run(new PaintByExampleCreateNewDocumentIC());
			}
			else
			{
                Facade.instance.Run(new LoadModelIC(DocumentFolderType.STREAMING_ASSETS, "paintbyexamplemodel", typeof(PaintByExampleModel)));
                Facade.instance.Run(new LoadDocumentIC(DocumentFolderType.STREAMING_ASSETS, "doc_1", typeof(PaintByDocument)));
			}
		}
	}
}
