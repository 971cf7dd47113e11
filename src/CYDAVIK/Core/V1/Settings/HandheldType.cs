/*
 * The device class QualityManager.GetDeviceType reports from the screen's diagonal: phones get the
 * portrait layouts, tablets the landscape ones.
 */
namespace CYDAVIK.Core.V1.Settings
{
    public enum HandheldType
    {
        PHONE,
        TABLET
    }
}
