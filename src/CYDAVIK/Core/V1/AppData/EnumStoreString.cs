/*
 * Provides an extension method that turns a StoreInfo value into the store name reported to
 * analytics.
 */
namespace CYDAVIK.Core.V1.AppData
{
    public static class EnumStoreString
    {
        public static string StringForAnalytics(this StoreInfo storeInfo)
        {
            switch (storeInfo)
            {
                case StoreInfo.AMAZON:
                   return "Amazon App Store";
                case StoreInfo.BAIDU_CN:
                    return "Baidu";
                case StoreInfo.GOOGLE:
                    return "Google Play Store";
                case StoreInfo.SAMSUNG:
                    return "Samsung App Store";
                case StoreInfo.STORE360_CN:
                    return "360";
                case StoreInfo.TENCENT_CN:
                    return "Tencent";
                case StoreInfo.WANDOUJIA_CN:
                    return "Wandoujia";
                case StoreInfo.XIAOMI_CN:
                    return "Xiaomi";
                // Both iOS regions report the same name, so analytics cannot tell them apart.
                case StoreInfo.IOS_US:
                case StoreInfo.IOS_CN:
                    return "Apple App Store";
                // WINDOWS and any value not listed fall through to an empty string, so callers
                // must be ready for empty as well as named results.
                case StoreInfo.WINDOWS:
                default:
                    return string.Empty;
            }
        }
    }
}
