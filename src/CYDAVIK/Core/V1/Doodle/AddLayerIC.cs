/*
 * Undoable command that adds a layer to the current drawing document. Execute builds the layer
 * from a texture, a colour or nothing, inserts it above the selected layer, selects it and returns
 * view commands to add and select it. The ids Execute records (the new layer's and the previously
 * active layer's) are what UnExecute uses to delete the layer and restore the earlier selection,
 * so Execute must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class AddLayerIC : InputCommand
	{
		public AddLayerIC(Texture2D newTexure,bool isMask = false,int newCustomLayerId = -1)
		{
			this.newTexure = newTexure;
			// -1 means no earlier active layer was recorded; Execute sets it only when the
			// document already has layers.
			oldActiveLayerId = -1;
			// A value of 0 or more replaces the id the new layer gets from Layer.CreateLayer; -1
			// keeps that id.
			this.newCustomLayerId = newCustomLayerId;
			this.isMask = isMask;
		}
		
		public AddLayerIC(Texture2D newTexure, Rect rect)
		{
			this.newTexure = newTexure;
			customLayerRect = rect;
			oldActiveLayerId = -1;
			newCustomLayerId = -1;
		}
		
		public AddLayerIC(Texture2D newTexure, Rect rect, Rect textureRect)
		{
			this.newTexure = newTexure;
			customLayerRect = rect;
			this.textureRect = textureRect;
			oldActiveLayerId = -1;
			newCustomLayerId = -1;
		}

		public AddLayerIC(Color color)
		{
			this.color = color;
			oldActiveLayerId = -1;
			newCustomLayerId = -1;
		}

		public AddLayerIC()
		{
			oldActiveLayerId = -1;
			newCustomLayerId = -1;
		}

		Texture2D newTexure { get; set; }
		Color color { get; set; }

		public int newLayerId { get; set; }
		public int newCustomLayerId { get; set; }
		public int oldActiveLayerId { get; set; }
		public Rect customLayerRect { get; set; }
		public Rect textureRect { get; set; }
		public bool isMask { get; set; }

		#region implemented abstract members of Command
		public override string ToString()
		{
            return string.Format("{0}:{1}", this.GetType().Name, newLayerId);
		}

		protected override List<OutputCommand> Execute(Model modelBase)
		{
			DrawingModel drawinModel = modelBase as DrawingModel;
			var doc = drawinModel.GetDrawingDocument();

			if (doc.layers == null)
			{
				doc.layers = new LayerContainer();
			}

			if (doc.layers.count > 0)
			{
				oldActiveLayerId = doc.GetActiveLayer().id;
			}

			Rect rect = new Rect(0.0f, 0.0f, doc.width, doc.height);
			// A customLayerRect left at default(Rect) means the layer covers the whole document,
			// e.g. (0, 0, 1024, 768) for a 1024x768 document.
			if (customLayerRect != default(Rect))
			{
				rect = customLayerRect;
			}

			Layer layer = Layer.CreateLayer(rect, newTexure, color);
			Debug.Log("[AddLayerIC]: " + layer.texture.name);
			layer.isMask = isMask;
			layer.textureRect = textureRect;
			if (newCustomLayerId >= 0)
			{
				layer.id = newCustomLayerId;
			}

			// Stored so UnExecute can delete this exact layer later.
			newLayerId = layer.id;
			doc.layers.InsertLayerAboveLayer(layer, doc.selectedLayerId);

			doc.selectedLayerId = layer.id;

			// The view is told to add the layer before selecting it.
			return new List<OutputCommand>{ new AddLayerOC(layer, doc.width, doc.height),
											new SelectLayerOC(layer.id) };

		}

		protected override List<OutputCommand> UnExecute(Model modelBase)
		{
			DrawingModel drawinModel = modelBase as DrawingModel;
			var doc = drawinModel.GetDrawingDocument();

			//only one (background) layer always must exist
			if (doc.layers.count <= 1)
			{
				// No view commands are sent and the document is left unchanged in this case.
				return new List<OutputCommand>();
			}

			doc.layers.DeleteChildById(newLayerId);
			// Selection is restored only when Execute recorded an earlier active layer.
			if (oldActiveLayerId > -1)
			{
				doc.selectedLayerId = oldActiveLayerId;
			}

			var outputCommands = new List<OutputCommand>();
			outputCommands.Add(new DeleteLayerOC(newLayerId));
			if (oldActiveLayerId > -1)
			{
				outputCommands.Add(new SelectLayerOC(oldActiveLayerId));
			}

			return outputCommands;
		}

		#endregion
	}
}
