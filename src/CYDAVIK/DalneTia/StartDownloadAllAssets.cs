/*
 * Command message with no data; its type alone is the signal to listeners.
 */
namespace CYDAVIK.DalneTia
{
    using CYDAVIK.Core.Synapse.V1;

    public class StartDownloadAllAssets : SynapseCommand
    {
    }
}
