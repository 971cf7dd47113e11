/*
 * Base of the line tools drawn through a mask material: the material carries the line's colour and the
 * mask layer's texture (_Mask), which clips the line.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class LineToolWithMaskingBase : LineTool
    {
        public LineToolWithMaskingBase()
        {
        }

        public LineToolWithMaskingBase(int id, int size, float hardness)
            : base(id, size, hardness)
        {
        }

        protected Material GetMaskMaterial(Color color, Texture2D mask)
        {
            Material material = new Material(Shader.Find("CYDAVIK/AlphaMask"));
            material.SetColor("_Color", color);
            if (mask != null)
            {
                material.SetTexture("_Mask", mask);
            }
            return material;
        }
    }
}
