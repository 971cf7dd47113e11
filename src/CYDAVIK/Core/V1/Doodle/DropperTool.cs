/*
 * A colour picker that needs no active layer. At the start, during and at the end of a drag, it
 * samples the average colour around the pointer on every layer and blends those samples into one
 * colour. When the drag ends, it sends that colour to the app through the Facade as a
 * SelectColorIC command, and it returns no texture.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;


namespace CYDAVIK.Core.V1.Doodle
{
    public class DropperTool : Tool
    {
        #region constructors
        public DropperTool() { }
        public DropperTool(int id, int size) : base(id, size) { }
        #endregion

        Color resultColor { get; set; }

        public override bool DoesNeedActiveLayerForDraw()
        {
            return false;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            ChangeColor (pixel);
        }

        public override void OnDraw (Vector2 pixel)
        {
            ChangeColor (pixel);
        }
        public override Texture2D OnDrawingEnd (Vector2 pixel)
        {
            ChangeColor (pixel);
            // Only the final sample taken at release is sent, as colour slot 0. Returning null
            // signals that the tool changes no layer texture.
            Facade.instance.Run (new SelectColorIC (0, resultColor));
            return null;
        }

        void ChangeColor (Vector2 pixel)
        {
            // Starts from transparent black and folds in each layer's averaged colour with
            // Layer.MixPixel, in the order GetAllLayers returns them.
            Color result = new Color (0, 0, 0, 0);
            foreach (LayerView layer in LayerViewSet.instance.GetAllLayers()) {
                Color color = Drawing.GetAvgColor (pixel, size, layer.texture);
                result = Layer.MixPixel (color, result);
            }
            resultColor = result;
        }
    }
}
