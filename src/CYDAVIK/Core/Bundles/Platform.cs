/*
 * The target platform of a bundled system, as its metadata names it. Shared by the V1 and V1B
 * bundle loaders.
 */
namespace CYDAVIK.Core
{
    public enum Platform
    {
        ANDROID,
        IOS
    }
}
