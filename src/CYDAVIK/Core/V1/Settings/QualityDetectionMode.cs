/*
 * What QualityManager.GetQualityIndex grades a device by: its screen density or its pixel count.
 */
namespace CYDAVIK.Core.V1.Settings
{
    public enum QualityDetectionMode
    {
        DPI,
        PIXELS
    }
}
