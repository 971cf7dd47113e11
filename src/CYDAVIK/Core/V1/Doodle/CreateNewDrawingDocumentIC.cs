/*
 * Builds a fresh drawing document with a fixed palette and sample content and makes it the model's
 * active document. The sample layers are created by invoking nested commands, and their output
 * commands are collected in order and returned together. The command reports itself as not for
 * history, and UnExecute returns an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks;

namespace CYDAVIK.Core.V1.Doodle {
	public class CreateNewDrawingDocumentIC: CreateNewDocumentIC {

		public CreateNewDrawingDocumentIC() {
		}

		public CreateNewDrawingDocumentIC(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public int width { get; set; }

		public int height { get; set; }

		public override bool IsCommandForHistory() {
			return false;
		}

		public override string ToString() {
			return string.Format("NewDoc:({0},{1})", width, height);
		}

		/// <summary>
		/// Eleven colours with ids 1 to 7 and 9 to 12 (no 8); red, id 1, is made active.
		/// </summary>
		public ColorInfoContainer CreateTestPallet() {
			ColorInfoContainer palette = new ColorInfoContainer();

			palette.ClearChildren();
			palette.Add(new ColorInfo(1, Color.red));
			palette.Add(new ColorInfo(2, Color.green));
			palette.Add(new ColorInfo(3, Color.blue));
			palette.Add(new ColorInfo(4, Color.gray));
			palette.Add(new ColorInfo(5, Color.yellow));
			palette.Add(new ColorInfo(6, Color.magenta));
			palette.Add(new ColorInfo(7, Color.cyan));
			palette.Add(new ColorInfo(9, new Color(0.6f, 0.4f, 0.2f, 1.0f)));
			palette.Add(new ColorInfo(10, new Color(0.8f, 0.8f, 0.1f, 1.0f)));
			palette.Add(new ColorInfo(11, Color.white));
			palette.Add(new ColorInfo(12, new Color(0.1f, 0.1f, 0.1f, 1.0f)));
			palette.ActiveColorId = 1;

			return palette;
		}

		protected void InitTestDrawingDocument(DrawingDocument doc, int width, int height) {
			doc.width = width;
			doc.height = height;

			doc.palette = CreateTestPallet();

			doc.InitHistory();
			// Starts as an empty layer container, which the AddLayerIC calls in Execute fill.
			doc.layers = new LayerContainer();
		}

		protected override List<OutputCommand> Execute(Model model) {

			DrawingDocument doc = new DrawingDocument();
			InitTestDrawingDocument(doc, width, height);

			// Set before the nested commands below so that they act on this new document.
			model.activeDocument = doc;

			List<OutputCommand> output = new List<OutputCommand> ();
			// First a layer from AddLayerIC's parameterless form, then two layers taken from the
			// same loaded texture with different rects.
			output.AddRange(new AddLayerIC().Invoke(model));

			Texture2D texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/doc_1", "findit_austin_004_hole_45");
			output.AddRange(new AddLayerIC(texture, new Rect(0, 0, 64, 64)).Invoke(model));
			output.AddRange(new AddLayerIC(texture, new Rect(64, 64, 74, 74), new Rect(64, 64, 32, 32)).Invoke(model));

			Texture2D fontTexture = FontManager.instance.GetDefaultFontTexture();
			Font font = FontManager.instance.GetDefaultFont();

			// The two text rects differ only in y (150 and -150).
			Rect textRect1 = new Rect(10, 150, 500, 300);
			Rect textRect2 = new Rect(10, -150, 500, 300);
			output.AddRange(new AddTextLayerIC(fontTexture, new Vector2(0, 0), "1 Hello?", font, 72, Color.blue, textRect1, true).Invoke(model));
			output.AddRange(new AddTextLayerIC(fontTexture, new Vector2(0, 0), "2 World!", font, 72, Color.red, textRect2, false).Invoke(model));

			// StartActivityIC runs last, after every sample layer exists.
			output.AddRange(new StartActivityIC().Invoke(model));

			return output;
		}

		protected override List<OutputCommand> UnExecute(Model model) {

			List<OutputCommand> output = new List<OutputCommand>();
			return output;
		}
	}
}
