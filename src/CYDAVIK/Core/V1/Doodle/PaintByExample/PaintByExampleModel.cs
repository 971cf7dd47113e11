using UnityEngine;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
	/// <summary>
	/// Image model. Contains all immutable information 
	/// needed for drawing an image in activity. 
	/// document, palette, data
	/// </summary>
	public class PaintByExampleModel : DrawingModel
	{
		public PaintByExampleModel() : base()
		{
		}

		/// <summary>
		/// Gets the typed paint-by document.
		/// </summary>
		/// <returns>The PaintByDocument.</returns>
        public PaintByDocument GetPaintByDocument()
		{
            return activeDocument as PaintByDocument;
		}

		public static PaintByExampleModel Test_Create()
		{
			PaintByExampleModel model = new PaintByExampleModel();
			return model;
		}

		public override System.Type GetRecomendedDocumentType()
		{
            return typeof(PaintByDocument); ;
		}
	}
}
