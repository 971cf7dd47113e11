/*
 * Undoable command that puts a new texture, rect and texture rect on one layer, keeping the old
 * values to restore on undo. The target layer id is resolved on the first Execute and then kept.
 * When the new texture is already the layer's texture, no old texture is kept, so undo restores
 * only the rects.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class UpdateLayerTextureIC : InputCommand
    {
        /// <summary>
        /// rect and textureRect are the values to apply; the Old pair is filled by Execute for
        /// undo.
        /// </summary>
        public Rect rect;
        public Rect rectOld;
        public Rect textureRect;
        public Rect textureRectOld;

        public UpdateLayerTextureIC()
        {
        }

        public UpdateLayerTextureIC(Texture2D newLayerTexture, int origLayerId, Rect rect, Rect textureRect)
        {
            this.newLayerTexture = newLayerTexture;
            this.origLayerId = origLayerId;
            this.rect = rect;
            this.textureRect = textureRect;
        }

        public int origLayerId { get; set; }

        [DestroyImmediateIfCommandReleaseUnExecuted] public Texture2D newLayerTexture { get; set; }

        [DestroyImmediateIfCommandReleaseExecuted] public Texture2D oldActivelayerTexture { get; set; }

        public override string ToString()
        {
            return string.Format("{0}", GetType().Name);
        }

        public override void ReleaseMemory()
        {
            // Destroys the replaced texture held for undo before the base class releases its own
            // resources.
            UnityEngine.Object.Destroy(oldActivelayerTexture);
            base.ReleaseMemory();
        }

        protected override List<OutputCommand> Execute(Model modelBase)
        {
            var model = modelBase as DrawingModel;

            var doc = model.GetDrawingDocument();
            // -1 means the selected layer, int.MinValue the lowest id and int.MaxValue the
            // highest. The resolved id overwrites the field, so undo and redo act on the same
            // layer.
            if (origLayerId == -1)
                origLayerId = doc.selectedLayerId;

            if (origLayerId == int.MinValue)
                origLayerId = doc.layers.GetMinId();

            if (origLayerId == int.MaxValue)
                origLayerId = doc.layers.GetMaxId();
            var layer = doc.layers.GetById(origLayerId);
            oldActivelayerTexture = layer.texture;

            if (newLayerTexture == layer.texture)
            {
                // The warning is given only when the document keeps an undo history.
                if (modelBase.activeDocument.maxCommandInHistory > 0)
                    Debug.LogWarning("You try to set same texture it may be error");
                oldActivelayerTexture = null;
            }


            // The old rects are saved before they are overwritten; reversing these lines would
            // store the new values as the old ones.
            rectOld = layer.rect;
            textureRectOld = layer.textureRect;
            layer.rect = rect;
            layer.textureRect = textureRect;
            layer.texture = newLayerTexture;

            return new List<OutputCommand>
            {
                new UpdateLayerTextureOC(origLayerId, layer.texture, layer.rect, layer.textureRect)
            };
        }

        protected override List<OutputCommand> UnExecute(Model modelBase)
        {
            var model = modelBase as DrawingModel;
            var doc = model.GetDrawingDocument();
            var layer = doc.layers.GetById(origLayerId);
            if (oldActivelayerTexture != null)
                layer.texture = oldActivelayerTexture;
            layer.rect = rectOld;
            layer.textureRect = textureRectOld;

            var outputCmds = new List<OutputCommand>();
            // The texture now on the layer is given the name "unexecute".
            layer.texture.name = "unexecute";

            outputCmds.Add(new UpdateLayerTextureOC(origLayerId, layer.texture, layer.rect, layer.textureRect));
            return outputCmds;
        }
    }
}
