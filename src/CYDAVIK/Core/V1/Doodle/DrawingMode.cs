/*
 * How a layer takes strokes: NORMAL draws anywhere; the masked modes clip a stroke to the mask layer
 * found under the point where it starts (LayerView.GetMaskingLayer). Serialized by name.
 */
namespace CYDAVIK.Core.V1.Doodle
{
    public enum DrawingMode
    {
        NORMAL,
        MASKED_FILLING,
        MASKED_DRAWING
    }
}
