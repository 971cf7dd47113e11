/*
 * Model for the paint-by activity. It exposes the active document typed as PaintByDocument and
 * appends tool, colour and palette selections to the commands that start a document.
 */
using System;
using System.Collections.Generic;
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

		public LevelDifficulty difficulty { get; set; }

		/// <summary>
		/// Gets the typed paint-by document.
		/// </summary>
		/// <returns>The PaintByDocument.</returns>
        public PaintByDocument GetPaintByDocument()
		{
            return activeDocument as PaintByDocument;
		}

		/// <summary>
		/// Returns the same result as GetPaintByDocument.
		/// </summary>
		public PaintByDocument GetPaintBytDocument()
		{
			return activeDocument as PaintByDocument;
		}

		/// <summary>
		/// The active document must be a PaintByDocument, because its palette is read directly.
		/// Each selection command's output is appended after the base list in call order: the
		/// palette, then tool 6, then SelectColorIC with 0/red and 1/blue come last.
		/// </summary>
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
