/*
 * How a layer is merged over the one below it. NORMAL is the alpha-over of Layer.MixPixel.
 */
namespace CYDAVIK.Core.V1.Doodle
{
    public enum BlendMode
    {
        NORMAL
    }
}
