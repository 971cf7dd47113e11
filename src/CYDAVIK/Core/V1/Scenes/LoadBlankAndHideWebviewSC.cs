/*
 * Command with no data; SceneLoader sends it whenever the next destination is not a webview path.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using CYDAVIK.Core.Synapse.V1;

    public class LoadBlankAndHideWebviewSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<LoadBlankAndHideWebviewSC> { }
    }
}
