/*
 * Undoable command that adds a text layer above the selected layer and selects it. With rasterize
 * set, the text is drawn into the pixels of an ordinary layer. Otherwise a TextLayer is built that
 * also holds the text, font, size, colour and offset, and its texture is drawn by the same
 * TextureHelper.DrawText call. Execute records the new layer id and the previously active one,
 * which UnExecute uses to delete the layer and restore the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class AddTextLayerIC : InputCommand
    {
        Font ttfFont;

        public AddTextLayerIC()
        {
            oldActiveLayerId = -1;
        }

        /// <summary>
        /// layerRect sets both the layer's rectangle and the size sent to the view; textOffset is
        /// where the text is drawn inside the layer texture, truncated to whole pixels.
        /// </summary>
        public AddTextLayerIC(Texture2D fontTexture, Vector2 textOffset, string text, Font ttfFont, int fontSize, Color color, Rect layerRect, bool rasterize)
        {
            this.fontTexture = fontTexture;
            this.textOffset = textOffset;
            this.text = text;
            this.ttfFont = ttfFont;
            this.fontSize = fontSize;
            this.color = color;
            this.layerRect = layerRect;
            this.rasterize = rasterize;
            this.oldActiveLayerId = -1;
        }

        Texture2D fontTexture { get; set; }
        Color color { get; set; }

        public int newLayerId { get; set; }
        public int oldActiveLayerId { get; set; }

        public int fontSize { get; set; }
        public Rect layerRect { get; set; }
        public bool rasterize { get; set; }
        public string text { get; set; }
        public Vector2 textOffset { get; set; }

        public override string ToString()
        {
            return string.Format("{0}:{1}", this.GetType().Name, newLayerId);
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var outputCommands = new List<OutputCommand>();
            DrawingModel drawingModel = modelBase as DrawingModel;
            var doc = drawingModel.GetDrawingDocument();

            if (doc.layers == null)
            {
                doc.layers = new LayerContainer();
            }

            // The earlier active layer is recorded only when a layer with an id above 0 is
            // selected, so a selected id of 0 is never restored on undo.
            if (doc.layers.count > 0 && doc.selectedLayerId > 0)
            {
                oldActiveLayerId = doc.GetActiveLayer().id;
            }

            Layer layer = rasterize ? CreateRasterizedLayer(outputCommands, doc, layerRect)
                                    : CreateTextLayer(outputCommands, doc, layerRect);

            newLayerId = layer.id;
            doc.layers.InsertLayerAboveLayer(layer, doc.selectedLayerId);

            doc.selectedLayerId = layer.id;

            // The name encodes the mode and id, e.g. "txt_rast_7" for a rasterized layer with id
            // 7; the AddTextLayerOC below then gets "7:txt_rast_7".
            layer.name = "txt_" + (rasterize ? "rast" : "dynm") + "_" + layer.id;
            // The view gets the layer rectangle's size, truncated to whole pixels (120.8 wide
            // becomes 120), not the document size.
            outputCommands.Add(new AddLayerOC(layer, (int) layerRect.width, (int) layerRect.height));
            outputCommands.Add(new AddTextLayerOC(newLayerId, newLayerId + ":" + layer.name, rasterize));
            outputCommands.Add(new SelectLayerOC(layer.id));

            return outputCommands;
        }

        Layer CreateTextLayer(List<OutputCommand> commandList, DrawingDocument doc, Rect rect)
        {
            TextLayer textLayer = TextLayer.CreateTextLayer(rect, fontTexture, text, ttfFont, fontSize, color, layerRect.position, textOffset);

            // The texture made by TextLayer.CreateTextLayer is replaced by the one DrawText
            // returns, which has the text drawn at textOffset.
            textLayer.texture = TextureHelper.DrawText(textLayer.texture, text, (int)textOffset.x, (int)textOffset.y, ttfFont, fontTexture, fontSize, color);
            textLayer.texture.name = "layer_text_" + textLayer.id;

            return textLayer;
        }

        Layer CreateRasterizedLayer(List<OutputCommand> commandList, DrawingDocument doc, Rect rect)
        {
            // Starts from a fully transparent grey fill with no source texture, so only the drawn
            // text is visible.
            Layer layer = Layer.CreateLayer(rect, null, new Color(0.5f, 0.5f, 0.5f, 0.0f));

            layer.texture = TextureHelper.DrawText(layer.texture, text, (int)textOffset.x, (int)textOffset.y, ttfFont, fontTexture, fontSize, color);

            return layer;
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
    }
}
