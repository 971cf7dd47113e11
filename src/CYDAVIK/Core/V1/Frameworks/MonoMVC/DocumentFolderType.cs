/*
 * The root folder a document lives under: FileSystem maps STREAMING_ASSETS to the streaming assets,
 * DATA to the data folder and any other value to the persistent data folder. WEB_SERVER marks files
 * that are fetched from the server. Stored by name in the file info lists.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public enum DocumentFolderType
    {
        STREAMING_ASSETS,
        DATA,
        PERSISTENT_DATA,
        WEB_SERVER
    }
}
