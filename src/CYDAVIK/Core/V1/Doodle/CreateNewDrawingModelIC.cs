/*
 * Creates a new DrawingModel, fills its toolbox with preset tool containers and returns the
 * model's start commands; the incoming model is not used. InitDrawingModel sets the layer limit
 * and fill masks, then InitDefaultTool builds containers 0, 1 and 2 with the same tool ids but
 * different sizes, followed by a texturing container and a shape container. Tool ids repeat across
 * containers, so a tool is identified by its container id plus its tool id. The virtual methods
 * let subclasses change this setup.
 */
using UnityEngine;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle {
	public class CreateNewDrawingModelIC: CreateNewModelIC {

		/// <summary>
		/// Fill texture ids. The TexturingTool lists and CreateTextureFillInfoContainer both use
		/// these values, so a tool's list refers to the textures registered under them.
		/// </summary>
		const int PENCIL_TEXTURE_0 = 1;
		const int PENCIL_TEXTURE_1 = 2;
		const int PENCIL_TEXTURE_2 = 3;
		const int PENCIL_TEXTURE_3 = 4;
		const int BRUSH_TEXTURE = 5;
		const int CRAYON_TEXTURE_0 = 6;
		const int CRAYON_TEXTURE_1 = 7;
		const int CRAYON_TEXTURE_2 = 8;

		/// <summary>
		/// Tool ids inside the texturing container.
		/// </summary>
		const int TEXTURING_TOOL_PENCIL_ID = 0;
		const int TEXTURING_TOOL_THIN_MARKER_ID = 1;
		const int TEXTURING_TOOL_BRUSH_ID = 2;
		const int TEXTURING_TOOL_THICK_MARKER_ID = 3;
		const int TEXTURING_TOOL_CRAYON_ID = 4;
		const int TEXTURING_TOOL_ERASER_ID = 5;
		
		/// <summary>
		/// Ids of the texturing and shape containers; containers 0 to 2 are numbered directly in
		/// InitDefaultTool.
		/// </summary>
		const int TEXTURING_TOOLBOX_CONTAINER_ID = 4;
		const int SHAPE_TOOLBOX_CONTAINER_ID = 5;

		/// <summary>
		/// Tool ids shared by containers 0, 1 and 2, each of which adds one tool per id from 0 to
		/// 9.
		/// </summary>
		const int PENCIL_TOOL_ID = 0;
		const int THIN_MARKER_TOOL_ID = 1;
		const int ERASER_TOOL_ID = 2;
		const int BRUSH_TOOL_ID = 3;
		const int LINE_TOOL_ID = 4;
		const int RECT_TOOL_ID = 5;
		const int BUCKET_TOOL_ID = 6;
		const int STAMP_TOOL_ID = 7;
		const int DROPPER_TOOL_ID = 8;
		const int TEXTURED_BRUSH_TOOL_ID = 9;

		public CreateNewDrawingModelIC() {
		}

		public CreateNewDrawingModelIC(int width, int height) {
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
		/// The returned list comes from the new model's GetStartModelCommands, not from oldModel.
		/// </summary>
		protected override List<OutputCommand> Execute(Model oldModel) {
			DrawingModel model = new DrawingModel();
			InitDrawingModel(model);
			return model.GetStartModelCommands();
		}

		protected virtual void InitDrawingModel(DrawingModel model) {
			model.maxLayerNumber = 10;
			model.textureFillInfoContainer = ToolMasksController.Find().maskTextures;
			InitDefaultTool(model);
		}

		void AddShapeToolContainer(DrawingModel model, int toolContainerId) {
			ToolContainer container = new ToolContainer();
			container.id = toolContainerId;
			model.toolbox.Add(container);

			// Ids come from id++ in the order of the Add calls, giving 0 to 11, so inserting or
			// reordering a line shifts every later id.
			int id = 0;
			container.Add(new LineTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, 1f));
			container.Add(new RectTool(id++, 2));
			// The two NgoneTool entries differ only in their count argument, 6 and 32.
			container.Add(new NgoneTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, 0, false, false, 6, 1f));
			container.Add(new NgoneTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, 0, false, false, 32, 1f));
			container.Add(new StarTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, Mathf.PI / 10, false, false, 5, 0.4f, 1f));
			container.Add(new StarTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, Mathf.PI / 4, true, false, 4, 0.33f, 1f));
			container.Add(new RombTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, 0, false, false, 1f));
			container.Add(new TrapezeTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, 0, false, false, 0.6f, 0.6f, 1f));
			container.Add(new CircleTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, false, false, 64, 1f));
			container.Add(new FreePoligoneShapeTool(id++, SHAPE_TOOLBOX_CONTAINER_ID));

			// Six points with the first repeated at the end, closing an outline that runs from
			// (-1,-1) to (1,-1), in to the centre, out to (1,1) and (-1,1), all within -1..1 on
			// both axes.
			List<Vector2> cachedPoints = new List<Vector2>();
			cachedPoints.Add(new Vector2(-1f, -1f));
			cachedPoints.Add(new Vector2(1f, -1f));
			cachedPoints.Add(new Vector2(0f, 0f));
			cachedPoints.Add(new Vector2(1f, 1f));
			cachedPoints.Add(new Vector2(-1f, 1f));
			cachedPoints.Add(new Vector2(-1f, -1f));

			container.Add(new FreePoligoneShapeTool(id++, SHAPE_TOOLBOX_CONTAINER_ID, 0f, false, false, cachedPoints, 1f));
			container.Add(new FreePoligoneShapeTool(id++, SHAPE_TOOLBOX_CONTAINER_ID));
		}

		protected virtual ToolContainer AddTexturingToolContainer(DrawingModel model, int toolContainerId) {
			ToolContainer container = new ToolContainer();
			container.id = toolContainerId;
			// The pencil uses four fill texture ids and the crayon three; both marker entries pass
			// null instead of a list.
			container.Add(new TexturingTool(TEXTURING_TOOL_PENCIL_ID, new List<int>() {
				PENCIL_TEXTURE_0,
				PENCIL_TEXTURE_1,
				PENCIL_TEXTURE_2,
				PENCIL_TEXTURE_3
			}));
			container.Add(new TexturingTool(TEXTURING_TOOL_THIN_MARKER_ID, null));
			container.Add(new TexturingTool(TEXTURING_TOOL_BRUSH_ID, new List<int>(){
				BRUSH_TEXTURE
			}));
			container.Add(new TexturingTool(TEXTURING_TOOL_THICK_MARKER_ID, null));
			container.Add(new TexturingTool(TEXTURING_TOOL_CRAYON_ID, new List<int>(){
				CRAYON_TEXTURE_0,
				CRAYON_TEXTURE_1,
				CRAYON_TEXTURE_2
			}));
			container.Add(new EraserFillTool(TEXTURING_TOOL_ERASER_ID, Color.white));
			model.toolbox.Add(container);
			return container;
		}

		public virtual void InitDefaultTool(DrawingModel model) {
			// A new ToolBox replaces any existing one. It must exist before any container is
			// added, including those added by the two helper calls at the end.
			model.toolbox = new ToolBox();

			ToolContainer container = new ToolContainer();
			container.id = 0;
			model.toolbox.Add(container);

			container.Add(new PencilTool(PENCIL_TOOL_ID, 1));
			container.Add(new CircleBrushTool(THIN_MARKER_TOOL_ID, 30, 0.5f, false));
			container.Add(new EraserTool(ERASER_TOOL_ID, 32, 0.5f));
			container.Add(new CircleBrushTool(BRUSH_TOOL_ID, 50, 1f, true));
			container.Add(new LineTool(LINE_TOOL_ID, 5, 1f));
			container.Add(new RectTool(RECT_TOOL_ID, 2));
			container.Add(new BucketTool(BUCKET_TOOL_ID, true, 32));
			container.Add(new StampTool(STAMP_TOOL_ID, 32));
			container.Add(new DropperTool(DROPPER_TOOL_ID, 2));

			// One opacity mask texture is shared by the textured brush in all three containers.
			Texture2D opacityTexture = ToolMasksController.Find().opacityMask;
			container.Add(new CircleBrushTexturedTool(TEXTURED_BRUSH_TOOL_ID, 18, 0.75f, opacityTexture));

			// Container 1 repeats container 0's tool ids with mostly larger arguments, e.g. the
			// eraser gets 64 instead of 32 and the textured brush 35 instead of 18.
			ToolContainer container2 = new ToolContainer();
			container2.id = 1;
			model.toolbox.Add(container2);

			container2.Add(new PencilTool(PENCIL_TOOL_ID, 3));
			container2.Add(new CircleBrushTool(THIN_MARKER_TOOL_ID, 60, 0.75f, false));
			container2.Add(new EraserTool(ERASER_TOOL_ID, 64, 0.5f));
			container2.Add(new CircleBrushTool(BRUSH_TOOL_ID, 100, 1f, true));
			container2.Add(new LineTool(LINE_TOOL_ID, 10, 1f));
			container2.Add(new RectTool(RECT_TOOL_ID, 8));
			container2.Add(new BucketTool(BUCKET_TOOL_ID, true, 32));
			container2.Add(new StampTool(STAMP_TOOL_ID, 32));
			container2.Add(new DropperTool(DROPPER_TOOL_ID, 32));

			container2.Add(new CircleBrushTexturedTool(TEXTURED_BRUSH_TOOL_ID, 35, 0.95f, opacityTexture));

			ToolContainer container3 = new ToolContainer();
			container3.id = 2;
			model.toolbox.Add(container3);

			container3.Add(new PencilTool(PENCIL_TOOL_ID, 3));
			container3.Add(new CircleBrushTool(THIN_MARKER_TOOL_ID, 15, 0.75f, false));
			container3.Add(new EraserTool(ERASER_TOOL_ID, 16, 0.5f));
			container3.Add(new CircleBrushTool(BRUSH_TOOL_ID, 100, 1f, true));
			container3.Add(new LineTool(LINE_TOOL_ID, 2, 1f));
			container3.Add(new RectTool(RECT_TOOL_ID, 8));
			container3.Add(new BucketTool(BUCKET_TOOL_ID, true, 32));
			container3.Add(new StampTool(STAMP_TOOL_ID, 32));
			container3.Add(new DropperTool(DROPPER_TOOL_ID, 32));

			container3.Add(new CircleBrushTexturedTool(TEXTURED_BRUSH_TOOL_ID, 5, 0.95f, opacityTexture));

			AddTexturingToolContainer(model, TEXTURING_TOOLBOX_CONTAINER_ID);
			AddShapeToolContainer(model, SHAPE_TOOLBOX_CONTAINER_ID);
		}

		/// <summary>
		/// Loads eight fill textures from streaming assets and registers each one under its texture
		/// id constant, all with NO_ROTATION. Each TexturingTool's id list maps to textures through
		/// this pairing.
		/// </summary>
		public virtual TextureFillInfoContainer CreateTextureFillInfoContainer() {
			TextureFillInfoContainer result = new TextureFillInfoContainer();
			Texture2D texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "pencilfill2");
			result.Add(new TextureFillInfo(PENCIL_TEXTURE_0, FillingTextureRotation.NO_ROTATION, texture));
			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "pencilfill3");
			result.Add(new TextureFillInfo(PENCIL_TEXTURE_1, FillingTextureRotation.NO_ROTATION, texture));
			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "pencilfill4");
			result.Add(new TextureFillInfo(PENCIL_TEXTURE_2, FillingTextureRotation.NO_ROTATION, texture));
			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "pencilfill5");
			result.Add(new TextureFillInfo(PENCIL_TEXTURE_3, FillingTextureRotation.NO_ROTATION, texture));
			
			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "brushfill2");
			result.Add(new TextureFillInfo(BRUSH_TEXTURE, FillingTextureRotation.NO_ROTATION, texture));

			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "crayonfill2");
			result.Add(new TextureFillInfo(CRAYON_TEXTURE_0, FillingTextureRotation.NO_ROTATION, texture));
			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "crayonfill3");
			result.Add(new TextureFillInfo(CRAYON_TEXTURE_1, FillingTextureRotation.NO_ROTATION, texture));
			texture = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, "hiddenpicturesmodel/initialdocs/model", "crayonfill5");
			result.Add(new TextureFillInfo(CRAYON_TEXTURE_2, FillingTextureRotation.NO_ROTATION, texture));
			return result;
		}
	}
}
