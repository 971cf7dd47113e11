/*
 * The standard screen shapes QualityManager sorts a screen into (long side over short side);
 * UNKNOWN is any screen squarer than 4:3.
 */
namespace CYDAVIK.Core.V1.Settings
{
    public enum AspectRatio
    {
        UNKNOWN,
        STANDARD_4_3,
        STANDARD_3_2,
        WIDE_16_10,
        WIDE_16_9,
        WIDE_18half_9,
        WIDE_19_9
    }
}
