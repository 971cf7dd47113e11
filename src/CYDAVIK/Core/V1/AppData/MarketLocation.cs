/*
 * The market (country) a build is made for.
 */
namespace CYDAVIK.Core.V1.AppData
{
    public enum MarketLocation
    {
        USA,
        UK
    }
}
