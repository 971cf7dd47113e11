/*
 * Fills the mask region under the point where the stroke began with the primary colour through a pattern
 * texture of the model's fill textures (TextureUtilities.FillByTexture), taking its ids in turn; with no
 * ids, or no such texture, with the plain colour. Without a mask layer the layer stays as it is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class TexturingTool : Tool
    {
        TextureFillInfoContainer m_fillInfos;
        int m_nextFill;

        public TexturingTool()
        {
        }

        public TexturingTool(int id, List<int> fillTextureIds)
            : base(id, 1)
        {
            this.fillTextureIds = fillTextureIds;
        }

        public List<int> fillTextureIds { get; set; }

        public override bool DoesNeedActiveLayerForDraw()
        {
            return true;
        }

        public override void InitWithModel(DrawingModel model)
        {
            m_fillInfos = model.textureFillInfoContainer;
        }

        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            if (m_maskLayer == null)
            {
                return m_clonedAcvtiveLayerTexture;
            }
            TextureFillInfo fill = null;
            if (m_fillInfos != null && fillTextureIds != null && fillTextureIds.Count > 0)
            {
                fill = m_fillInfos.GetById(fillTextureIds[m_nextFill++ % fillTextureIds.Count]);
            }
            Texture2D pattern = fill == null ? null : fill.texture;
            Texture2D mask = m_maskLayer.texture;
            Color[] maskPixels = mask.GetPixels();
            Color32[] patternPixels = pattern == null ? null : pattern.GetPixels32();
            TextureUtilities.FillByTexture(m_maskLayer.rect, pattern == null ? 0 : pattern.width, pattern == null ? 0 : pattern.height, m_primaryColor,
                ref maskPixels, ref patternPixels, m_drawingTexture, mask.width, mask.height,
                fill == null ? FillingTextureRotation.NO_ROTATION : fill.rotation);
            return base.OnDrawingEnd(pixel);
        }
    }
}
