/*
 * The source a StreamingAssetsStorage request asks for; REGULAR leaves the choice to the storage.
 */
namespace CYDAVIK.Assets.V2
{
    public enum StreamingAssetsSource
    {
        REGULAR
    }
}
