/*
 * A fill tool that, on release, paints the fill colour into the drawing texture wherever the mask
 * layer has alpha, and merges that texture with the original layer. Begin and drag events only
 * mark the pointer as pressed. When Drawing is in GL mode, the fill is rendered as one quad
 * through the AlphaMask shader. In any other mode, FillByColor writes the pixels on the CPU.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;

    namespace CYDAVIK.Core.V1.Doodle
    {
        public class EraserFillTool : Tool
        {
            #region constructors
            public EraserFillTool() { }
            public EraserFillTool(int id, Color color) : base(id, 1)
            {
                this.m_fillColor = color;
            }
        #endregion

        #region private 
        [NoSerialization]
        private Color m_fillColor;
        #endregion

        public override bool DoesNeedActiveLayerForDraw()
        {
            return true;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_mouseIsPressed = true;
        }

        public override void OnDraw(Vector2 pixel)
        {
        }

        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            // Without a mask layer nothing is filled, and the clone of the active layer is
            // returned as the result.
            if (m_maskLayer == null)
            {
                return m_clonedAcvtiveLayerTexture;
            }
            // The GL path renders with the mask as the shader's _Mask and the drawing texture as
            // _MainTex. The quad covers exactly the mask layer's rect.
            if (Drawing.Mode == Drawing.DrawingMode.GL)
            {
                Shader shader = Shader.Find("CYDAVIK/AlphaMask");
                Material material = new Material(shader);
                material.SetTexture("_Mask", m_maskLayer.texture);
                material.SetTexture("_MainTex", m_drawingTexture);
                material.SetColor("_Color", m_fillColor);
                // The vertex y values are flipped against the texture height because
                // GLVertsFromRect measures from the top.
                List<Vector2> pixels = GetGLVertsFromRect(m_maskLayer.rect, m_drawingTexture.height);
                m_drawingTexture = Drawing.DrawGLQuads(pixels, material, m_fillColor, m_drawingTexture, m_maskLayer.rect, false);
            }
            else
            {
                FillByColor(m_maskLayer, m_fillColor, m_drawingTexture);
            }
            // The drawing texture is combined with the original layer's texture in NORMAL blend
            // mode to produce the returned texture.
            return Layer.MergeTwoTextureByShader(m_drawingTexture, m_origLayer.texture, BlendMode.NORMAL, null);
        }
        /// <summary>
        /// Returns the rect's four corners in order, with y mirrored as height − y. For example,
        /// with height 100 and a rect spanning y 10..30, the vertices sit at y 70 and 90.
        /// </summary>
        List<Vector2> GetGLVertsFromRect(Rect rect, float height)
        {
            return new List<Vector2>()  
            {
                new Vector2(rect.min.x, height - rect.max.y), 
                new Vector2(rect.max.x, height - rect.max.y), 
                new Vector2(rect.max.x, height - rect.min.y), 
                new Vector2(rect.min.x, height - rect.min.y) 
            };
        }
        /// <summary>
        /// Copies the fill colour into drawingTexture at each pixel where the mask has alpha above
        /// 0, using that mask alpha. All other pixels are left as they were, and the result is
        /// uploaded with Apply.
        /// </summary>
        void FillByColor(LayerView maskLayer, Color newColor, Texture2D drawingTexture)
        {
            Rect texRect = maskLayer.textureRect;
            // A default (all-zero) textureRect means the whole mask texture is used.
            if (texRect == default(Rect))
            {
                texRect = new Rect(0, 0, maskLayer.texture.width, maskLayer.texture.height);
            }
            Color[] maskPixels = maskLayer.texture.GetPixels((int)texRect.x, (int)texRect.y, (int)texRect.width, (int)texRect.height);
            Rect rect = maskLayer.rect;
            int maskW = (int)texRect.width;
            int maskH = (int)texRect.height;

            Color32[] storePixels = drawingTexture.GetPixels32();
            int storeW = drawingTexture.width;

            // The mask block is placed at the mask layer's rect origin in the drawing texture. The
            // indices are not clamped, so that rect plus the mask size has to fit inside the
            // drawing texture.
            int fromX = (int)rect.xMin;
            int fromY = (int)rect.yMin;
            int toX = fromX + maskW;
            int toY = fromY + maskH;
            int id;
            int sid;
            int iid;
            int rectX = (int)rect.x;
            int rectY = (int)rect.y;
            for (int y = fromY; y < toY; ++y)
            {
                int lineOffset = (y - fromY) * maskW;
                iid = (y - fromY + rectY) * storeW;
                for (int x = fromX; x < toX; ++x)
                {
                    id = lineOffset + (x - fromX);
                    // fromX equals rectX and fromY equals rectY, so sid works out to y * storeW +
                    // x, which is the drawing-texture pixel under the mask pixel id.
                    sid = iid + x - fromX + rectX;
                    float a = maskPixels[id].a;
                    // Fully transparent mask pixels leave the destination untouched. Any other
                    // alpha replaces the destination pixel outright instead of blending with it.
                    if (a > 0)
                    {
                        Color tempC = newColor;
                        tempC.a = a;
                        storePixels[sid] = tempC;
                    }
                }
            }
            drawingTexture.SetPixels32(storePixels);
            drawingTexture.Apply();
        }
    }
}
