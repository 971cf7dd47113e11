/*
 * How a pattern texture is laid into a filled region (TextureUtilities.FillByTexture).
 */
namespace CYDAVIK.Core.V1.Doodle
{
    public enum FillingTextureRotation
    {
        NO_ROTATION,
        FLIP_HORIZONTALLY,
        FLIP_VERTICALLY,
        ROTATE_180,
        ROTATE_270,
        ROTATE_90
    }
}
