// Stand-in for Unity's TextureFormat (not Unity's code): the names with Unity's numeric values.
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
        BC4 = 26, BC5 = 27, BC6H = 24, PVRTC_RGB2 = 30, PVRTC_RGB4 = 32,
        ETC_RGB4 = 34, ETC2_RGB = 45,
        ASTC_RGB_4x4 = 48, RG16 = 62, R8 = 63
    }
}
