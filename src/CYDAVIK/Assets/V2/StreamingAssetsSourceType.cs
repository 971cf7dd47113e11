/*
 * Where a list of streaming assets is read from: the copy in the build, the server, or the copy
 * kept in the persistent data folder.
 */
namespace CYDAVIK.Assets.V2
{
    public enum StreamingAssetsSourceType
    {
        SA_IN_BUILD,
        SA_REMOTE,
        SA_IN_PD
    }
}
