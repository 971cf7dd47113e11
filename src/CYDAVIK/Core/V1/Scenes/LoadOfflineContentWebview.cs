/*
 * Command message with no data; receiving its type is the whole signal to listeners.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using CYDAVIK.Core.Synapse.V1;

    public class LoadOfflineContentWebview : SynapseCommand
    {
        public interface IListener : ISynapseListener<LoadOfflineContentWebview> { }
    }
}
