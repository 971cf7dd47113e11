/*
 * The app stores a build can ship to; AppData parses the keys of AppDataConfig's storesURL,
 * storesBundleID and store into these names.
 */
namespace CYDAVIK.Core.V1.AppData
{
    public enum StoreInfo
    {
        AMAZON,
        BAIDU_CN,
        GOOGLE,
        SAMSUNG,
        STORE360_CN,
        TENCENT_CN,
        WANDOUJIA_CN,
        XIAOMI_CN,
        IOS_US,
        IOS_CN,
        WINDOWS
    }
}
